/*
 * Wraps a single Spawned flag, fixed at construction, that EventManager.FireFoe passes to every
 * OnFoe subscriber.
 */
using System;

// ----------------------------------------------------------------------------

// Provides state indicating whether foes should be spawned or despawned

public class FoeEventArgs : EventArgs
{
	// ------------------------------------------------------------------------
	
	public FoeEventArgs(bool spawned)
	{
		// No other state is carried, so handlers act on this flag alone.
		Spawned = spawned;
	}
	
	// ------------------------------------------------------------------------
	
	public bool Spawned { get; private set; }
	
	// ------------------------------------------------------------------------
}
