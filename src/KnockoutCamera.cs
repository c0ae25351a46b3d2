/*
 * Camera for the knockout sequence. On knockout it finds the player's ragdoll root, moves to an
 * offset from it and trails it in LateUpdate. It also runs a slow-motion coroutine that ends early
 * once the ragdoll comes to rest or Skip is called. After normal time is restored it offers a
 * revive when one is available, else fires game over. A capture animation starts unless recording
 * is under way, and shop, prize, teleport, revive and restart events adjust bloom, capture and
 * activation.
 */
using UnityEngine;
using System.Collections;
using System;
using Crystal;

public class KnockoutCamera : GenericCamera {

	[SerializeField, Range( 0.1f, 1f )]
	private float SlowMoScale = 0.5f;
	[SerializeField]
	private float SlowMoTime = 3f;
	[SerializeField]
	private Vector3 Offset = new Vector3( -2f, 2f, -2f );
	[SerializeField]
	private float FollowThreshold = 3f;
	[SerializeField]
	private float FollowSpeed = 1f;
	[SerializeField]
	private float StillThreshold = 0.25f;
	[SerializeField]
	private float StillWaitTime = 0.75f;

	private Transform PlayerTfm;
	private Transform PlayerCamTfm;
	private Rigidbody PlayerRbody;
	/// <summary>
	/// Set by Skip or by the stillness check, and cleared when SlowMo ends.
	/// </summary>
	private bool Skipped;
	private CaptureAnim CapAnim;

	protected override void Awake () {
		base.Awake();

		CapAnim = GetComponent<CaptureAnim>();
	}

	protected override void OnEnable () {
		base.OnEnable ();
		EventManager.OnKnockout += Activate;
		EventManager.OnShop += OnShop;
		EventManager.OnShopClose += BloomOn;
		EventManager.OnPrize += OnPrize;
		// CapAnim is fetched in Awake, which Unity runs before OnEnable, so these subscriptions
		// see a real object.
		EventManager.OnTeleport += CapAnim.Deactivate;
		EventManager.OnRevive += Deactivate;
		EventManager.OnRestart += Deactivate;
		EventManager.OnRestart += CapAnim.Deactivate;
	}

	protected override void OnDisable () {
		base.OnDisable ();
		EventManager.OnKnockout -= Activate;
		EventManager.OnShop -= OnShop;
		EventManager.OnShopClose -= BloomOn;
		EventManager.OnPrize -= OnPrize;
		EventManager.OnTeleport -= CapAnim.Deactivate;
		EventManager.OnRevive -= Deactivate;
		EventManager.OnRestart -= Deactivate;
		EventManager.OnRestart -= CapAnim.Deactivate;
	}
	
	protected override void Activate () {
		base.Activate();
		var ragdollRoots = GameObject.FindGameObjectsWithTag("RagdollRoot");
		// A Rigidbody to follow needs exactly one ragdoll root. Otherwise the camera falls back to
		// the Player-tagged transform without a body, which turns off the stillness check, and it
		// logs why; it is not repositioned in that case.
		if( ragdollRoots.Length == 1 ){
			PlayerTfm = ragdollRoots[0].transform;
			PlayerRbody = PlayerTfm.GetComponent<Rigidbody>();
			transform.position = PlayerTfm.position + Offset;
			transform.LookAt( PlayerTfm );
		} else {
			PlayerTfm = GameObject.FindWithTag( "Player" ).transform;
			PlayerRbody = null;
			if( ragdollRoots.Length == 0 ){
				LogWrap.LogError( "No ragdoll root was found tagged on player " + PlayerTfm.name );
			} else if( ragdollRoots.Length > 1 ){
				LogWrap.LogError( "More than one ragdoll root was found - try restarting Unity: " + 
				                  string.Join( ", ", Array.ConvertAll( ragdollRoots, x => x.transform.parent.name ) ) );
			}
		}
		if( !EveryplayManager.IsRecording() ){
			// Quality is 50 with high detail on and 100 otherwise.
			CapAnim.SetQuality( Settings.GetHighDetail() ? 50 : 100 );
			CapAnim.Activate();
		}
		StartCoroutine( SlowMo() );
	}

	private void LateUpdate () {
		if( Cam.isActiveAndEnabled && PlayerTfm != null ){
			// Moves only when beyond FollowThreshold, easing toward the point that distance from
			// the player along the line to the camera. At 5 units with a threshold of 3, the goal
			// lies 2 units nearer.
			if( Vector3.Distance( transform.position, PlayerTfm.position ) > FollowThreshold ){
				transform.position = Vector3.Lerp(
					transform.position,
					Vector3.MoveTowards( PlayerTfm.position, transform.position, FollowThreshold ),
					Time.deltaTime * FollowSpeed );
			}
			transform.LookAt( PlayerTfm );
		}
	}

	private IEnumerator SlowMo () {
		TimeScale.Set( SlowMoScale );
		EventManager.FireTimeScale( new TimeScaleEventArgs( 1f, SlowMoScale ) );
		// Durations are multiplied by SlowMoScale; with 3 s at 0.5, the loop runs until elapsed
		// reaches 1.5, and stillness is checked after 0.375.
		float slowMoWait = SlowMoTime * SlowMoScale;
		float stillWait = StillWaitTime * SlowMoScale;
		float elapsed = 0f;
		while( elapsed < slowMoWait && !Skipped ){
			yield return new WaitForFixedUpdate();
			elapsed += Time.deltaTime;
			if( elapsed > stillWait && PlayerRbody != null ){
				if( PlayerRbody.velocity.magnitude < StillThreshold ){
					LogWrap.LogFormat( LogCat.Game, "Player is still at {0} / {1}s - ending knockout sequence",
					                  elapsed / SlowMoScale, SlowMoTime );
					Skipped = true;
				}
			}
		}
		// Normal time is restored and announced before the half-second pause and the
		// revive-or-game-over choice.
		TimeScale.Set( 1f );
		EventManager.FireTimeScale( new TimeScaleEventArgs( SlowMoScale, 1f ) );
		yield return new WaitForSeconds( 0.5f );
		if( Revive.IsAvailable() ){
			EventManager.FireReviveOffer();
		} else {
			EventManager.FireGameOver();
		}
		// Cleared last, so a Skip made during the pause is discarded.
		Skipped = false;
	}

	public void Skip () {
		Skipped = true;
	}

	private void OnShop ( ShopEventArgs e ) {
		BloomOff();
	}

	private void OnPrize( PrizeEventArgs e ){
		// Base calls switch only the camera itself; this class's Activate override would restart
		// the whole knockout sequence.
		if( e.Open ){
			base.Deactivate();
		} else {
			base.Activate();
		}
	}
}
