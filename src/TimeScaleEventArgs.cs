/*
 * Carries a time-scale change as the values before and after it.
 */
using System;

public class TimeScaleEventArgs : EventArgs
{
	public float From { get; private set; }

	public float To { get; private set; }

	public TimeScaleEventArgs(float from, float to)
	{
		From = from;
		To = to;
	}
}
