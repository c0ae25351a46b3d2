/*
 * Plays the prize machine win sequence and awards its prize. An OnPrize event with Open set shows
 * the backgrounds and closes the chest; one without it hides them and destroys the spawned reward.
 * Play starts a coroutine that runs the smasher, gears and sound, opens the chest, spawns the
 * reward and finally calls the supplied callback. AssignReward decides the prize: it spends the
 * cost, either unlocks an avatar or grants shields, and returns the model to display.
 */
using System.Collections;
using UnityEngine;
using Crystal;

/// <summary>
/// Model graphics composite of cowl with coins + sphere + machine
/// </summary>
public class PrizeMachine : MonoBehaviour
{
    // References
    [SerializeField] PropRotateCurve PrizeSmasher;
    [SerializeField] PropRotateCurve[] Gears;
    [SerializeField] Animator AnmChest;
    /// <summary>
    /// Animator parameter hash for Open, computed once in Awake and reused by every SetBool.
    /// </summary>
    int HashOpen;
    /// <summary>
    /// Shown only between an opening and a closing OnPrize event.
    /// </summary>
    [SerializeField] GameObject[] Bgs;
    [SerializeField] Transform TfmSpawn;
    [SerializeField] TweenCurve SpawnCurve;
    [SerializeField] ParticleSystem[] Confetti;
    /// <summary>
    /// The instance spawned by SpawnReward, kept so Deactivate can destroy it.
    /// </summary>
    GameObject RewardModel;

    //  Cam
    [SerializeField] PrizeCamera Cam;

    // Audio
    [SerializeField] AudioNode AudSmasher;

    // Properties
    [SerializeField] float WaitSmash = 0.75f;
    /// <summary>
    /// Delay between opening the chest and spawning the reward.
    /// </summary>
    [SerializeField] float WaitChest = 0.3f;
    /// <summary>
    /// Delay between the spawn and the completion callback; with the defaults the whole sequence
    /// takes 2.05 seconds.
    /// </summary>
    [SerializeField] float WaitSpawn = 1f;

    void Awake()
    {
        HashOpen = Animator.StringToHash("Open");
        // Backgrounds start hidden until an opening OnPrize event arrives.
        SetBg(false);
    }

    /// <summary>
    /// Subscribed only while enabled and removed in OnDisable, so a disabled machine receives no
    /// prize events.
    /// </summary>
    void OnEnable()
    {
        // Subscribe methods
        EventManager.OnPrize += OnPrize;
    }

    void OnDisable()
    {
        // Unsubscribe methods
        EventManager.OnPrize -= OnPrize;
    }

    /// <summary>
    /// Initialisation for winner
    /// </summary>
    void Activate()
    {
        SetBg(true);
        // Resets the chest to closed so that Animate can open it again on the next play.
        AnmChest.SetBool(HashOpen, false);
    }

    /// <summary>
    /// Reset after animation complete
    /// </summary>
    void Deactivate()
    {
        SetBg(false);

        // Removes the reward model spawned by the last play.
        Destroy(RewardModel);
    }

    /// <summary>
    /// Run animation on winner
    /// </summary>
    void OnPrize(PrizeEventArgs e)
    {
        if (e.Open)
        { Activate(); }
        else
        { Deactivate(); }
    }

    /// <summary>
    /// Toggle background
    /// </summary>
    void SetBg(bool on)
    {
        foreach (GameObject go in Bgs)
        {
            go.SetActive(on);
        }
    }

    public void Play(System.Action onComplete)
    {
        // Returns at once; onComplete runs when the coroutine finishes and must not be null.
        StartCoroutine(Animate(onComplete));
    }

    /// <summary>
    /// Runs the machine, opens the chest and spawns the reward.
    /// </summary>
    IEnumerator Animate(System.Action onComplete)
    {
        // Start machine
        PrizeSmasher.Play(1);
        foreach (PropRotateCurve gear in Gears) { gear.Play(1); }
        AudSmasher.Play();

        yield return new WaitForSeconds(WaitSmash);

        // Opens the chest after WaitSmash, using the cached Open hash.
        AnmChest.SetBool(HashOpen, true);

        yield return new WaitForSeconds(WaitChest);

        // Spawn from chest
        SpawnReward();

        yield return new WaitForSeconds(WaitSpawn);

        onComplete();
    }

    /// <summary>
    /// Win prize to fill second avatar slot.
    /// </summary>
    void SpawnReward()
    {
        // Zoom camera
        Cam.ZoomIn();

        // Play firework
        foreach (ParticleSystem ps in Confetti)
        {
            // Stopping first restarts each confetti system from the beginning, even if it is still
            // playing.
            ps.Stop();
            ps.Play();
        }

        // Instantiate
        GameObject rscReward = AssignReward();
        // AssignReward is called here, so the coin cost and the unlock or shield award happen only
        // when the reward spawns.
        RewardModel = Object.Instantiate(rscReward, TfmSpawn.position, TfmSpawn.rotation);

        // Raw shield has no animator
        Animator anm = RewardModel.GetComponent<Animator>();
        if (anm == null)
        {
            // Shield path: the model is raised 0.8 units above the spawn point.
            RewardModel.transform.position += new Vector3(0, 0.8f, 0);

            // Shadow
            RewardModel.GetComponentInChildren<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

            // Achievement for winning a shield
            SocialManager.ReportAchievement("YOUR_ACHIEVEMENT_ID", SocialManager.ProgressComplete, false);
        }
        // Avatar
        else
        {
            // Avatars.SetIdx(unlock) ran in AssignReward before this lookup of the active
            // definition's PrizeController.
            anm.runtimeAnimatorController = Util.LoadResourceRAC(ResourceNames.Get(Avatars.GetActiveDefinition().PrizeController));

            // Shadow
            RewardModel.GetComponentInChildren<SkinnedMeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }

        // Point towards camera
        RewardModel.transform.rotation = TfmSpawn.rotation;

        // Spawn animation
        RewardModel.transform.localScale = Vector3.zero;
        // The model starts at zero scale and PropScale plays it in with SpawnCurve toward
        // Vector3.one * 1.5.
        PropScale scale = RewardModel.AddComponent<PropScale>();
        scale.Set(SpawnCurve, 0.5f, false, Vector3.one * 1.5f);
        scale.Play(1);

        // Rotation in plane for photo
        PropRotate rot = RewardModel.AddComponent<PropRotate>();
        rot.Set(new Vector3(0, 45, 0));
    }

    GameObject AssignReward()
    {
        GameObject rscReward;

        // First win is second avatar
        int unlock = 0;
        // The prize cost is always deducted here, whatever the reward turns out to be.
        Coins.Subtract(WinPrize.CoinsReq);
        // Until the avatar at Avatars.OopsGirlIdx is owned, every win targets it.
        if (!Avatars.IsUnlockOwned(Avatars.OopsGirlIdx))
        {
            unlock = Avatars.OopsGirlIdx;
        }
        // Otherwise a random avatar
        else
        {
            // Any index can come up, including owned avatars, which then fall to the shield branch
            // below.
            unlock = Random.Range(0, Avatars.GetTotal());
        }

        AvatarDef avatar = Avatars.GetDefinition(unlock);

        // Award shields if owned, purchasable or a gift other than the second avatar
        if (Avatars.IsUnlockOwned(unlock) || avatar.Lock == AvatarLock.Purchase || (avatar.Lock == AvatarLock.Gift && unlock != Avatars.OopsGirlIdx))
        {
            // Random.Range(2, 5) grants 2 to 4 shields.
            EventManager.FireShieldShower(new ShieldShowerEventArgs(Random.Range(2, 5), 0, true));

            // The shield model is loaded from the shield pickup resource name plus the default
            // theme suffix.
            rscReward = Util.LoadResourceGO(ResourceNames.Get(PickupRsc.Shield) + ThemeRsc.Default);
        }
        else
        {
            // Unlocks the avatar, makes it the current selection and announces the change before
            // returning its model.
            Avatars.SetUnlocks(new int[] { unlock });
            Avatars.SetIdx(unlock);
            rscReward = Avatars.GetRscModel(unlock);

            Avatars.FireNewSelection();
            LogWrap.LogFormat(LogCat.Game, "Unlocked avatar {0} with index {1}", avatar.Name, unlock);
        }

        // Fired on both branches, named winprize to match the lower-cased type names that
        // Incentive uses.
        EventManager.FireReward(new RewardEventArgs(typeof(WinPrize).Name.ToLower()));

        return rscReward;
    }
}
