using System;

// ----------------------------------------------------------------------------

// Provide signal to any systems that need to know that a modal message
// has been closed by the player

public class ModalMsgClosedEventArgs : EventArgs
{
	// ------------------------------------------------------------------------
	
	public ModalMsgClosedEventArgs(ModalMsgId id)
	{
		// The id matches the one passed when the modal was opened.
		Id = id;
	}
	
	// ------------------------------------------------------------------------
	
	public ModalMsgId Id { get; private set; }
	
	// ------------------------------------------------------------------------
}
