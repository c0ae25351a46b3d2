/*
 * Makes a big ball obstacle react to player collisions. Each accepted hit plays a sound, a squash
 * tween and a hit effect, then bounces or knocks out the player depending on the hit direction. A
 * player who is already ragdolled only gets pushed. The player components are cached from the
 * first player hit. Nothing in this class resets its use count or its damped impulse.
 */
using UnityEngine;
using CA = Crystal.AudCat;
using CL = Crystal.LogCat;
using CP = Crystal.PropScale;
using CU = Crystal.Util;
using CW = Crystal.AudioWrap;
using CX = Crystal.LogWrap;

public class BigBallTrigger : Trigger
{

    [SerializeField]
    private float JumpMult = 1f;
    [SerializeField]
    private float Impulse = 250f;

    [SerializeField]
    private AudioClip Clip;

    [SerializeField]
    private float AnimTime = 1f;
    [SerializeField]
    private Vector3 AnimScale = new Vector3(1.2f, 0.8f, 1.2f);
    [SerializeField]
    private Crystal.TweenCurve Curve;

    private PlayerMovement PlrMove;
    private PlayerRagdoll PlrRagdoll;
    private AudioSource AudioSrc;

    private CP ScaleAnim;

    /// <summary>
    /// Collisions within 0.2 seconds of the last accepted one are ignored, so the many contacts
    /// from one landing are handled once.
    /// </summary>
    private const float MutexTime = 0.2f;
    private float LastCollision;
    /// <summary>
    /// Half-width, in degrees, of the band around 90 degrees from world X that counts as a harmless
    /// bounce.
    /// </summary>
    private float SweetAngle = 30f;

    protected override void Awake()
    {
        base.Awake();
        AudioSrc = CW.AddSource(gameObject, AudioBank.Get.GrpObstacle, 2f, 5f, 1f, 1f, 1f);
    }

    private void Start()
    {
        //Setup scale tween
        GameObject Mesh = GetComponent<ThemedAsset>().ThemedMesh;
        // Requires a ThemedAsset on this object. The tween is added to its themed mesh once and
        // replayed on each accepted hit.
        ScaleAnim = Mesh.AddComponent<CP>();
        ScaleAnim.Set(Curve, AnimTime, false, AnimScale);
    }

    private void OnCollisionEnter(Collision c)
    {
        Bounce(c);
    }

    private void Bounce(Collision c)
    {
        // The player layer is the only layer that bounces; the contact still counts toward the limit
        // before the player components are looked up.
        if (IsConsumed || c.gameObject.layer != Layers.Player || Time.time <= LastCollision + MutexTime)
        {
            return; //pass through
        }

        IncrementTrigger();
        LastCollision = Time.time;

        if (PlrMove == null)
        {
            // Taken from the collider's root object and kept, so later hits reuse the first
            // player's components.
            PlrMove = c.transform.root.GetComponent<PlayerMovement>();
        }

        if (PlrRagdoll == null)
        {
            PlrRagdoll = c.transform.root.GetComponent<PlayerRagdoll>();
        }

        if(c.contacts != null && c.contacts.Length > 0)
        {
            ContactPoint Contact = c.contacts[0];
            Vector3 BounceDirection = (Contact.point - transform.position).normalized;
            // Vector3.Angle returns 0 to 180. With SweetAngle 30, directions from 60 to 120
            // degrees bounce and all others knock out. For example, straight along Z (90) bounces,
            // while straight along X (0) knocks out.
            float AngleTest = Vector3.Angle(new Vector3(1, 0, 0), BounceDirection);

            GameObject hitVfx = Instantiate(Vfx.PfbBigBallHit, Contact.point, Quaternion.LookRotation(-Contact.normal));
            // Parented to the ball so the effect moves with it.
            hitVfx.transform.SetParent(transform);

            CW.Play(CA.Sfx, AudioSrc, Clip);

            ScaleAnim.Play(1);

            // A ragdolled player is only pushed, with no new knockout events. Each such hit scales
            // Impulse by 0.9 for good, so 250 becomes 225 and then 202.5.
            if (PlrRagdoll.IsRagdolled)
            {
                Impulse *= 0.9f; //dampen impulse
                PlrRagdoll.AddForce(BounceDirection * Impulse);
            }

            else if(AngleTest < 90f - SweetAngle || AngleTest > 90f + SweetAngle)
            {
                if (!PlrRagdoll.IsRagdolled)
                {
                    // An active shield does not block this knockout; the shield is spent and the
                    // knockout still fires.
                    PlayerShield PlrShield = PlrRagdoll.GetComponent<PlayerShield>();
                    if (PlrShield != null && PlrShield.ShieldActive)
                    {
                        PlrShield.Consume(false);
                    }

                    EventManager.FireKnockout();
                    EventManager.FireKnockoutDetailed(new KnockoutEventArgs(ObstacleRsc.BigBall.ToString().ToLower()));
                }
                PlrRagdoll.AddForce(BounceDirection * Impulse);
            }

            else
            {
                // Inside the safe band the movement component bounces the player instead of
                // ragdolling them.
                PlrMove.Bounce(BounceDirection * JumpMult);
            }
        }

        else
        {
            CX.LogError("Contact points are null on " + name);
        }
    }
}
