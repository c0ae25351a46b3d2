/*
 * A debug object that faces the player every frame. Activate runs a shot in three steps. The line
 * renderer grows along the object's forward axis for 0.25 s. The player is pushed upward if found
 * within 1 unit of the line's end. The line then shrinks from its start over another 0.25 s.
 */
using UnityEngine;
using System.Collections;
using Crystal;

public class DebugLaser : MonoBehaviour {

	[SerializeField]
	private Transform TfmPlayer;
	[SerializeField]
	private LineRenderer Line;

	private void Update () {
		transform.LookAt( TfmPlayer );
	}

	public void Activate () {
		StartCoroutine( Shoot() );
	}

	private IEnumerator Shoot () {
		var ray = new Ray( Line.transform.position, Line.transform.forward );

		var lineStart = ray.origin;
		var lineEnd = TfmPlayer.position;
		RaycastHit hit;
		// The ray reaches at most 30 units and tests only the water layer.
		if( Physics.Raycast( ray, out hit, 30f, Layers.GetLayerMask( Layers.Water ) ) ){
			lineEnd = hit.point;
		}
		// Length is taken to the water when the ray hits it, else to the player.
		var lineDist = Vector3.Distance( lineStart, lineEnd );

		Line.SetPosition( 0, ray.origin );
		Line.SetPosition( 1, ray.origin );
		Line.enabled = true;
		var lineTime = 0.25f;
		var elapsed = 0f;
		while( elapsed < lineTime ){
			// The tip moves linearly with time; at 0.125 s it sits at half of lineDist.
			Line.SetPosition( 1, ray.GetPoint( lineDist * elapsed / lineTime ) );
			yield return null;
			elapsed += Time.deltaTime;
		}
		// Checks for the player at the line's end.
		if( Physics.OverlapSphere( lineEnd, 1f, Layers.GetLayerMask( Layers.Player ) ).Length > 0 ){
			// An upward impulse of 250 on the player's Rigidbody; the player transform must have
			// one.
			TfmPlayer.GetComponent<Rigidbody>().AddForce( Vector3.up * 250f, ForceMode.Impulse );
			Debug.Log( "Hit the player" );
		}
		elapsed = 0f;
		while( elapsed < lineTime ){
			// The start follows the same path, so the line shrinks toward its far end.
			Line.SetPosition( 0, ray.GetPoint( lineDist * elapsed / lineTime ) );
			yield return null;
			elapsed += Time.deltaTime;
		}
		Line.enabled = false;
	}

	public void Deactivate () {
		// Stops a shot at any stage and hides the line.
		StopAllCoroutines();
		Line.enabled = false;
	}
}
