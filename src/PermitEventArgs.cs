using System;

// ----------------------------------------------------------------------------

// Sends permission result back to callback method with status of whether user said Yes or No

public class PermitEventArgs : EventArgs
{
	// ------------------------------------------------------------------------
	
	public PermitEventArgs(Permission p, bool granted)
	{
		// The permission and the user's answer are stored together, so one callback can serve
		// several permission requests.
		Perm = p;
		Granted = granted;
	}
	
	// ------------------------------------------------------------------------
	
	public Permission Perm { get; private set; }
	public bool Granted { get; private set; }
	
	// ------------------------------------------------------------------------
}
