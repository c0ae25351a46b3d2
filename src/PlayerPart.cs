/*
 * Turns a ragdoll part's collisions into hit sounds: impulse magnitude over 10 sets the volume, so
 * 5 gives 0.5, and Hit clamps anything above 10 to full.
 */
using UnityEngine;

public class PlayerPart : MonoBehaviour
{
    private PlayerAudio PlrAudio;

    private const float ImpMagMax = 10f;

    public void SetAudio(PlayerAudio plrAudio)
    {
        PlrAudio = plrAudio;
    }

    /// <summary>
    /// Player part colliding with something else.
    /// </summary>
    private void OnCollisionEnter(Collision c)
    {
        float magI = c.impulse.magnitude;

        if (magI > 0f)
        {
            PlrAudio.Hit(magI / ImpMagMax);
        }
    }
}
