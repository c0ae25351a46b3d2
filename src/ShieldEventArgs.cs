/*
 * Wraps one Active flag that EventManager.FireShield passes to OnShield handlers; it is set only
 * in the constructor and reports the new activation state.
 */
using System;

// ----------------------------------------------------------------------------

// Provides shield activation state for shield power-up behaviour

public class ShieldEventArgs : EventArgs
{
	// ------------------------------------------------------------------------

	public ShieldEventArgs(bool active)
	{
		Active = active;
	}

	// ------------------------------------------------------------------------

	public bool Active { get; private set; }
	
	// ------------------------------------------------------------------------
}
