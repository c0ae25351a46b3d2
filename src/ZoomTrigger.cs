/*
 * Adds this trigger's camera offset and look-at values to the player camera when the player
 * passes; uses reset on revive.
 */
using UnityEngine;
using CTG = UnityEngine.GameObject;

public class ZoomTrigger : ReviveTrigger
{
    [SerializeField]
    private Vector3 AddOffset;
    [SerializeField]
    private Vector3 AddLookAt;

    protected override void OnTrigger(Collider c)
    {
        if (IsConsumed || c.tag != "Player")
        {
            return;
        }

        IncrementTrigger();
        
        // The camera is looked up by tag on every use, so an object tagged PlayerCamera must
        // exist.
        PlayerCamera camera = CTG.FindWithTag("PlayerCamera").GetComponent<PlayerCamera>();

        camera.SetAddOffset(AddOffset);
        camera.SetAddLookAt(AddLookAt);
    }
}
