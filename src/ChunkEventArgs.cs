/*
 * Sent through EventManager.FireChunk to OnChunk handlers; it names a stream and, only for stream
 * 0 in Challenge mode, a chunk to use instead.
 */
using System;

// ----------------------------------------------------------------------------

// Provides optional chunk to send to game in challenge mode

public class ChunkEventArgs : EventArgs
{
	// ------------------------------------------------------------------------
	
	public ChunkEventArgs(int streamId)
	{
		StreamId = streamId;
		
		// Any other stream or mode leaves Override false and Chunk null, so handlers should read
		// Chunk only when Override is true.
		if(StreamId == 0 && Settings.Mode == GameMode.Challenge)
		{
			Override = true;
			Chunk = Challenge.NextChunk();
		}
	}
	
	// ------------------------------------------------------------------------
	
	public bool Override { get; private set; }
	public int StreamId { get; private set; }
	public ChunkRsc Chunk { get; private set; }
	
	// ------------------------------------------------------------------------
}
