/*
 * Carries the chosen GameMode, such as Endless, Scream or Challenge, to OnMode handlers via
 * EventManager.FireMode; the value cannot change after construction.
 */
using System;

// ----------------------------------------------------------------------------

// Provides single state EventArgs for game mode notifications

public class ModeEventArgs : EventArgs
{
	// ------------------------------------------------------------------------

	public ModeEventArgs(GameMode mode)
	{
		Mode = mode;
	}

	// ------------------------------------------------------------------------

	public GameMode Mode { get; private set; }

	// ------------------------------------------------------------------------
}
