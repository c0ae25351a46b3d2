using Crystal;
using UnityEngine;

/// <summary>
/// Maps inputs to player actions, where applicable.
/// </summary>
public class PlayerControl : MonoBehaviour
{
    private bool ControlsEnabled;
    /// <summary>
    /// Running is normal speed only when the strongest touch pressure reaches 16% of the device's
    /// maximum pressure.
    /// </summary>
    private const float MaxPressureMult = 0.16f;

    private PlayerMovement PlrMove;

    private Animator Anim;
    private int HashRunning;

    public static float RunPressure { get; set; }

    /// <summary>
    /// Must be called before Update reads RunPressure, otherwise the threshold stays 0 and pressure
    /// never slows the run.
    /// </summary>
    public static void Init()
    {
        RunPressure = XInput.GetPressureMaxPossible() * MaxPressureMult;
    }

    private void Awake()
    {
        Anim = GetComponent<Animator>();

        HashRunning = Animator.StringToHash("Running");
    }

    /// <summary>
    /// Adds event subscriptions.
    /// </summary>
    private void OnEnable()
    {
        EventManager.OnKnockout += Deactivate;
        EventManager.OnRevive += Activate;
    }

    /// <summary>
    /// Removes event subscriptions.
    /// </summary>
    private void OnDisable()
    {
        EventManager.OnKnockout -= Deactivate;
        EventManager.OnRevive -= Activate;
    }

    private void Activate()
    {
        ControlsEnabled = true;
    }

    private void Deactivate()
    {
        ControlsEnabled = false;
        // The Running flag is cleared so the animator and PlayerMovement stop running while
        // knocked out.
        Anim.SetBool(HashRunning, false);
    }

    private void Start()
    {
        PlrMove = GetComponent<PlayerMovement>();
        // Controls start enabled; knockout and revive events toggle them afterwards.
        Activate();
    }

    /// <summary>
    /// Runs the player while run input is given: a single touch not over on-screen buttons, a scream above threshold once the tutorial
    /// message is done, the tutorial autorun or debug input. The run is slowed for light touch pressure, quiet screams or debug input.
    /// </summary>
    private void Update()
    {
        if (ControlsEnabled)
        {
            //run
            if (((Settings.Mode != GameMode.Scream && !XInput.IsGuiSelected() && XInput.HeldCount() == 1)
                || (Settings.Mode == GameMode.Scream && Scream.IsAboveThreshold() && TutorialMove.IsMsgDone)
                || TutorialMove.Autorun
                || DebugInput.IsMove))
            {
                Anim.SetBool(HashRunning, true);

                //slow
                if (!TutorialMove.Autorun && ((Settings.Mode != GameMode.Scream && XInput.IsPressure() && XInput.GetPressuresMax() < RunPressure)
                    || (Settings.Mode == GameMode.Scream && Scream.IsSlow())
                    || DebugInput.MoveSlow))
                {
                    PlrMove.SetRunSpeedSlow();
                }
                else
                {
                    PlrMove.SetRunSpeedNormal();
                }
            }
            else
            {
                Anim.SetBool(HashRunning, false);
            }
        }
    }
}
