/*
 * Pairs an OfferwallResult with a credit count and delivers them to OnOfferwall handlers through
 * EventManager.FireOfferwall.
 */
using System;

// ----------------------------------------------------------------------------

// Provides result of an offer-wall callback

public class OfferwallEventArgs : EventArgs
{
	// ------------------------------------------------------------------------
	
	public OfferwallEventArgs(OfferwallResult result, int credits)
	{
		Result = result;
		// Credits is stored unchecked, so a zero or negative count reaches handlers unchanged.
		Credits = credits;
	}
	
	// ------------------------------------------------------------------------
	
	public OfferwallResult Result { get; private set; }
	public int Credits { get; private set; }
	
	// ------------------------------------------------------------------------
}
