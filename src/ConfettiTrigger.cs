/*
 * Plays its audio and spawns confetti at each configured point when the player passes, releasing
 * the effects in pairs.
 */
using System.Collections;
using UnityEngine;

public class ConfettiTrigger : Trigger
{
    [SerializeField]
    private AudioNode AudVfx;
    [SerializeField]
    private Transform[] TfmVfx;

    [SerializeField]
    private float PairDelay = 0.25f;

    protected override void OnTrigger(Collider c)
    {
        if (IsConsumed || c.tag != "Player")
        {
            return;
        }

        IncrementTrigger();

        StartCoroutine(Spawn(PairDelay));
    }

    private IEnumerator Spawn(float delay)
    {
        AudVfx.Play();

        for(int i = 0; i < TfmVfx.Length; i++)
        {
            // Waits before every even index after the first. Indices 0 and 1 spawn at once, 2 and
            // 3 after one delay, 4 and 5 after two. A delay of zero or less spawns everything at
            // once.
            if(delay > 0 && i != 0 && i % 2 == 0)
            {
                yield return new WaitForSeconds(delay);
            }

            Transform t = TfmVfx[i];
            GameObject vfx = Instantiate(Vfx.PfbConfetti, t.position, t.rotation);
            vfx.transform.SetParent(transform);
        }
    }
}
