/*
 * Carries a challenge type and a logical level id to OnChallenge handlers when
 * EventManager.FireChallenge is called; both values are set once in the constructor and are
 * read-only afterwards.
 */
using System;

// ----------------------------------------------------------------------------

// Describes which challenge type and level the event refers to

public class ChallengeEventArgs : EventArgs
{
	// ------------------------------------------------------------------------
	
	public ChallengeEventArgs(Chal type, int logicalLevelId)
	{
		Type = type;
		LogicalLevelId = logicalLevelId;
	}

	// ------------------------------------------------------------------------

	public Chal Type { get; private set; }
	public int LogicalLevelId { get; private set; }
	
	// ------------------------------------------------------------------------
}
