using System;
using Crystal;

// ----------------------------------------------------------------------------

// Provides category should mute/unmute for audio categories

public class MuteEventArgs : EventArgs
{
	// ------------------------------------------------------------------------
	
	public MuteEventArgs(AudCat cat, bool mute)
	{
		// The mute state applies to a single audio category only.
		Cat = cat;
		Mute = mute;
	}
	
	// ------------------------------------------------------------------------
	
	public AudCat Cat { get; private set; } // audio category
	public bool Mute { get; private set; } // true == player wants to mute category
	
	// ------------------------------------------------------------------------
}
