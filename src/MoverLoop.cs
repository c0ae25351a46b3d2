/*
 * Slides a body between its start position and that position plus EndPosOffset, placed along the
 * path by the shared loop curve.
 */
using UnityEngine;

public class MoverLoop : ObstacleLoop
{
	[SerializeField]
	private Vector3 EndPosOffset;

	private Vector3 StartPos;

	private Vector3 EndPos;

	protected override void Start()
	{
		base.Start();
		StartPos = base.transform.position;
		EndPos = StartPos + EndPosOffset;
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		// With TimeCounter 4.5 and CycleTime 3 the phase is 0.5, so the body sits wherever the
		// curve's value at 0.5 puts it along the offset.
		base.Rbody.MovePosition(StartPos + (EndPos - StartPos) * base.Curve.Curve.Evaluate(base.TimeCounter % base.CycleTime / base.CycleTime));
		UpdateShadow();
	}
}
