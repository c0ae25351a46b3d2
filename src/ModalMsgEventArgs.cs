/*
 * Immutable request passed by EventManager.FireModalMsg to OnModalMsg handlers, holding the title
 * and body text, a Localised flag and a ModalMsgId.
 */
using System;

// ----------------------------------------------------------------------------

// Provide title/body to modal message for displaying an info modal

public class ModalMsgEventArgs : EventArgs
{
	// ------------------------------------------------------------------------
	
	public ModalMsgEventArgs(bool localised, string title, string body, ModalMsgId id = ModalMsgId.None)
	{
		Localised = localised;
		Title = title;
		Body = body;
		// Id falls back to ModalMsgId.None when omitted; it is the same type that
		// ModalMsgClosedEventArgs reports when the modal closes.
		Id = id;
	}
	
	// ------------------------------------------------------------------------
	
	public bool Localised { get; private set; }
	public string Title { get; private set; }
	public string Body { get; private set; }
	public ModalMsgId Id { get; private set; }
	
	// ------------------------------------------------------------------------
}
