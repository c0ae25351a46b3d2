/*
 * Swings a body between its start Euler rotation and that rotation plus EndRotOffset, with the
 * phase taken from the shared loop clock and curve.
 */
using UnityEngine;

public class RotatorLoop : ObstacleLoop
{
	[SerializeField]
	private Vector3 EndRotOffset;

	private Vector3 StartRot;

	private Vector3 EndRot;

	protected override void Start()
	{
		base.Start();
		StartRot = base.transform.rotation.eulerAngles;
		EndRot = StartRot + EndRotOffset;
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		base.Rbody.MoveRotation(Quaternion.Euler(StartRot + (EndRot - StartRot) * base.Curve.Curve.Evaluate(base.TimeCounter % base.CycleTime / base.CycleTime)));
		UpdateShadow();
	}
}
