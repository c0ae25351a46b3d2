/*
 * Hands an integer point value to OnScore subscribers through EventManager.FireScore; the value is
 * stored as given, so zero or negative amounts pass through unchanged.
 */
using System;

// ----------------------------------------------------------------------------

// Provides a score value to event delegates

public class ScoreEventArgs : EventArgs
{
	// ------------------------------------------------------------------------
	
	public ScoreEventArgs(int score)
	{
		Score = score;
	}
	
	// ------------------------------------------------------------------------
	
	public int Score { get; private set; }
	
	// ------------------------------------------------------------------------
}
