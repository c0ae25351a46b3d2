/*
 * Shared timing for looping obstacles. Awake picks a cycle length between CycleMin and CycleMax
 * and falls back to a linear curve or 3 seconds when these are not configured. Start offsets the
 * clock by a random phase, and FixedUpdate advances TimeCounter, which subclasses map through
 * Curve.
 */
using UnityEngine;

public class ObstacleLoop : Obstacle
{
	[SerializeField]
	protected float CycleMin = 3f;

	[SerializeField]
	protected float CycleMax = 3f;

	[SerializeField]
	protected Crystal.TweenCurve Curve;

	protected float CycleTime;

	protected float TimeCounter;

	protected override void Awake()
	{
		base.Awake();
		// A CycleTime of 0 would make the later phase math divide by zero.
		CycleTime = Difficulty.RandLow(CycleMin, CycleMax);
		if (Curve == null)
		{
			Crystal.LogWrap.LogErrorFormat("No curve linked on {0} - overridden to linear curve", base.name);
			Curve = (Crystal.TweenCurve)Crystal.Util.LoadResourceSO("Curves/LoopLinear");
		}
		if (CycleTime == 0f)
		{
			Crystal.LogWrap.LogErrorFormat("Cycle time of 0 detected on {0} - overridden to 3", base.name);
			CycleTime = 3f;
		}
	}

	protected override void Start()
	{
		base.Start();
		TimeCounter += Random.Range(0f, CycleTime);
		// Pitch scales with speed, so CycleMin 3 and CycleTime 4 play at 0.75; the audio also
		// skips to the same phase as the motion.
		SetAudio(CycleMin / CycleTime, TimeCounter / CycleTime);
		if (Crystal.LogWrap.DbgAudio)
		{
			Crystal.LogWrap.LogFormat(Crystal.LogCat.Audio, "{0}: CycleMin->Max {1}->{2}, CycleTime {3}, TimeStart {4}, Pitch {5}, SkipTo {6}", base.name, CycleMin, CycleMax, CycleTime, TimeCounter, CycleMin / CycleTime, TimeCounter / CycleTime);
		}
	}

	protected virtual void FixedUpdate()
	{
		TimeCounter += Time.deltaTime;
	}
}
