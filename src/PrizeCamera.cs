/*
 * Camera for the prize screen, activated when the prize event says open and deactivated when it
 * says closed. ZoomIn makes LateUpdate ease toward ZoomTarget. Deactivating stops the zoom and
 * returns the camera to the position recorded in Awake.
 */
using UnityEngine;

public class PrizeCamera : GenericCamera {

	[SerializeField]
	private Transform ZoomTarget;
	[SerializeField]
	private float ZoomSpeed = 10f;
	
	private Vector3 StartPos;
	private bool Zooming;

	protected override void Awake () {
		base.Awake();
		StartPos = transform.position;
	}

	protected override void OnEnable () {
		base.OnEnable ();
		EventManager.OnPrize += OnPrize;
	}

	protected override void OnDisable () {
		base.OnDisable ();
		EventManager.OnPrize -= OnPrize;
	}
	
	protected override void Deactivate () {
		base.Deactivate();
		ZoomReset();
	}

	private void LateUpdate () {
		if( Zooming ){
			// Each frame covers deltaTime times ZoomSpeed of the remaining distance, so it slows
			// near the target; at 60 fps with speed 10, about a sixth per frame.
			transform.position = Vector3.Lerp( transform.position, ZoomTarget.position, Time.deltaTime * ZoomSpeed );
		}
	}

	private void OnPrize( PrizeEventArgs e ){
		if( e.Open ){
			Activate();
		} else {
			Deactivate();
		}
	}

	public void ZoomIn () {
		Zooming = true;
	}

	private void ZoomReset () {
		Zooming = false;
		transform.position = StartPos;
	}
}
