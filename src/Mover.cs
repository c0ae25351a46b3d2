/*
 * Gives a physics obstacle a start velocity, drawn per axis between VelocityMin and VelocityMax
 * through Difficulty.RandHigh, plus the fixed VelocityAng spin. Reset reapplies both, and the
 * shadow is realigned every physics step.
 */
using UnityEngine;

public class Mover : Obstacle
{
	[SerializeField]
	private Vector3 VelocityAng;

	[SerializeField]
	private Vector3 VelocityMin;

	[SerializeField]
	private Vector3 VelocityMax;

	private Vector3 Velocity;

	protected override void Awake()
	{
		base.Awake();
		Velocity = new Vector3(Difficulty.RandHigh(VelocityMin.x, VelocityMax.x), Difficulty.RandHigh(VelocityMin.y, VelocityMax.y), Difficulty.RandHigh(VelocityMin.z, VelocityMax.z));
		SetVel();
	}

	protected override void Start()
	{
		base.Start();
		SetAudio(1f, 0f);
	}

	protected virtual void FixedUpdate()
	{
		UpdateShadow();
	}

	private void SetVel()
	{
		base.Rbody.velocity = Velocity;
		base.Rbody.angularVelocity = VelocityAng;
	}

	public override void Reset()
	{
		base.Reset();
		SetVel();
	}
}
