/*
 * Raises a chunk event carrying StreamId when the player passes.
 */
using UnityEngine;

public class LoadTrigger : Trigger
{
    //so we know which pools are consumed
    [SerializeField]
    private int StreamId;

    protected override void OnTrigger(Collider c)
    {
        if (IsConsumed || !c.gameObject.CompareTag("Player"))
        {
            return;
        }

        IncrementTrigger();

        EventManager.FireChunk(new ChunkEventArgs(StreamId));
    }
}
