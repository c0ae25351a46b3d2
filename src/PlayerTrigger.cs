/*
 * Makes the player perform a configured action on passing through, such as cheering, climbing,
 * diving, jumping or changing idle and run styles, and can also ease them toward an alignment
 * target. SetTrigger lets other code choose the action and whether it fires on exit instead of
 * entry. Uses reset on revive.
 */
using UnityEngine;

public class PlayerTrigger : ReviveTrigger
{
    [SerializeField]
    private PlayerAction PlrAction;

    [SerializeField]
    private bool Align;
    [SerializeField]
    private Transform AlignTarget;
    [SerializeField]
    private float AlignDuration;

    private PlayerMovement PlrMove;

    public void SetTrigger(PlayerAction plrAction, bool triggerExit = false)
    {
        PlrAction = plrAction;
        // The base class reads TriggerExit on every enter and exit, so the change applies from the
        // next crossing.
        TriggerExit = triggerExit;
    }

    protected override void OnTrigger(Collider c)
    {
        if(IsConsumed || c.tag != "Player")
        {
            return;
        }

        IncrementTrigger();

        if(PlrMove == null) { PlrMove = c.gameObject.GetComponent<PlayerMovement>(); }        

        switch (PlrAction)
        {
            case PlayerAction.Cheer:
                PlrMove.Cheer();
                break;

            case PlayerAction.CheerFireworks:
                PlrMove.CheerFireworks();
                break;

            case PlayerAction.Climb:
                PlrMove.Climb();
                break;

            case PlayerAction.DiveRoll:
                PlrMove.DiveRoll();
                break;

            case PlayerAction.Idle:
                PlrMove.SetIdleType(IdleType.Normal);
                break;

            case PlayerAction.IdleUneasy:
                PlrMove.SetIdleType(IdleType.Uneasy);
                break;

            case PlayerAction.Jump:
                // Jumps only from the ground, with multiplier 1; an airborne player still spends
                // the use.
                if (PlrMove.IsGrounded) { PlrMove.Jump(1f); }
                break;

            case PlayerAction.Run:
                PlrMove.SetRunType(RunType.Normal);
                break;

            case PlayerAction.Sidestep:
                PlrMove.SetRunType(RunType.Sidestep);
                break;

            default:
                // An unhandled action is logged, but the use is still counted and alignment still
                // runs.
                Crystal.LogWrap.LogErrorFormat("Unhandled player action type {0} on {1}", PlrAction, name);
                break;
        }

        //alignment
        if (Align)
        {
            // Falls back to this trigger's own transform when no target is set.
            PlrMove.Align(AlignTarget != null ? AlignTarget : transform, AlignDuration);
        }
    }

}
