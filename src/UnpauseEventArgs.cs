/*
 * Holds no data of its own; IsGameplay reads MainCanvas on each access, not when the event is
 * created.
 */
using System;

public class UnpauseEventArgs : EventArgs
{
	public bool IsGameplay
	{
		get
		{
			return MainCanvas.IsGameplay;
		}
	}
}
