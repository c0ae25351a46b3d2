using System;

// ----------------------------------------------------------------------------

// Relay an Ante index into EventManager for updating the matchmaking screen

public class MatchmakeEventArgs : EventArgs
{
	// ------------------------------------------------------------------------
	
	public MatchmakeEventArgs(int anteId)
	{
		// AnteId is an index into the ante options.
		AnteId = anteId;
	}
	
	// ------------------------------------------------------------------------
	
	public int AnteId { get; private set; }
	
	// ------------------------------------------------------------------------
}
