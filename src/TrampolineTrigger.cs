/*
 * Bounces players who land on a trampoline. A player who is not ragdolled gets a jump, while a
 * ragdolled one is pushed straight up by an impulse that shrinks with each such bounce. Each
 * accepted landing plays a sound and a squash tween, and Start adds randomized idle bob and tilt
 * loops. Once the impulse is at or below MinImpulse, landings pass through until a revive restores
 * it.
 */
using UnityEngine;
using CU = Crystal.Util;
using CP = Crystal.PropScale; //so we don't confuse with trigger
using CA = Crystal.AudCat;
using CW = Crystal.AudioWrap;

public class TrampolineTrigger : ReviveTrigger
{
    /// <summary>
    /// From 250 with 0.75 damping, ragdoll pushes are 187.5, 140.6, 105.5 and 79.1; the next
    /// landing then passes through.
    /// </summary>
    private const float MinImpulse = 100f;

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
    [SerializeField]
    private Crystal.TweenCurve IdleCurve;

    /// <summary>
    /// Saved in Awake so ResetTrigger can restore the undamped value.
    /// </summary>
    private float InitialImpulse;
    private const string TrampMeshPrefix = "TrampMesh";
    private PlayerMovement PlrMove;
    private PlayerRagdoll PlrRagdoll;
    private AudioSource AudioSrc;

    private CP ScaleAnim;

    private const float MutexTime = 0.25f;
    private float LastCollision;

    //------------------------------------------------

    protected override void Awake()
    {
        base.Awake();

        InitialImpulse = Impulse;
        AudioSrc = CW.AddSource(gameObject, AudioBank.Get.GrpObstacle, 2f, 5f, 1f, 1f, 1f);
    }

    private void Start()
    {
        //Setup scale tween
        GameObject Mesh = GetComponent<ThemedAsset>().ThemedMesh;
        ScaleAnim = Mesh.AddComponent<CP>();
        ScaleAnim.Set(Curve, AnimTime, false, AnimScale);

        //idle tweens
        Crystal.PropTranslate TransTween = Mesh.AddComponent<Crystal.PropTranslate>();
        // Random durations and offsets keep several trampolines in a scene out of step.
        TransTween.Set(IdleCurve, Random.Range(4f, 6f), true, new Vector3(0, Random.Range(-0.1f, -0.2f), 0f));

        Crystal.PropRotateCurve RotTween = Mesh.AddComponent<Crystal.PropRotateCurve>();
        RotTween.Set(IdleCurve, Random.Range(7f, 13f), true, new Vector3(Random.Range(1f,3f), 0, 0));
    }


    private void OnCollisionEnter(Collision c)
    {
        Bounce(c);
    }

    private void Bounce(Collision c)
    {        
        // Rejected landings do not count toward the trigger limit.
        if(IsConsumed || c.gameObject.layer != Layers.Player || Time.time <= LastCollision + MutexTime || Impulse <= MinImpulse)
        {
            return; //pass through
        }

        IncrementTrigger();
        LastCollision = Time.time;

        if (PlrMove == null)
        {
            // Movement comes from the hit object and the ragdoll from its root; both are cached
            // from the first player.
            PlrMove = c.gameObject.GetComponent<PlayerMovement>();
        }
        
        if(PlrRagdoll == null)
        {
            PlrRagdoll = c.transform.root.GetComponent<PlayerRagdoll>();
        }

        CW.Play(CA.Sfx, AudioSrc, Clip);

        ScaleAnim.Play(1);

        if (PlrRagdoll.IsRagdolled)
        {
            Impulse *= 0.75f; //dampen impulse
            PlrRagdoll.AddForce(Vector3.up * Impulse);
        }

        else
        {
            PlrMove.Jump(JumpMult);
        }
    }

    protected override void ResetTrigger()
    {
        base.ResetTrigger();
        // Runs on revive through ReviveTrigger, so the use count and the damping both start fresh.
        Impulse = InitialImpulse;
    }
}
