/*
 * Immutable payload passed by EventManager.FireCoinShower to OnCoinShower handlers, holding a coin
 * amount, an IconRep value and a UseMult flag.
 */
using System;

// ----------------------------------------------------------------------------

// Provides EventArgs to CoinManager for spawning coin shower

public class CoinShowerEventArgs : EventArgs
{
	// ------------------------------------------------------------------------
	
	public CoinShowerEventArgs(int amount, int iconRep = 0, bool useMult = true)
	{
		// Calls that omit the optional arguments get IconRep 0 and UseMult true.
		Amount = amount;
		IconRep = iconRep;
		UseMult = useMult;
	}
	
	// ------------------------------------------------------------------------
	
	public int Amount { get; private set; }
	public int IconRep { get; private set; }
	public bool UseMult { get; private set; }
	
	// ------------------------------------------------------------------------
}
