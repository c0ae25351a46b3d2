/*
 * Makes a grounded player jump with JumpMult when they pass; its uses reset on revive.
 */
using UnityEngine;

public class JumpTrigger : ReviveTrigger
{
    private PlayerMovement PlrMove;

    [SerializeField]
    private float JumpMult = 1f;

    protected override void OnTrigger(Collider c)
    {
        if (IsConsumed || c.tag != "Player")
        {
            return;
        }

        IncrementTrigger();

        if(PlrMove == null)
        {
            PlrMove = c.gameObject.GetComponent<PlayerMovement>();
        }

        // An airborne player still spends the use without jumping.
        if (PlrMove.IsGrounded)
        {
            PlrMove.Jump(JumpMult);
        }
    }    
}
