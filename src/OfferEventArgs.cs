using System;

// ----------------------------------------------------------------------------

// Provides precise source of where the offer was shown to the user

public class OfferEventArgs : EventArgs
{
	// ------------------------------------------------------------------------
	
	public OfferEventArgs(string source)
	{
		// Source is sent as the "source" field of the "ob.offer" analytics event.
		Source = source;
	}
	
	// ------------------------------------------------------------------------
	
	// Analytics source where the offer was shown
	public string Source { get; private set; }

	// ------------------------------------------------------------------------
}
