using Crystal;
using UnityEngine;

/// <summary>
/// Controls the two forms of player movement: simple and aligned running (between blocks), and transitional hacks using animation and root motion.
/// Cheering is also handled here.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    public const float RunSpeedNorm = 3f;
    public const float RunSpeedSlow = 1.5f;

    [SerializeField]
    private float JumpForce = 250f;

    private Rigidbody Rbody;
    private float RunSpeed = RunSpeedNorm;

    private float AlignCountdown;
    private float AlignDuration;
    private Vector3 AlignFromPos;
    private Quaternion AlignFromRot;
    private float AlignAngle;
    private Transform AlignTfm;

    private Animator Anim;
    private int HashIdleType;
    private int HashRunType;
    private int HashCheer;
    private int HashClimb;
    private int HashDiveRoll;
    private int HashGrounded;
    private int HashJump;
    private int HashRunning;

    private PlayerAudio PlrAudio;

    public bool IsAligning
    {
        get
        {
            // Alignment also suppresses normal running in FixedUpdate for as long as it lasts.
            return AlignCountdown > 0f;
        }
    }

    public bool IsCheering
    {
        get
        {
            return Anim.GetCurrentAnimatorStateInfo(0).shortNameHash == HashCheer;
        }
    }

    public bool IsGrounded
    {
        get
        {
            return Anim.GetBool(HashGrounded);
        }
    }

    private void Awake()
    {
        Rbody = GetComponent<Rigidbody>();
        Anim = GetComponent<Animator>();

        HashCheer = Animator.StringToHash("Cheer");
        HashClimb = Animator.StringToHash("Climb");
        HashDiveRoll = Animator.StringToHash("DiveRoll");
        HashGrounded = Animator.StringToHash("Grounded");
        HashIdleType = Animator.StringToHash("IdleType");
        HashJump = Animator.StringToHash("Jump");
        HashRunning = Animator.StringToHash("Running");
        HashRunType = Animator.StringToHash("RunType");

        // The controller is loaded from the Player definition, so Player must be on the same
        // object and initialised before this Awake.
        Anim.runtimeAnimatorController = Util.LoadResourceRAC(ResourceNames.Get(GetComponent<Player>().Definition.Controller));
        Anim.applyRootMotion = false;

        PlrAudio = GetComponent<PlayerAudio>();
    }

    /// <summary>
    /// Adds event subscriptions.
    /// </summary>
    private void OnEnable()
    {
        EventManager.OnRevive += OnRevive;
    }

    /// <summary>
    /// Removes event subscriptions.
    /// </summary>
    private void OnDisable()
    {
        EventManager.OnRevive -= OnRevive;
    }

    /// <summary>
    /// In run mode: the player is moved to a specific location (on-or-off a block) and rotation (downhill or flat) over a series of frames. The gradualness
    /// of this moving/rotating hides what would otherwise be a snappy change, showing off the player more perhaps too much but also adding drama.
    /// Afterwards, the player is run forward at a specific speed.
    /// In root motion mode: the player is controlled by Unity. Root motion refers to using the skeleton's own root item to move the player, as opposed to
    /// scripted methodologies. Root motion is useful in places where the mechanics don't need to interact with scripting, such as Crystal Hunter's climb and
    /// horizontal movement during diveroll.
    /// Finally, the grounded state is updated from a small overlap sphere at the player's feet.
    /// </summary>
    private void FixedUpdate()
    {
        if (AlignCountdown > 0f)
        {
            AlignCountdown -= Time.deltaTime;

            // Interpolation fraction; with duration 0.5 and countdown 0.2 it is 0.6. The last step
            // forces 1 so the player ends exactly on the target.
            float percent = AlignCountdown <= 0f ? 1f : (AlignDuration - AlignCountdown) / AlignDuration;

            //align position
            Rbody.MovePosition(AlignFromPos + ((AlignTfm.position - AlignFromPos) * percent));

            //align rotation
            Rbody.MoveRotation(Quaternion.RotateTowards(AlignFromRot, AlignTfm.rotation, AlignAngle * percent));
        }
        else if (Anim.GetBool(HashRunning) && !Anim.applyRootMotion)
        {
            //run (only in simple locomotion mode, when player is not running in place)
            Rbody.MovePosition(transform.position + (transform.forward * RunSpeed * Time.deltaTime));
        }

        // Grounded is true when a 0.25 m sphere, 0.1 m above the pivot, overlaps the Environment layer; this
        // runs even during alignment.
        bool grounded = Physics.OverlapSphere(transform.position + new Vector3(0, 0.1f, 0), 0.25f, Layers.GetLayerMask(Layers.Environment)).Length > 0;

        Anim.SetBool(HashGrounded, grounded);
    }

    /// <summary>
    /// Set the location and rotation that the player appears to move/rotate from and to.
    /// </summary>
    public void Align(Transform to, float duration)
    {
        // A zero or negative duration would divide by zero in FixedUpdate, so it is rejected and
        // any current alignment continues.
        if (duration > 0f)
        {
            AlignTfm = to;
            AlignFromPos = transform.position;
            AlignFromRot = transform.rotation;
            AlignAngle = Quaternion.Angle(AlignFromRot, AlignTfm.rotation);
            AlignCountdown = AlignDuration = duration;
        }
        else
        {
            LogWrap.LogError("Cannot align player with duration " + duration);
        }
    }

    /// <summary>
    /// Fire a jump up in a direction.
    /// </summary>
    public void Bounce(Vector3 forceMult)
    {
        Anim.SetTrigger(HashJump);

        // Clears Y and Z velocity but keeps X, so every bounce is the same height while forward
        // motion carries over.
        Rbody.velocity = new Vector3(Rbody.velocity.x, 0f, 0f);
        Rbody.AddForce(forceMult * JumpForce, ForceMode.Impulse);

        PlrAudio.Jump();

        EventManager.FireJump();
    }

    /// <summary>
    /// Play the fistpump cheer animation.
    /// </summary>
    public void Cheer()
    {
        Anim.SetTrigger(HashCheer);

        PlrAudio.Victory();

        EventManager.FireVictory();
    }

    /// <summary>
    /// In addition to fistpump cheer, launch fireworks.
    /// </summary>
    public void CheerFireworks()
    {
        Cheer();
        StartCoroutine(Fireworks());
    }

    public void Climb()
    {
        // Climb relies on root motion with a kinematic rigidbody; SetRootMotion(0) must be called
        // afterwards to restore physics.
        SetRootMotion(1);
        Anim.SetTrigger(HashClimb);
        PlrAudio.Jump();
    }

    public void DiveRoll()
    {
        Anim.SetTrigger(HashDiveRoll);
        PlrAudio.Jump();
    }

    private System.Collections.IEnumerator Fireworks()
    {
        yield return new WaitForSeconds(0.75f);

        GameObject vfx1 = Instantiate(Vfx.PfbFireworks, transform.position + new Vector3(0f, 2.5f, -0.5f), Quaternion.identity);
        vfx1.GetComponent<AudioNode>().Play();
        yield return new WaitForSeconds(0.25f);
        Instantiate(Vfx.PfbFireworks, transform.position + new Vector3(3f, 2.75f, 1f), Quaternion.identity);
        yield return new WaitForSeconds(0.25f);
        Instantiate(Vfx.PfbFireworks, transform.position + new Vector3(5f, 3f, 0f), Quaternion.identity);
    }

    public void Jump(float forceMult)
    {
        Anim.SetTrigger(HashJump);

        Rbody.velocity = new Vector3(Rbody.velocity.x, 0f, 0f);
        Rbody.AddForce(0f, JumpForce * forceMult, 0f, ForceMode.Impulse);

        PlrAudio.Jump();

        EventManager.FireJump();
    }

    private void OnRevive()
    {
        StartCoroutine(OnReviveCor());
    }

    private System.Collections.IEnumerator OnReviveCor()
    {
        // Waits a frame after revive, presumably so the animator re-enabled by the ragdoll code
        // accepts the parameters.
        yield return null;

        SetIdleType(IdleType.Normal);
        SetRunType(RunType.Normal);
    }

    public void SetRootMotion(int enable)
    {
        // Any non-zero value enables root motion; an int parameter allows the call from animation
        // events.
        bool rootMotion = enable == 0 ? false : true;

        Anim.applyRootMotion = rootMotion;
        Rbody.isKinematic = rootMotion;
        Rbody.useGravity = !rootMotion;
    }

    public void ShieldConsumed(bool playerSurvived)
    {
        PlrAudio.Shield(playerSurvived);

        if (playerSurvived)
        {
            // A surviving player is snapped back to the Z = 0 lane and loses Z velocity.
            Rbody.velocity = new Vector3(Rbody.velocity.x, Rbody.velocity.y, 0f);
            transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
        }
    }

    public void SetIdleType(IdleType type)
    {
        Anim.SetInteger(HashIdleType, (int)type);
    }

    public void SetRunType(RunType type)
    {
        Anim.SetInteger(HashRunType, (int)type);
    }

    public float GetRunSpeed()
    {
        return RunSpeed;
    }

    public void SetRunSpeedNormal()
    {
        RunSpeed = RunSpeedNorm;
    }

    public void SetRunSpeedSlow()
    {
        RunSpeed = RunSpeedSlow;
    }
}
