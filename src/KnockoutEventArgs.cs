using System;

// ----------------------------------------------------------------------------

// Provides information to AnalyticsManager on the source of the KnockOut event

public class KnockoutEventArgs : EventArgs
{
	// ------------------------------------------------------------------------
	
	public KnockoutEventArgs(string source)
	{
		// Source is sent as the game over "reason" field and may be null.
		Source = source;
	}
	
	// ------------------------------------------------------------------------
	
	public string Source { get; private set; }

	// ------------------------------------------------------------------------
}
