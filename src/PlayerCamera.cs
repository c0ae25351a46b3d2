/*
 * Gameplay camera, active from the game event until knockout and again on revive. Each LateUpdate
 * it eases its offset and look-at point toward the primary values plus extra amounts set by other
 * code. It then sits at the player's position plus the offset, aiming at the player plus the
 * look-at point.
 */
using UnityEngine;

public class PlayerCamera : GenericCamera {

	[SerializeField]
	private Vector3 PrimOffset = new Vector3( -3f, 6f, -0.75f );
	[SerializeField]
	private Vector3 PrimLookAt = new Vector3( 3f, 0f, 1f );
	[SerializeField]
	private Vector3 AddOffset = Vector3.zero;
	[SerializeField]
	private Vector3 AddLookAt = Vector3.zero;
	[SerializeField]
	private float SmoothTime = 1.5f;

	private Vector3 Offset;
	private Vector3 LookAt;
	private Vector3 VelOffset;
	private Vector3 VelLookAt;
	private Transform TfmPlayer;

	protected override void Awake () {
		base.Awake();
		Reset( true );
	}

	protected override void OnEnable () {
		base.OnEnable ();
		EventManager.OnGame += Activate;
		EventManager.OnKnockout += Deactivate;
		EventManager.OnRevive += Activate;
	}

	protected override void OnDisable () {
		base.OnDisable ();
		EventManager.OnGame -= Activate;
		EventManager.OnKnockout -= Deactivate;
		EventManager.OnRevive -= Activate;
	}

	protected override void Activate () {
		base.Activate();
		// LateUpdate reads TfmPlayer whenever the camera is enabled, so this lookup must succeed;
		// a missing Player tag throws.
		TfmPlayer = GameObject.FindWithTag( "Player" ).transform;
	}

	protected override void Deactivate () {
		base.Deactivate();
		Reset( true );
	}

	private void LateUpdate () {
		if( Cam.isActiveAndEnabled ){
			// SmoothDamp keeps its velocity in VelOffset and VelLookAt between frames and settles
			// in roughly SmoothTime seconds.
			Offset = Vector3.SmoothDamp( Offset, PrimOffset + AddOffset, ref VelOffset, SmoothTime );
			LookAt = Vector3.SmoothDamp( LookAt, PrimLookAt + AddLookAt, ref VelLookAt, SmoothTime );

			transform.position = TfmPlayer.position + Offset;
			transform.LookAt( TfmPlayer.position + LookAt );
		}
	}

	public void SetAddOffset ( Vector3 offset ) {
		AddOffset = offset;
	}

	public void SetAddLookAt ( Vector3 offset ) {
		AddLookAt = offset;
	}

	/// <summary>
	/// Clears the extra amounts. With instant true it also snaps to the primary values; with false,
	/// LateUpdate glides back to them.
	/// </summary>
	public void Reset ( bool instant ) {
		SetAddOffset( Vector3.zero );
		SetAddLookAt( Vector3.zero );
		if( instant ){
			Offset = PrimOffset;
			LookAt = PrimLookAt;
		}
	}
}
