/*
 * Set only in the constructor, Enable is the sole state that OnNotify subscribers receive through
 * EventManager.FireNotify.
 */
using System;

// ----------------------------------------------------------------------------
// Provide single-state event args for toggling notifications off/on

public class NotifyEventArgs : EventArgs
{
	// ------------------------------------------------------------------------

	public NotifyEventArgs(bool enable)
	{
		// Stored as given; nothing here checks it against the current notification setting.
		Enable = enable;
	}

	// ------------------------------------------------------------------------

	public bool Enable { get; private set; }

	// ------------------------------------------------------------------------
}
