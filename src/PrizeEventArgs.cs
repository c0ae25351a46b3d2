/*
 * Carries one Open flag to OnPrize handlers via EventManager.FirePrize; WinPrize.Activate sends it
 * with true when its prize is claimed.
 */
using System;

// ----------------------------------------------------------------------------

// Signal whether the premium prize is open

public class PrizeEventArgs : EventArgs
{
	// ------------------------------------------------------------------------
	
	public PrizeEventArgs(bool open)
	{
		Open = open;
	}
	
	// ------------------------------------------------------------------------
	
	public bool Open { get; private set; }
	
	// ------------------------------------------------------------------------
}
