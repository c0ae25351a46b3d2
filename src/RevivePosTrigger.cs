/*
 * Records this trigger's position as the revive point when the player passes.
 */
using UnityEngine;

public class RevivePosTrigger : Trigger
{
    protected override void OnTrigger(Collider c)
    {
        if (IsConsumed || c.tag != "Player")
        {
            return;
        }

        IncrementTrigger();
        Revive.SetPos(transform.position);
    }
}
