/*
 * Base for player-activated volumes. It forces its object onto the Trigger layer, routes either
 * enter or exit events to OnTrigger, and counts uses against a limit. Subclasses check IsConsumed
 * and call IncrementTrigger themselves.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Trigger : MonoBehaviour
{
    [SerializeField]
    protected bool TriggerExit;

    private int TriggerCount;
    /// <summary>
    /// IsConsumed becomes true once TriggerCount reaches this limit; a limit of 0 or less never
    /// consumes. With the default of 1, a single counted use consumes the trigger.
    /// </summary>
    [SerializeField]
    private int TriggerLimit = 1;

    //--------------------------------------------

    protected bool IsConsumed { get { return TriggerLimit > 0 && TriggerCount >= TriggerLimit; } }
   

    //--------------------------------------------
    
    protected virtual void Awake()
    {
        // Every trigger is forced onto the Trigger layer, whatever layer the scene gives it.
        gameObject.layer = Layers.Trigger;
    }

    private void OnTriggerEnter(Collider c)
    {
        if (TriggerExit)
        {
            return;
        }

        OnTrigger(c);
    }

    private void OnTriggerExit(Collider c)
    {
        if (!TriggerExit)
        {
            return;
        }

        OnTrigger(c);
    }

    protected void IncrementTrigger()
    {
        TriggerCount++;
    }

    protected virtual void ResetTrigger()
    {
        TriggerCount = 0;
    }

    protected virtual void OnTrigger(Collider c)
    {

    }
}
