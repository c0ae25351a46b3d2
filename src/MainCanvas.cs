/*
 * Spawns the scene's UI menus from prefabs in response to EventManager events, parenting each
 * clone under this canvas without keeping its world position. Handlers are subscribed in OnEnable
 * and removed in OnDisable, so menus appear only while the canvas is enabled. Static state shared
 * with other menus includes the pause menu reference, the gameplay and action flags, the canvas
 * scaler, and a back-button stack of UnityEvents that BackMenu instances push on wake and the
 * Escape key pops. Awake must run before any push or pop, since it creates the stack and stores
 * the scaler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Inflates this Scene's UI sub-menu prefabs.
/// </summary>
public class MainCanvas : MonoBehaviour
{
    /// <summary>
    /// Paused state is derived from whether a pause menu instance exists, and InstancePauseMenu and
    /// ClosePauseMenu are the only places in this class that change that reference.
    /// </summary>
    public static bool IsPaused { get { return MnuPause != null; } }
    /// <summary>
    /// Set true when the game menu opens or a revive happens, and false when the knockout menu
    /// opens.
    /// </summary>
    public static bool IsGameplay { get; private set; }
    /// <summary>
    /// Set true by the pre-play loading text and false when the game over menu opens.
    /// </summary>
    public static bool IsAction { get; private set; }
    /// <summary>
    /// Reads the static Scaler, so it only has a value after Awake has stored the CanvasScaler.
    /// </summary>
    public static Vector2 RefRes { get { return Scaler.referenceResolution; } }

    /// <summary>
    /// Prefab references assigned in the inspector; each handler clones one and parents the clone
    /// under this canvas.
    /// </summary>
    [SerializeField] private Debug3dTouchMenu Pfb3dTouchMenu = null;
    [SerializeField] private AnteMenu PfbAnteMenu = null;
    [SerializeField] private AvatarInfoMenu PfbAvatarInfoMenu = null;
    [SerializeField] private ChallengeMenu PfbChallengeMenu = null;
    [SerializeField] private CurrencyShower PfbCoinShower = null;
    [SerializeField] private CompeteMenu PfbCompete = null;
    [SerializeField] private CreditsMenu PfbCreditsMenu = null;
    [SerializeField] private FanoutMenu PfbFanoutMenu = null;
    [SerializeField] private GameMenu PfbGameMenu = null;
    [SerializeField] private GameOverMenu PfbGameOverMenu = null;
    [SerializeField] private IntroMenu PfbIntroMenu = null;
    [SerializeField] private KnockoutMenu PfbKnockoutMenu = null;
    [SerializeField] private LanguageMenu PfbLanguageMenu = null;
    [SerializeField] private PlayLoad PfbLoading = null;
    [SerializeField] private MainMenu PfbMainMenu = null;
    [SerializeField] private MatchingMenu PfbMatchingMenu = null;
    [SerializeField] private ModalMsgMenu PfbModalMsgMenu = null;
    [SerializeField] private ModeMenu PfbModeMenu = null;
    [SerializeField] private OptionsMenu PfbOptionsMenu = null;
    [SerializeField] private PauseMenu PfbPauseMenu = null;
    [SerializeField] private PrizeMenu PfbPrizeMenu = null;
    [SerializeField] private QuestMenu PfbQuestMenu = null;
    [SerializeField] private RecordMenu PfbRecordMenu = null;
    [SerializeField] private ReviveMenu PfbReviveMenu = null;
    [SerializeField] private ShareMenu PfbShareMenu = null;
    [SerializeField] private CurrencyShower PfbShieldShower = null;
    [SerializeField] private ShopMenu PfbShopMenu = null;
    [SerializeField] private StatsMenu PfbStatsMenu = null;
    [SerializeField] private WaitMenu PfbWaitMenu = null;

    /// <summary>
    /// The open fanout menu, or null when closed, so the toggle knows whether to open or close.
    /// </summary>
    private FanoutMenu MnuFanout;
    /// <summary>
    /// Blocks a second toggle while a fanout tween is still running.
    /// </summary>
    private bool IsFanoutTweening;

    /// <summary>
    /// Static so the static IsPaused property can read it.
    /// </summary>
    private static PauseMenu MnuPause;
    /// <summary>
    /// Kept so a second enable request does not spawn a duplicate wait menu.
    /// </summary>
    private WaitMenu MnuWait;

    /// <summary>
    /// Static so RefRes can be read without an instance.
    /// </summary>
    private static CanvasScaler Scaler;

    /// <summary>
    /// Shared by every BackMenu; it only exists once this Awake has run.
    /// </summary>
    private static Stack<UnityEvent> BackStack;

    //*********************************
    // Setup and Takedown
    //*********************************

    void Awake()
    {
        if(Application.isEditor)
        {
            Settings.Init();
        }

        // The stack is recreated on every Awake, so entries left from an earlier canvas instance
        // are discarded.
        BackStack = new Stack<UnityEvent>();

        Scaler = GetComponent<CanvasScaler>();

        // Created after the stack exists, so a menu that pushes a back entry in its own Awake
        // finds the stack ready.
        InstanceMainMenu();

        // Only show the What's New? menu on the first session of a new version
        if (WhatsNewMenu.IsNew())
        {
            InstanceWhatsNewMenu();
        }
    }

    void OnEnable()
    {
        // Each subscription here has a matching removal in OnDisable; keep both lists in step so
        // handlers are neither leaked nor called twice.
        EventManager.On3dTouch              += Instance3dTouchMenu;
        EventManager.OnAnte                 += InstanceAnteMenu;
        EventManager.OnAvatarInfo           += InstanceAvatarInfoMenu;
        EventManager.OnChallenge            += InstanceChallengeMenu;
        EventManager.OnCoinShower           += InstanceCoinShower;
        EventManager.OnCompete              += InstanceCompeteMenu;
        EventManager.OnCredits              += InstanceCreditsMenu;
        EventManager.OnFanout               += ToggleFanoutMenu;
        EventManager.OnGame                 += InstanceGameMenu;
        EventManager.OnGameOver             += InstanceGameOverMenu;
        EventManager.OnIntro                += InstanceIntroMenu;
        EventManager.OnKnockout             += InstanceKnockoutMenu;
        EventManager.OnLanguage             += InstanceLanguageMenu;
        EventManager.OnMatchmake            += InstanceMatchMenu;
        EventManager.OnModalMsg             += InstanceModalMsgMenu;
        EventManager.OnModeMenu             += InstanceModeMenu;
        EventManager.OnOptions              += InstanceOptionsMenu;
        EventManager.OnPrePlay              += InstanceLoadingText;
        EventManager.OnPause                += InstancePauseMenu;
        EventManager.OnPrize                += InstancePrizeMenu;
        EventManager.OnRecord               += InstanceRecordMenu;
        // OnRestart has two handlers, invoked in subscription order: the main menu is spawned
        // first, then the quest menu if a quest is running.
        EventManager.OnRestart              += InstanceMainMenu;
        EventManager.OnRestart              += ShowQuestMenu;
        // OnRevive only raises the gameplay flag and spawns nothing; the revive offer menu comes
        // from OnReviveOffer.
        EventManager.OnRevive               += OnRevive;
        EventManager.OnReviveOffer          += InstanceReviveMenu;
        EventManager.OnShare                += InstanceShareMenu;
        EventManager.OnShieldShower         += InstanceShieldShower;
        EventManager.OnShop                 += InstanceShopMenu;
        EventManager.OnStats                += InstanceStatsMenu;
        EventManager.OnUnpause              += ClosePauseMenu;
        EventManager.OnWait                 += InstanceWaitMenu;
    }

    void OnDisable()
    {
        // Removals mirror the subscriptions in OnEnable one for one.
        EventManager.On3dTouch              -= Instance3dTouchMenu;
        EventManager.OnAnte                 -= InstanceAnteMenu;
        EventManager.OnAvatarInfo           -= InstanceAvatarInfoMenu;
        EventManager.OnChallenge            -= InstanceChallengeMenu;
        EventManager.OnCoinShower           -= InstanceCoinShower;
        EventManager.OnCompete              -= InstanceCompeteMenu;
        EventManager.OnCredits              -= InstanceCreditsMenu;
        EventManager.OnFanout               -= ToggleFanoutMenu;
        EventManager.OnGame                 -= InstanceGameMenu;
        EventManager.OnGameOver             -= InstanceGameOverMenu;
        EventManager.OnIntro                -= InstanceIntroMenu;
        EventManager.OnKnockout             -= InstanceKnockoutMenu;
        EventManager.OnLanguage             -= InstanceLanguageMenu;
        EventManager.OnMatchmake            -= InstanceMatchMenu;
        EventManager.OnModalMsg             -= InstanceModalMsgMenu;
        EventManager.OnModeMenu             -= InstanceModeMenu;
        EventManager.OnOptions              -= InstanceOptionsMenu;
        EventManager.OnPrePlay              -= InstanceLoadingText;
        EventManager.OnPause                -= InstancePauseMenu;
        EventManager.OnPrize                -= InstancePrizeMenu;
        EventManager.OnRecord               -= InstanceRecordMenu;
        EventManager.OnRestart              -= InstanceMainMenu;
        EventManager.OnRestart              -= ShowQuestMenu;
        EventManager.OnRevive               -= OnRevive;
        EventManager.OnReviveOffer          -= InstanceReviveMenu;
        EventManager.OnShare                -= InstanceShareMenu;
        EventManager.OnShieldShower         -= InstanceShieldShower;
        EventManager.OnShop                 -= InstanceShopMenu;
        EventManager.OnStats                -= InstanceStatsMenu;
        EventManager.OnUnpause              -= ClosePauseMenu;
        EventManager.OnWait                 -= InstanceWaitMenu;
    }

    void Update()
    {
        // Unity reports the Android back key as Escape; presses are ignored while an ad video is
        // showing so they cannot pop a menu behind the video.
        if (Input.GetKeyDown(KeyCode.Escape) && !AdManager.IsVideoShowing())
        {
            PopBackMenu();
        }
    }

    void OnApplicationQuit()
    {
        EventManager.FireQuit();
    }

    //*********************************
    // Special Inflation
    //*********************************

    private void ShowQuestMenu()
    {
        // The quest menu needs all three: server time confirmed, an active quest, and that quest
        // not yet complete.
        if(Settings.IsServerTime() && QuestTracker.IsActive() && !QuestTracker.IsComplete())
        {
            InstanceQuestMenu();
        }
    }

    private void ToggleFanoutMenu()
    {
        // Each toggle starts a coroutine; one that arrives while a tween is running returns at
        // once and is dropped.
        StartCoroutine(TweenFanoutMenu());
    }

    private IEnumerator TweenFanoutMenu()
    {
        if (!IsFanoutTweening)
        {
            // Set before the first yield, so a second coroutine started in the same frame sees it
            // and does nothing.
            IsFanoutTweening = true;

            if (MnuFanout == null)
            {
                MnuFanout = Instantiate(PfbFanoutMenu.gameObject).GetComponent<FanoutMenu>();
                MnuFanout.transform.SetParent(transform, false);
                MnuFanout.TweenIn();

                // Waits for the longest tween-in so the flag stays set until the menu is fully
                // open.
                yield return new WaitForSeconds(MnuFanout.TwnFanout.GetMaxInTime());
            }
            else
            {
                // The reference is cleared only after the longest tween-out has elapsed, so the
                // next toggle after that opens a fresh instance.
                MnuFanout.TweenOut();

                yield return new WaitForSeconds(MnuFanout.TwnFanout.GetMaxOutTime());
                MnuFanout = null;
            }

            IsFanoutTweening = false;
        }
    }


    //*********************************
    // The Rest of Inflation
    //*********************************

    private void Instance3dTouchMenu()
    {
        Instantiate(Pfb3dTouchMenu.gameObject).transform.SetParent(transform, false);
    }

    private void InstanceAnteMenu()
    {
        Instantiate(PfbAnteMenu.gameObject).transform.SetParent(transform, false);
    }

    private void InstanceAvatarInfoMenu()
    {
        Instantiate(PfbAvatarInfoMenu.gameObject).transform.SetParent(transform, false);
    }

    private void InstanceChallengeMenu(ChallengeEventArgs e)
    {
        // End does not use the challenge menu; it fires a modal message built from the keys ChWin
        // and ChEnd, while other types go to the challenge menu.
        if(e.Type == Chal.End)
        {
            EventManager.FireModalMsg(new ModalMsgEventArgs(true, "ChWin", "ChEnd"));
        }
        else
        {
            ChallengeMenu mnu = Instantiate(PfbChallengeMenu.gameObject).GetComponent<ChallengeMenu>();
            mnu.transform.SetParent(transform, false);
            // Set receives the challenge type and level so the menu picks its status text and
            // whether to show the hard badge.
            mnu.Set(e.Type, e.LogicalLevelId);
        }
    }

    private void InstanceCoinShower(CoinShowerEventArgs e)
    {
        CurrencyShower shwr = Instantiate(PfbCoinShower.gameObject).GetComponent<CurrencyShower>();
        shwr.transform.SetParent(transform, false);
        // Play is given Amount, IconRep and UseMult unchanged from the event.
        shwr.Play(e.Amount, e.IconRep, e.UseMult);
    }

    private void InstanceCompeteMenu()
    {
        Instantiate(PfbCompete.gameObject).transform.SetParent(transform, false);
    }

    private void InstanceCreditsMenu()
    {
        Instantiate(PfbCreditsMenu.gameObject).transform.SetParent(transform, false);
    }

    private void InstanceGameMenu()
    {
        // The flag is raised before the clone, so the game menu's Awake already sees IsGameplay
        // true.
        IsGameplay = true;
        Instantiate(PfbGameMenu.gameObject).transform.SetParent(transform, false);
    }

    private void InstanceGameOverMenu()
    {
        // Cleared before the clone, so the game over menu's Awake already sees IsAction false.
        IsAction = false;

        Instantiate(PfbGameOverMenu.gameObject).transform.SetParent(transform, false);
    }

    private void InstanceIntroMenu()
    {
        Instantiate(PfbIntroMenu.gameObject).transform.SetParent(transform, false);
    }

    private void InstanceKnockoutMenu()
    {
        // Cleared before the clone, so the knockout menu's Awake already sees IsGameplay false.
        IsGameplay = false;
        Instantiate(PfbKnockoutMenu.gameObject).transform.SetParent(transform, false);
    }

    private void InstanceLanguageMenu()
    {
        Instantiate(PfbLanguageMenu.gameObject).transform.SetParent(transform, false);
    }

    private void InstanceLoadingText()
    {
        // Raised before the clone, so the loading object's Awake already sees IsAction true.
        IsAction = true;

        Instantiate(PfbLoading.gameObject).transform.SetParent(transform, false);
    }

    private void InstanceMainMenu()
    {
        Instantiate(PfbMainMenu.gameObject).transform.SetParent(transform, false);
    }

    private void InstanceMatchMenu(MatchmakeEventArgs e)
    {
        MatchingMenu mnu = Instantiate(PfbMatchingMenu.gameObject).GetComponent<MatchingMenu>();
        mnu.transform.SetParent(transform, false);
        // Matchmaking starts right after parenting, using the ante index that AnteMenu put in the
        // event.
        mnu.StartMatchmaking(e.AnteId);
    }

    private void InstanceModalMsgMenu(ModalMsgEventArgs e)
    {
        ModalMsgMenu mnu = Instantiate(PfbModalMsgMenu.gameObject).GetComponent<ModalMsgMenu>();
        mnu.transform.SetParent(transform, false);

        // The id is set first so it is assigned in both branches below.
        mnu.SetId(e.Id);

        // Localised chooses between treating Title and Body as localization keys or as literal
        // text.
        if (e.Localised)
        {
            mnu.SetKeys(e.Title, e.Body);
        }
        else
        {
            mnu.SetText(e.Title, e.Body);
        }
    }

    private void InstanceModeMenu()
    {
        Instantiate(PfbModeMenu.gameObject).transform.SetParent(transform, false);
    }

    private void InstanceOptionsMenu()
    {
        Instantiate(PfbOptionsMenu.gameObject).transform.SetParent(transform, false);
    }

    private void InstancePauseMenu()
    {
        // A second pause request while paused is ignored, so only one pause menu exists and time
        // is frozen once.
        if (!IsPaused)
        {
            MnuPause = Instantiate(PfbPauseMenu.gameObject).GetComponent<PauseMenu>();
            MnuPause.transform.SetParent(transform, false);

            // Time scale 0 freezes scaled time; ClosePauseMenu sets it back to 1.
            Crystal.TimeScale.Set(0);
        }
    }

    private void ClosePauseMenu(UnpauseEventArgs e)
    {
        // An unpause with no open pause menu does nothing and leaves the time scale alone.
        if (IsPaused)
        {
            Destroy(MnuPause.gameObject);
            MnuPause = null;

            Crystal.TimeScale.Set(1);
        }
    }

    private void InstancePrizeMenu(PrizeEventArgs e)
    {
        // Only events with Open set spawn a prize menu; the rest are ignored here.
        if(e.Open)
        {
            Instantiate(PfbPrizeMenu.gameObject).transform.SetParent(transform, false);
        }
    }

    private void InstanceQuestMenu()
    {
        Instantiate(PfbQuestMenu.gameObject).transform.SetParent(transform, false);
    }

    private void InstanceRecordMenu()
    {
        Instantiate(PfbRecordMenu.gameObject).transform.SetParent(transform, false);
    }

    private void InstanceReviveMenu()
    {
        Instantiate(PfbReviveMenu.gameObject).transform.SetParent(transform, false);
    }

    private void OnRevive()
    {
        IsGameplay = true;
    }

    private void InstanceShareMenu()
    {
        // While recording is on, sharing goes to EveryplayManager's modal instead of the in-game
        // share menu.
        if (EveryplayManager.Record)
        {
            EveryplayManager.ShowSharingModal();
        }
        else
        {
            Instantiate(PfbShareMenu.gameObject).transform.SetParent(transform, false);
        }
    }

    private void InstanceShieldShower(ShieldShowerEventArgs e)
    {
        CurrencyShower shwr = Instantiate(PfbShieldShower.gameObject).GetComponent<CurrencyShower>();
        shwr.transform.SetParent(transform, false);
        shwr.Play(e.Amount, e.IconRep, e.UseMult);
    }

    private void InstanceShopMenu(ShopEventArgs e)
    {
        GameObject go = Instantiate(PfbShopMenu.gameObject);
        go.transform.SetParent(transform, false);

        ShopMenu mnu = go.GetComponent<ShopMenu>();
        // Populated after parenting with the event's items and OfferwallPid.
        mnu.Populate(e.Items, e.OfferwallPid);
    }

    private void InstanceStatsMenu()
    {
        Instantiate(PfbStatsMenu.gameObject).transform.SetParent(transform, false);
    }

    private void InstanceWaitMenu(WaitEventArgs e)
    {
        // Requests with Enable false do nothing here, and an existing wait menu blocks a new one,
        // so its Id comes from the request that created it.
        if (e.Enable && MnuWait == null)
        {
            MnuWait = Instantiate(PfbWaitMenu.gameObject).GetComponent<WaitMenu>();
            MnuWait.transform.SetParent(transform, false);
            MnuWait.Id = e.Id;
        }
    }

    private void InstanceWhatsNewMenu()
    {
        // Reuses the modal message prefab and attaches WhatsNewMenu to the clone instead of using
        // a dedicated prefab.
        GameObject go = Instantiate(PfbModalMsgMenu.gameObject);
        go.transform.SetParent(transform, false);
        go.AddComponent<WhatsNewMenu>();
    }

    /// <summary>
    /// Pushes an anonymous Unity event onto the back button stack.
    /// The event is expected to close an active menu.
    /// To avoid the event from being fired after its associated menu has been overridden, e.g. when the player dies,
    /// call ClearBackMenu.
    /// </summary>
    public static void PushBackMenu(UnityEvent evt)
    {
        // On platforms without a back button nothing is pushed, so the stack stays empty there.
        if(IsBackPlatform())
        {
            BackStack.Push(evt);
        }
    }

    /// <summary>
    /// Pops a Unity event from the back button stack.
    /// The event should close an active menu.
    /// </summary>
    public static void PopBackMenu()
    {
        if(IsBackPlatform())
        {
            // Looked up by tag on each press; any object tagged WaitMenu blocks back handling
            // entirely.
            GameObject wait = GameObject.FindWithTag("WaitMenu");

            // Only pop the back stack if there is no current wait menu.
            if (wait == null)
            {
                bool fired = false;

                // Entries are popped until one with a live target fires, and dead entries are
                // dropped along the way. Example: with stack [A, B] where B's only target was
                // destroyed, B is popped and silenced, then A is popped and invoked.
                while (!fired && BackStack.Count > 0)
                {
                    UnityEvent evt = BackStack.Pop();

                    int numPersistentEvents = evt.GetPersistentEventCount();
                    int numDeadPersistentEvents = 0;

                    // The developer must not set a persistent listener to null when adding to the back stack.
                    // If a menu is already displayed the OnClick callback will have been released.
                    for (int i = 0; i < numPersistentEvents; ++i)
                    {
                        // A destroyed UnityEngine.Object compares equal to null, so listeners
                        // whose target menu was destroyed are caught here.
                        if (evt.GetPersistentTarget(i) == null)
                        {
                            // Turning the listener off makes Invoke skip the destroyed target
                            // while still calling any live ones on the same event.
                            evt.SetPersistentListenerState(i, UnityEventCallState.Off);
                            ++numDeadPersistentEvents;
                        }
                    }

                    // Fire the event, a new live persistent event was found.
                    if (numPersistentEvents != numDeadPersistentEvents)
                    {
                        // The entry was already popped, so after it fires it is gone from the
                        // stack.
                        evt.Invoke();
                        fired = true;
                    }
                }

                // The back stack is now empty and the main menu is showing.
                // Close the game.
                if(!fired && GameObject.FindWithTag("MainMenu") != null)
                {
                    // Quits only when nothing fired and the main menu is on screen; anywhere else
                    // an empty stack makes Escape do nothing.
                    Crystal.Util.Quit();
                }
            }
        }
    }

    /// <summary>
    /// Clears all load events from the back button stack.
    /// Use this to prevent unwanted stack pushes.
    /// </summary>
    public static void ClearBackMenu()
    {
        // Drops every entry whether or not its targets are still live.
        BackStack.Clear();
    }

    public static int GetBackCount()
    {
        // The count includes entries whose targets are destroyed, since those are only pruned
        // inside PopBackMenu.
        return BackStack.Count;
    }

    /// <summary>
    /// Determines whether the current platform uses a back button.
    /// </summary>
    private static bool IsBackPlatform()
    {
        // Android, the standalone editor check and debug automation use the back stack; on any
        // other platform push and pop do nothing.
        return Application.platform == RuntimePlatform.Android ||
               Crystal.Util.IsStandaloneEditor() ||
               DebugAutomation.IsEnabled;
    }
}
