/*
 * Marks the goal. On load it places a coin pickup at its own pose. When the player arrives it
 * spawns confetti at each configured point, plays its audio node and reports an achievement as
 * complete.
 */
using UnityEngine;

using CA = Crystal.AudCat;

public class GoalTrigger : Trigger
{
    [SerializeField]
    private AudioNode AudVfx;
    [SerializeField]
    private Transform[] TfmVfx;

    protected override void Awake()
    {
        base.Awake();

        //Spawn coins
        GameObject resource = Crystal.Util.LoadResourceGO(ResourceNames.Get(PickupRsc.Coin));
        GameObject coin = Instantiate(resource, transform.position, transform.rotation);
        // The coin is parented to this trigger's parent, which makes it a sibling of the goal
        // rather than a child.
        coin.transform.SetParent(transform.parent);
    }

    protected override void OnTrigger(Collider c)
    {
        if(IsConsumed || c.tag != "Player")
        {
            return;
        }

        IncrementTrigger();

        //spawn confetti and play audio
        foreach(Transform t in TfmVfx)
        {
            GameObject confetti = Instantiate(Vfx.PfbConfetti, t.position, t.rotation);
            confetti.transform.SetParent(transform);
        }

        AudVfx.Play();

        SocialManager.ReportAchievement("YOUR_ACHIEVEMENT_ID_SAVE_THE_WORLD", SocialManager.ProgressComplete, false);
    }    
}
