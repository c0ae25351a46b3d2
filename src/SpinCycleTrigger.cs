/*
 * Reports an achievement as complete when the player passes, up to the trigger limit.
 */
using UnityEngine;

public class SpinCycleTrigger : Trigger
{
    protected override void OnTrigger(Collider c)
    {
        if (IsConsumed || c.tag != "Player")
        {
            return;
        }

        IncrementTrigger();

        SocialManager.ReportAchievement("YOUR_ACHIEVEMENT_ID_CAT_GOAT_GIF_MAKER", SocialManager.ProgressComplete, false);
    }    
}
