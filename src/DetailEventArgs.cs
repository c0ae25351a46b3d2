using System;

// ----------------------------------------------------------------------------

// Provides single state EventArgs for renderer and UI detail level changes

public class DetailEventArgs : EventArgs
{
	// ------------------------------------------------------------------------

	public DetailEventArgs(bool high)
	{
		// High is true for the high detail level and false for the low one.
		High = high;
	}

	// ------------------------------------------------------------------------

	public bool High { get; private set; }
	
	// ------------------------------------------------------------------------
}
