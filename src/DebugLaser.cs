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
		// Length is taken to the player even when the ray hits water, so the drawn line follows
		// the ray, not the hit point.
		var lineDist = Vector3.Distance( lineStart, lineEnd );
		RaycastHit hit;
		if( Physics.Raycast( ray, out hit, 30f, Layers.GetLayerMask( Layers.Water ) ) ){
			lineEnd = hit.point;
		}

		Line.SetPosition( 0, ray.origin );
		Line.SetPosition( 1, ray.origin );
		Line.enabled = true;
		var lineTime = 0.25f;
		var elapsed = 0f;
		// The line extends over a quarter second, then retracts from its start over the same time.
		while( elapsed < lineTime ){
			Line.SetPosition( 1, ray.GetPoint( lineDist * elapsed / lineTime ) );
			yield return null;
			elapsed += Time.deltaTime;
		}
		// Uses the hit point, which stays default when the raycast missed.
		if( Physics.OverlapSphere( hit.point, 1f, Layers.GetLayerMask( Layers.Player ) ).Length > 0 ){
			TfmPlayer.GetComponent<Rigidbody>().AddForce( Vector3.up * 250f, ForceMode.Impulse );
			Debug.Log( "Hit the player" );
		}
		elapsed = 0f;
		while( elapsed < lineTime ){
			Line.SetPosition( 0, ray.GetPoint( lineDist * elapsed / lineTime ) );
			yield return null;
			elapsed += Time.deltaTime;
		}
		Line.enabled = false;
	}

	public void Deactivate () {
		// Stopping mid-shot leaves the line hidden.
		StopAllCoroutines();
		Line.enabled = false;
	}
}
