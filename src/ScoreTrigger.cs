/*
 * Launches one firework when the player passes. A trail travels for one second from just ahead of
 * the trigger to a point up and to the side, then a burst with its own sound spawns there. Uses
 * reset on revive.
 */
using System.Collections;
using UnityEngine;
using CA = Crystal.AudCat;

public class ScoreTrigger : ReviveTrigger
{
    [SerializeField]
    private Transform TfmVfx;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnTrigger(Collider c)
    {
        if (IsConsumed || c.tag != "Player")
        {
            return;
        }

        IncrementTrigger();
        StartCoroutine(FireworkSingle());
    }

    private IEnumerator FireworkSingle()
    {
        Vector3 trailStart = transform.position + new Vector3(0f, 0f, 1.5f);
        Vector3 trailEnd = transform.position + new Vector3(3f, 2.25f, 0f);

        GameObject trail = Instantiate(Vfx.PfbFireworkTrail, trailStart, Quaternion.identity);
        ParticleSystem trailPs = trail.GetComponent<ParticleSystem>();

        float elapsed = 0f;
        float trailTime = 1f;

        while (elapsed < trailTime)
        {
            // Vector3.Slerp treats both points as vectors from the world origin, so the trail arcs
            // around the origin instead of moving in a straight line.
            trail.transform.position = Vector3.Slerp(trailStart, trailEnd, elapsed / trailTime);
            yield return null;
            elapsed += Time.deltaTime;
        }

        GameObject firework = Instantiate(Vfx.PfbFireworkSingle, trailEnd, Quaternion.identity);

        firework.GetComponent<AudioNode>().Play();

        // The trail moves onto the burst and is stopped, so particles it has already emitted
        // finish there.
        trail.transform.SetParent(firework.transform);
        trail.transform.localPosition = Vector3.zero;
        trailPs.Stop();
    }
}
