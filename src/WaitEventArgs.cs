/*
 * Turns a wait state on or off for an ID; Shop uses product IDs, so each start is matched by an
 * end.
 */
using System;

public class WaitEventArgs : EventArgs
{
	public bool Enable { get; private set; }

	public string Id { get; private set; }

	public WaitEventArgs(bool enable, string id)
	{
		Enable = enable;
		Id = id;
	}
}
