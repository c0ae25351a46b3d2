using UnityEngine;
using Crystal;

/// <summary>
/// Pairs a chunk resource with its difficulty; the difficulty defaults to Easy.
/// </summary>
public class CC // Chunk collection
{
    public CC(ChunkRsc rsc, Diff dif = Diff.Easy)
    {
        // Set values
        Rsc = rsc;
        Dif = dif;
    }

    public ChunkRsc Rsc { get; private set; }   // Chunk resource
    public Diff Dif { get; private set; }       // Chunk difficulty
}

/// <summary>
/// A group of chunk collections, flagged when the group is a milestone.
/// </summary>
public class CL // Chunk list
{    
    public CL(bool milestone, params CC[] chunks)
    {
        // Set values
        Milestone = milestone;
        Chunks = chunks;
    }

    public bool Milestone { get; private set; } // Chunk is milestone if true
    public CC[] Chunks { get; private set; }    // Chunk collections contained [0 / 1 / 2]
}
