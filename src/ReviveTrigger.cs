/*
 * Restores a trigger's uses on every revive event while it is enabled.
 */
using UnityEngine;

public class ReviveTrigger : Trigger
{
    protected virtual void OnEnable()
    {
        EventManager.OnRevive += ResetTrigger;
    }

    protected virtual void OnDisable()
    {
        EventManager.OnRevive -= ResetTrigger;
    }    
}
