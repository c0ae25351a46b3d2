using System;

// ----------------------------------------------------------------------------

// Provides precise source of where the reward was given to the user

public class RewardEventArgs : EventArgs
{
	// ------------------------------------------------------------------------
	
	public RewardEventArgs(string source)
	{
		// Source is sent as the "source" field of the "ob.reward" analytics event.
		Source = source;
	}
	
	// ------------------------------------------------------------------------
	
	// Analytics source where the reward was offered
	public string Source { get; private set; }

	// ------------------------------------------------------------------------
}
