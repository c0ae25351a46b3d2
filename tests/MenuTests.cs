/*
 * Drives the game's menus, tweens, audio, input and time scaling through a scripted engine host,
 * and checks what each one shows, plays or stores, frame by frame. Each test starts from
 * Host.Fresh in the constructor. It builds prefabs with Menu and Child, fills their private fields
 * by name through Host.Set, and turns prefabs into scene objects either with Live or by handing
 * them to Canvas, which wires them into a new MainCanvas. Time moves only through EngineHost.Frame
 * and Frames at the fixed step Dt, and input comes only from Input.SetKey, SetMouseButton and
 * SetTouches, so every expected value follows from counted frames. Gameplay events are raised
 * directly through EventManager.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Crystal;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Sixteen frames make one second, so a 0.5 s tween takes 8 frames and a 0.25 s tween takes 4.
	/// The frame counts in the tests below are chosen from this.
	/// </summary>
	private const float Dt = 1f / 16f;

	/// <summary>
	/// xUnit builds a new instance for every test, so this reset runs before each one.
	/// </summary>
	public MenuTests()
	{
		Host.Fresh();
		// Host.Fresh leaves these two engine records as an earlier test left them.
		typeof(Application).GetProperty("QuitRequested").SetValue(null, false);
		typeof(SceneManager).GetProperty("LastLoaded").SetValue(null, null);
	}

	//---------------------------------------------------------------------------------------------------------
	// The canvas and its menu prefabs, as the editor holds them

	private static T Menu<T>(string tag = null, params System.Type[] more) where T : Component
	{
		// The object is named after the type and carries a RectTransform. The extra components are
		// added before T, so they are already on the object when T is attached. The result is the
		// prefab itself; Live makes a scene copy.
		GameObject go = EngineHost.Prefab(typeof(T).Name, null, typeof(RectTransform));
		if (tag != null) { go.tag = tag; }
		foreach (System.Type t in more) { go.AddComponent(t); }
		return go.AddComponent<T>();
	}

	private static T Child<T>(Component parent) where T : Component
	{
		// Parenting under the given menu lets GetComponentInChildren and the text helpers find the
		// child through the menu.
		GameObject go = EngineHost.Prefab(typeof(T).Name, null, typeof(RectTransform));
		go.transform.SetParent(parent.transform);
		return go.AddComponent<T>();
	}

	private static T Live<T>(T prefab) where T : Component
	{
		// Clones the prefab's whole GameObject and returns the matching component on the clone,
		// leaving the prefab untouched for reuse.
		return UnityEngine.Object.Instantiate(prefab.gameObject).GetComponent<T>();
	}

	// The back button's persistent listener, as set in the inspector.
	private static void OnBack(BackMenu menu, UnityAction call)
	{
		// A persistent listener is stored in the serialized event, like one set in the inspector,
		// rather than added at run time with AddListener.
		UnityEventTools.AddPersistentListener((UnityEvent)Host.Get(menu, "EvtBack"), call);
	}

	// Enables one of a TweenCollection's tweens with its length and named fields.
	private static void Twn(TweenCollection col, string tween, float length, params object[] fields)
	{
		object twn = Host.Get(col, tween);
		Host.Set(twn, "Enabled", true);
		Host.Set(twn, "Length", length);
		// Fields come in name and value pairs; for example "FromAlpha", 1f, "ToAlpha", 0f sets two
		// fields. An odd count runs past the end on its last name.
		for (int i = 0; i < fields.Length; i += 2) { Host.Set(twn, (string)fields[i], fields[i + 1]); }
	}

	private static TweenCurve Curve(float half)
	{
		TweenCurve curve = ScriptableObject.CreateInstance<TweenCurve>();
		// The curve passes through 0 at the start, through half at the midpoint and through 1 at
		// the end. Curve(0.8f) therefore gives 0.8 at half time, which is where the 0.2 alpha and
		// 1.2 scale checks below come from.
		curve.Curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, half), new Keyframe(1f, 1f));
		return curve;
	}

	private static MainMenu MainMenuPfb()
	{
		// The MainMenu tag is set because the menu is looked up as the canvas's main menu. Its
		// title transform is the menu itself, and its mode label is a LocText on a child Text.
		MainMenu menu = Menu<MainMenu>("MainMenu", typeof(Image));
		Host.Set(menu, "TfmTitle", menu.transform);
		Host.Set(menu, "ImgMode", menu.GetComponent<Image>());
		Host.Set(menu, "LocMode", Child<Text>(menu).gameObject.AddComponent<LocText>());
		return menu;
	}

	private static ModalMsgMenu ModalPfb()
	{
		ModalMsgMenu modal = Menu<ModalMsgMenu>();
		Host.Set(modal, "ScbBody", Child<Scrollbar>(modal));
		Host.Set(modal, "TxtTitle", Child<Text>(modal));
		Host.Set(modal, "TxtBody", Child<Text>(modal));
		// Back on the modal closes it directly, with no tween.
		OnBack(modal, modal.Deactivate);
		return modal;
	}

	private static ModeMenu ModePfb()
	{
		ModeMenu mode = Menu<ModeMenu>(null, typeof(TweenCollection));
		TweenCollection col = mode.GetComponent<TweenCollection>();
		// The 0.25 s fade-out takes 4 frames; its OutEvent then deactivates the collection, which
		// is why the flow test waits 4 frames after Escape.
		Twn(col, "OutAlpha", 0.25f, "FromAlpha", 1f, "ToAlpha", 0f);
		UnityEventTools.AddPersistentListener(col.OutEvent, col.Deactivate);
		OnBack(mode, col.RunTweenOuts);
		return mode;
	}

	private static GameMenu GamePfb()
	{
		// The AudioSource and Slider are added before GameMenu, so the fields set below can point
		// at components that already exist.
		GameMenu game = Menu<GameMenu>(null, typeof(AudioSource), typeof(Slider));
		game.GetComponent<AudioSource>().clip = new AudioClip();
		Host.Set(game, "AudPause", game.GetComponent<AudioSource>());
		Host.Set(game, "SldScream", game.GetComponent<Slider>());
		Host.Set(game, "PnlPause", Child<Image>(game).gameObject);
		Host.Set(game, "PnlScream", Child<Image>(game).gameObject);
		OnBack(game, game.ClkPause);
		return game;
	}

	private static PauseMenu PausePfb()
	{
		PauseMenu pause = Menu<PauseMenu>();
		OnBack(pause, pause.ClkUnpause);
		return pause;
	}

	private static FanoutMenu FanoutPfb()
	{
		FanoutMenu fan = Menu<FanoutMenu>(null, typeof(TweenCollection));
		TweenCollection col = fan.GetComponent<TweenCollection>();
		// With a Scripted in-start the side menu rests at its from-position, 200 px left, until
		// something starts the tween; the fanout test reads -200 right after opening.
		Host.Set(col, "InInit", TweenInit.Scripted);
		Twn(col, "InPos", 0.5f, "FromRelPos", new Vector3(-200f, 0f, 0f));
		Twn(col, "OutPos", 0.5f, "ToRelPos", new Vector3(-200f, 0f, 0f));
		// After the 0.5 s slide back out, OutEvent deactivates the fanout, and the test then finds
		// it gone.
		UnityEventTools.AddPersistentListener(col.OutEvent, fan.Deactivate);
		fan.TwnFanout = col;
		Host.Set(fan, "BtnRecord", Child<Button>(fan));
		Host.Set(fan, "TglShield", Child<Toggle>(fan));
		return fan;
	}

	// The Main scene's camera and canvas, with the main menu prefab and the given ones in their fields.
	private static MainCanvas Canvas(bool whatsNew, params Component[] prefabs)
	{
		// Storing the current version, encrypted, under the key that the what's-new check writes
		// marks the release as already seen, so no what's-new modal opens. Passing true leaves the
		// key unset.
		if (!whatsNew) { PlayerPrefs.SetString("ffc90000", Crypto.EncryptInt32(Settings.Version)); }
		// The tag lets the camera be found by its tag.
		new GameObject("MainCamera", typeof(Camera)).tag = "MainCamera";
		GameObject go = new GameObject("MainCanvas", typeof(RectTransform));
		// Because the object stays inactive while its fields are filled, whatever MainCanvas does
		// on activation already sees every prefab.
		go.SetActive(false);
		go.tag = "MainCanvas";
		go.AddComponent<CanvasScaler>();
		MainCanvas canvas = go.AddComponent<MainCanvas>();
		// The main menu prefab is always appended last, so every canvas has one.
		foreach (Component pfb in prefabs.Append(MainMenuPfb()))
		{
			// Each prefab goes into the first non-public instance field whose type equals its
			// exact runtime type. A prefab with no such field makes First throw, and a second
			// field of the same type is never filled.
			typeof(MainCanvas).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).First(f => f.FieldType == pfb.GetType()).SetValue(canvas, pfb);
		}
		go.SetActive(true);
		return canvas;
	}

	/// <summary>
	/// Returns the first active T under the canvas. Closed menus, whether deactivated or destroyed,
	/// read as null.
	/// </summary>
	private static T Shown<T>(MainCanvas canvas) where T : Component { return canvas.GetComponentInChildren<T>(); }

	private static string Txt(Component menu, string field) { return ((Text)Host.Get(menu, field)).text; }

	private static void Escape()
	{
		// The key is held for exactly one frame, so back fires once per call.
		Input.SetKey(KeyCode.Escape, true);
		EngineHost.Frame(Dt);
		Input.SetKey(KeyCode.Escape, false);
	}

	//---------------------------------------------------------------------------------------------------------
	// Menu flow

	[Fact]
	public void TheModeButtonOpensTheModeMenuAndBackReturnsToTheMainMenu()
	{
		MainCanvas canvas = Canvas(false, ModePfb());
		EngineHost.Frame(Dt);
		// Opening the mode menu pushes one back entry.
		Shown<MainMenu>(canvas).ClkMode();
		Assert.NotNull(Shown<ModeMenu>(canvas));
		Assert.Equal(1, MainCanvas.GetBackCount());
		Escape();
		// Four frames cover the 0.25 s fade started by back. The entry is popped and no quit is
		// requested, because back had a menu to close.
		EngineHost.Frames(4, Dt);
		Assert.Null(Shown<ModeMenu>(canvas));
		Assert.NotNull(Shown<MainMenu>(canvas));
		Assert.Equal(0, MainCanvas.GetBackCount());
		Assert.False(Application.QuitRequested);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void BackSkipsMenusAlreadyClosedClosesTheNewestOpenOneAndQuitsAtTheMainMenu()
	{
		// Passing true lets the what's-new modal open under the main menu.
		MainCanvas canvas = Canvas(true, ModePfb(), ModalPfb());
		EngineHost.Frame(Dt);
		Shown<MainMenu>(canvas).ClkMode();
		Shown<ModeMenu>(canvas).ClkChallenge();
		// Choosing a mode closes the mode menu by tween, but its back entry is still counted along
		// with the modal's, giving 2.
		EngineHost.Frames(5, Dt);
		Assert.Null(Shown<ModeMenu>(canvas));
		Assert.Equal(GameMode.Challenge, Settings.Mode);
		Assert.Equal(2, MainCanvas.GetBackCount());
		// One press passes over the mode menu's stale entry, closes the modal and empties the
		// count; the next press at the bare main menu requests quit.
		Escape();
		Assert.Null(Shown<ModalMsgMenu>(canvas));
		Assert.Equal(0, MainCanvas.GetBackCount());
		Assert.False(Application.QuitRequested);
		Escape();
		Assert.True(Application.QuitRequested);
	}

	[Fact]
	public void WhatsNewShowsOnTheFirstSessionOfThisVersionOnly()
	{
		MainCanvas canvas = Canvas(true, ModalPfb());
		EngineHost.Frame(Dt);
		ModalMsgMenu modal = Shown<ModalMsgMenu>(canvas);
		Assert.NotNull(modal.GetComponent<WhatsNewMenu>());
		Assert.Equal("What's new", Txt(modal, "TxtTitle"));
		Assert.Equal(Loc.Get("WhatsNewInfo"), Txt(modal, "TxtBody"));
		// Showing the modal records the current version, which is the same value Canvas(false)
		// writes.
		Assert.Equal(Settings.Version, Crypto.DecryptInt32(PlayerPrefs.GetString("ffc90000")));
		// The stored version outlasts Host.Relaunch, so the second canvas opens no modal.
		Host.Relaunch();
		canvas = Canvas(true, ModalPfb());
		EngineHost.Frame(Dt);
		Assert.Null(Shown<ModalMsgMenu>(canvas));
	}

	[Theory]
	[InlineData(ModalMsgId.None, 0)]
	[InlineData(ModalMsgId.TuteMove, 1)]
	public void AModalShowsItsTextAndReportsItsCloseOnlyWhenItHasAnId(ModalMsgId id, int reports)
	{
		MainCanvas canvas = Canvas(false, ModalPfb());
		List<ModalMsgId> closed = new List<ModalMsgId>();
		EventManager.OnModalMsgClosed += e => closed.Add(e.Id);
		// Reports come only through OnModalMsgClosed. With None the closed list stays empty; with
		// TuteMove it holds one TuteMove, matching Enumerable.Repeat(id, reports).
		EventManager.FireModalMsg(new ModalMsgEventArgs(false, "Title", "Body", id));
		EngineHost.Frames(2, Dt);
		ModalMsgMenu modal = Shown<ModalMsgMenu>(canvas);
		Assert.Equal(("Title", "Body"), (Txt(modal, "TxtTitle"), Txt(modal, "TxtBody")));
		Escape();
		Assert.Null(Shown<ModalMsgMenu>(canvas));
		Assert.Equal(Enumerable.Repeat(id, reports), closed);
	}

	[Fact]
	public void AWaitMenuHoldsBackUntilItsOwnWaitEnds()
	{
		MainCanvas canvas = Canvas(false, ModalPfb(), Menu<WaitMenu>("WaitMenu"));
		EventManager.FireModalMsg(new ModalMsgEventArgs(false, "T", "B"));
		EventManager.FireWait(new WaitEventArgs(true, "Buy"));
		// A second wait with the same key still leaves a single WaitMenu.
		EventManager.FireWait(new WaitEventArgs(true, "Buy"));
		Assert.Single(canvas.GetComponentsInChildren<WaitMenu>());
		// While the wait is open, back does not reach the modal beneath it.
		Escape();
		// Ending a wait under a different key leaves both menus up; only ending "Buy" removes the
		// WaitMenu, after which back closes the modal.
		EventManager.FireWait(new WaitEventArgs(false, "Other"));
		EngineHost.Frame(Dt);
		Assert.NotNull(Shown<ModalMsgMenu>(canvas));
		Assert.NotNull(Shown<WaitMenu>(canvas));
		EventManager.FireWait(new WaitEventArgs(false, "Buy"));
		EngineHost.Frame(Dt);
		Assert.Null(Shown<WaitMenu>(canvas));
		Escape();
		Assert.Null(Shown<ModalMsgMenu>(canvas));
	}

	[Fact]
	public void BackInPlayPausesTheGameAndBackAgainUnpausesIt()
	{
		MainCanvas canvas = Canvas(false, GamePfb(), PausePfb());
		EventManager.FireGame();
		EngineHost.Frame(Dt);
		GameMenu game = Shown<GameMenu>(canvas);
		// In play, back pauses the game. Time scale drops to 0 while the physics step stays at its
		// base 0.02, and the pause sound starts.
		Escape();
		Assert.True(MainCanvas.IsPaused);
		Assert.Equal((0f, 0.02f), (Time.timeScale, Time.fixedDeltaTime));
		Assert.True(game.GetComponent<AudioSource>().isPlaying);
		EventManager.FirePause();
		// Firing pause while already paused does not stack a second PauseMenu.
		Assert.Single(canvas.GetComponentsInChildren<PauseMenu>());
		Escape();
		Assert.False(MainCanvas.IsPaused);
		Assert.Null(Shown<PauseMenu>(canvas));
		Assert.Equal(1f, Time.timeScale);
		// The count left after unpausing is the game menu's own entry.
		Assert.Equal(1, MainCanvas.GetBackCount());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TheFanoutButtonTweensTheSideMenuInAndOutIgnoringPressesMidTween()
	{
		MainCanvas canvas = Canvas(false, FanoutPfb());
		EngineHost.Frame(Dt);
		MainMenu main = Shown<MainMenu>(canvas);
		// The first press opens the fanout at -200 with its record button not yet interactable;
		// the immediate second press lands mid-tween and is ignored.
		main.ClkFanout();
		FanoutMenu fan = Shown<FanoutMenu>(canvas);
		Assert.Equal(-200f, ((RectTransform)fan.transform).anchoredPosition.x);
		Assert.False(((Button)Host.Get(fan, "BtnRecord")).interactable);
		main.ClkFanout();
		// Nine frames cover the 8-frame slide in with one to spare. The next press slides it out,
		// and after another 9 frames the destroyed component compares equal to null.
		EngineHost.Frames(9, Dt);
		Assert.Equal(0f, ((RectTransform)fan.transform).anchoredPosition.x);
		main.ClkFanout();
		EngineHost.Frames(9, Dt);
		Assert.True(fan == null);
		// Once the old one is gone, a press opens a new fanout.
		main.ClkFanout();
		Assert.NotNull(Shown<FanoutMenu>(canvas));
	}

	private static Animation IntroStage()
	{
		GameObject spawn = new GameObject("PlayerSpawn");
		spawn.tag = "PlayerSpawn";
		// The player is expected to start the intro at this spawn point.
		spawn.transform.position = new Vector3(2f, 1f, 5f);
		return Host.Add<Animation>("IntroTrack");
	}

	[Fact]
	public void ThePlayerIntroWrigglesRunsInAndStartsTheGame()
	{
		MainCanvas canvas = Canvas(false, Menu<IntroMenu>(), GamePfb());
		Animation track = IntroStage();
		EventManager.FireIntro();
		Animator anim = new GameObject("Player", typeof(Animator)).GetComponent<Animator>();
		anim.Play(Animator.StringToHash("Intro"));
		anim.gameObject.AddComponent<PlayerIntro>();
		// Thirty-two frames, two seconds, in the Intro state: the track plays, the player stays at
		// the spawn and the intro menu stays up.
		EngineHost.Frames(32, Dt);
		Assert.True(track.isPlaying);
		Assert.Equal(new Vector3(2f, 1f, 5f), anim.transform.position);
		Assert.NotNull(Shown<IntroMenu>(canvas));
		// After the Animator moves to Idle, the next two seconds end with the player at x 6.5 and
		// y 0. By then PlayerIntro has removed itself, the intro menu is gone, the game menu is up
		// and the canvas is in gameplay.
		anim.Play(Animator.StringToHash("Idle"));
		EngineHost.Frames(32, Dt);
		Assert.Equal(new Vector3(6.5f, 0f, 5f), anim.transform.position);
		Assert.Null(anim.GetComponent<PlayerIntro>());
		Assert.Null(Shown<IntroMenu>(canvas));
		Assert.NotNull(Shown<GameMenu>(canvas));
		Assert.True(MainCanvas.IsGameplay);
	}

	[Fact]
	public void SkippingTheIntroStartsTheGameOnceAndStopsThePlayerIntro()
	{
		MainCanvas canvas = Canvas(false, Menu<IntroMenu>(), GamePfb());
		IntroStage();
		int games = 0;
		EventManager.OnGame += () => games++;
		EventManager.FireIntro();
		GameObject player = new GameObject("Player", typeof(Animator));
		player.AddComponent<PlayerIntro>();
		EngineHost.Frames(4, Dt);
		// Skipping four frames in must start the game once: the counter stays 1 over the next 64
		// frames. It leaves one GameMenu, and the player stays at the spawn's x of 2.
		Shown<IntroMenu>(canvas).ClkSkip();
		EngineHost.Frames(64, Dt);
		Assert.Equal(1, games);
		Assert.Null(player.GetComponent<PlayerIntro>());
		Assert.Equal(2f, player.transform.position.x);
		Assert.Single(canvas.GetComponentsInChildren<GameMenu>());
	}

	private static TutorialMove Tute(Sprite tap = null)
	{
		TutorialMove tute = Menu<TutorialMove>(null, typeof(Image), typeof(AudioSource));
		Host.Set(tute, "SprFinger", new Sprite());
		// Without a given tap sprite a blank one is used; the EventSystem is added alongside the
		// tutorial.
		Host.Set(tute, "SprFingerTap", tap ?? new Sprite());
		Host.Add<EventSystem>();
		return Live(tute);
	}

	[Fact]
	public void TheMoveTutorialAsksFirstThenAnimatesItsHintUntilTheFirstHold()
	{
		MainCanvas canvas = Canvas(false, ModalPfb());
		Sprite tap = new Sprite();
		TutorialMove tute = Tute(tap);
		EngineHost.Frame(Dt);
		Assert.Equal(Loc.Get(TutorialMove.TuteMoveTitle), Txt(Shown<ModalMsgMenu>(canvas), "TxtTitle"));
		Assert.Equal(Loc.Get("TuteMove"), Txt(Shown<ModalMsgMenu>(canvas), "TxtBody"));
		// The tutorial first opens its modal, and autorun is on. After 24 frames, 1.5 s, autorun
		// has turned off.
		Assert.True(TutorialMove.Autorun);
		EngineHost.Frames(24, Dt);
		Assert.False(TutorialMove.Autorun);
		// Closing the modal stores the TuteMove flag as 1. Eight frames later the hint shows the
		// tap sprite, and one frame of a held mouse button destroys the tutorial.
		Escape();
		Assert.Equal(1, PlayerPrefs.GetInt(KeyGame.TuteMove));
		EngineHost.Frames(8, Dt);
		Assert.Same(tap, tute.GetComponent<Image>().sprite);
		Input.SetMouseButton(0, true);
		EngineHost.Frame(Dt);
		Assert.True(tute == null);
	}

	[Theory]
	[InlineData(0, 0, true)]
	[InlineData(1, 1, true)]
	[InlineData(2, 1, false)]
	public void TheMoveMessageShowsUntilDoneAndOnceMoreOnTheSecondLaunch(int launches, int done, bool shows)
	{
		// The launch count is stored encrypted and the done flag plainly. Zero launches with
		// nothing done shows the message, one launch shows it once more even when done, and two
		// launches with it done shows nothing.
		PlayerPrefs.SetString(KeyGame.StatLaunch, Crypto.EncryptInt32(launches));
		PlayerPrefs.SetInt(KeyGame.TuteMove, done);
		MainCanvas canvas = Canvas(false, ModalPfb());
		Tute();
		EngineHost.Frame(Dt);
		Assert.Equal(shows, Shown<ModalMsgMenu>(canvas) != null);
	}

	[Fact]
	public void LogosStepOnATapAndOnTheirTweenOutThenTheGameLoads()
	{
		Sprite[] sprites = { new Sprite(), new Sprite() };
		Button logo = Menu<Button>();
		Child<Image>(logo);
		TweenCollection col = logo.gameObject.AddComponent<TweenCollection>();
		Host.Set(col, "OutInit", TweenInit.Automatic);
		// Each logo fades out on its own over 1 s, 16 frames, once started automatically.
		Twn(col, "OutAlpha", 1f, "FromAlpha", 1f, "ToAlpha", 0f);
		LogosMenu logos = Menu<LogosMenu>();
		Host.Set(logos, "MnuLoading", new GameObject("LoadingMenu").AddComponent<LoadingMenu>());
		Host.Set(logos, "PfbLogo", logo.gameObject);
		Host.Set(logos, "SprLogos", sprites);
		logos = Live(logos);
		EngineHost.Frame(Dt);
		Assert.Same(sprites[0], logos.GetComponentInChildren<Image>().sprite);
		// The tap on the first logo brings up the second sprite within 8 frames. No scene has
		// loaded at that point.
		logos.GetComponentInChildren<Button>().onClick.Invoke();
		EngineHost.Frames(8, Dt);
		Assert.Same(sprites[1], logos.GetComponentInChildren<Image>().sprite);
		Assert.Null(SceneManager.LastLoaded);
		// The second logo's 16-frame fade-out ends, after which the Main scene is loaded and no
		// logo buttons remain.
		EngineHost.Frames(16, Dt);
		Assert.Equal("Main", SceneManager.LastLoaded);
		Assert.Null(logos.GetComponentInChildren<Button>());
		Assert.Empty(EngineHost.Exceptions);
	}

	//---------------------------------------------------------------------------------------------------------
	// Tweens and props

	[Fact]
	public void ATweenCollectionRunsInThenLoopThenOutAlongItsCurveAndFiresOutEvent()
	{
		TweenCollection pfb = Menu<TweenCollection>();
		Host.Set(pfb, "LoopLimit", 2);
		Host.Set(pfb, "OutInit", TweenInit.Automatic);
		Twn(pfb, "InPos", 0.5f, "FromRelPos", new Vector3(0f, -100f, 0f));
		Twn(pfb, "LoopScale", 0.25f, "FromScale", Vector3.one, "ToScale", new Vector3(2f, 2f, 2f));
		Twn(pfb, "OutAlpha", 0.5f, "FromAlpha", 1f, "ToAlpha", 0f, "Curve", Curve(0.8f));
		UnityEventTools.AddPersistentListener(pfb.OutEvent, pfb.Deactivate);
		TweenCollection col = Live(pfb);
		int outs = 0;
		col.OutEvent.AddListener(() => outs++);
		RectTransform rt = (RectTransform)col.transform;
		CanvasGroup grp = col.GetComponent<CanvasGroup>();
		// The live copy starts 100 px down and not interactable.
		Assert.Equal((-100f, false), (rt.anchoredPosition.y, grp.interactable));
		// The first frame starts the 8-frame rise without moving it, so 5 frames cover 4 steps,
		// 0.25 of 0.5 s, putting it at -50. Four more frames reach 0 and enable interaction.
		EngineHost.Frames(5, Dt);
		Assert.Equal(-50f, rt.anchoredPosition.y);
		EngineHost.Frames(4, Dt);
		Assert.Equal((0f, true), (rt.anchoredPosition.y, grp.interactable));
		// Two frames into the 4-frame scale loop, halfway, the scale is 1.5.
		EngineHost.Frames(2, Dt);
		Assert.Equal(1.5f, rt.localScale.x);
		// Ten more frames finish the 2 loops, 6 remaining frames, and run 4 frames into the 0.5 s
		// fade. That is its midpoint, where Curve(0.8f) gives 0.8 of the way, so alpha reads 0.2.
		// Interaction is off and OutEvent has not fired.
		EngineHost.Frames(10, Dt);
		Assert.Equal(1f - 0.8f, grp.alpha, 4);
		Assert.Equal((false, 0), (grp.interactable, outs));
		// At the fade's end alpha is 0, OutEvent has fired once, and the persistent Deactivate
		// listener has destroyed the copy.
		EngineHost.Frames(4, Dt);
		Assert.Equal((0f, 1), (grp.alpha, outs));
		Assert.True(col == null);
	}

	[Fact]
	public void AColourTweenBlendsFromItsFirstColourToItsLastAndEndsThere()
	{
		Color32 red = new Color32(255, 0, 0, 255), green = new Color32(0, 255, 0, 255), blue = new Color32(0, 0, 255, 255);
		TweenCollection pfb = Menu<TweenCollection>();
		Child<Image>(pfb);
		Twn(pfb, "OutColor", 1f, "Colors", new[] { red, green, blue });
		TweenCollection col = Live(pfb);
		Image img = col.GetComponentInChildren<Image>();
		EngineHost.Frame(Dt);
		// Started directly, the 1 s blend counts from its first frame. At 8 frames, halfway
		// through the three colours, it sits exactly on green.
		col.RunTweenOuts();
		EngineHost.Frames(8, Dt);
		Assert.Equal(green, (Color32)img.color);
		// At 15 frames it is 7/8 of the way from green to blue, with red 0 and blue near 223. The
		// 16th frame lands exactly on blue.
		EngineHost.Frames(7, Dt);
		Color32 late = img.color;
		Assert.True(late.r == 0 && late.b > 200, late.ToString());
		EngineHost.Frame(Dt);
		Assert.Equal(blue, (Color32)img.color);
	}

	[Fact]
	public void APropScaleGrowsAlongItsCurveAndAFinitePlayEndsOnItsTarget()
	{
		GameObject model = new GameObject("Reward");
		model.transform.localScale = Vector3.zero;
		PropScale scale = model.AddComponent<PropScale>();
		scale.Set(Curve(0.8f), 0.5f, false, Vector3.one * 1.5f);
		// Over 0.5 s, 4 frames reach the curve's midpoint: 0.8 × 1.5 gives 1.2. Eight more frames
		// run past the end, and the single play settles exactly on 1.5.
		scale.Play(1);
		EngineHost.Frames(4, Dt);
		Assert.Equal(1.2f, model.transform.localScale.x, 4);
		EngineHost.Frames(8, Dt);
		Assert.Equal(Vector3.one * 1.5f, model.transform.localScale);
	}

	//---------------------------------------------------------------------------------------------------------
	// Audio

	private static AudioSource Node(AudCat cat)
	{
		AudioNode node = Menu<AudioNode>();
		Host.Set(node, "Cat", cat);
		node.GetComponent<AudioSource>().clip = new AudioClip();
		// The 0.8 volume is what muting must drop to 0 and unmuting must restore.
		node.GetComponent<AudioSource>().volume = 0.8f;
		return Live(node).GetComponent<AudioSource>();
	}

	[Fact]
	public void AnAudioNodeFollowsItsOwnMuteThePauseAndTheTimeScale()
	{
		Settings.Init();
		AudioSource src = Node(AudCat.Music);
		EngineHost.Frame(Dt);
		Assert.True(src.isPlaying);
		// Muting the other category leaves this music node at 0.8.
		Settings.SetMuteSfx(true);
		Assert.Equal(0.8f, src.volume);
		Settings.SetMuteMusic(true);
		Assert.Equal(0f, src.volume);
		Settings.SetMuteMusic(false);
		Assert.Equal(0.8f, src.volume);
		EventManager.FirePause();
		Assert.False(src.isPlaying);
		EventManager.FireUnpause(new UnpauseEventArgs());
		Assert.True(src.isPlaying);
		EventManager.FireTimeScale(new TimeScaleEventArgs(1f, 0.25f));
		// The second time-scale event, reporting 0, leaves the pitch at the 0.25 set by the first.
		EventManager.FireTimeScale(new TimeScaleEventArgs(0.25f, 0f));
		Assert.Equal(0.25f, src.pitch);
	}

	[Theory]
	[InlineData(AudCat.Music, "ffc42000", false)]
	[InlineData(AudCat.Music, "ffc42100", true)]
	[InlineData(AudCat.Sfx, "ffc42100", false)]
	[InlineData(AudCat.Sfx, "ffc42000", true)]
	public void ANodeStaysSilentOnlyWhenItsOwnCategoryIsMuted(AudCat cat, string mutedKey, bool plays)
	{
		// The flag is written before Settings.Init reads it. Each node plays unless the flag set
		// is the one for its own category.
		PlayerPrefs.SetInt(mutedKey, 1);
		Settings.Init();
		AudioSource src = Node(cat);
		EngineHost.Frame(Dt);
		Assert.Equal(plays, src.isPlaying);
	}

	[Theory]
	[InlineData(true, "Up")]
	[InlineData(false, "Down")]
	public void AButtonClicksDownOnPressAndUpOnlyOnReleaseOverIt(bool releasedOver, string lastClip)
	{
		Settings.Init();
		AudioBank.Get.ButtonDown = new AudioClip { name = "Down" };
		AudioBank.Get.ButtonUp = new AudioClip { name = "Up" };
		SelectableFx pfb = Menu<SelectableFx>(null, typeof(Button));
		((RectTransform)Child<Image>(pfb).transform).sizeDelta = new Vector2(100f, 100f);
		Host.Set(pfb, "TfmIcon", pfb.transform.GetChild(0));
		SelectableFx fx = Live(pfb);
		RectTransform icon = (RectTransform)fx.transform.GetChild(0);
		AudioSource src = fx.GetComponent<AudioSource>();
		PointerEventData e = new PointerEventData(null);
		// Pressing plays Down and drops the icon 5 px. Release always lifts the icon back, but Up
		// replaces Down only when the pointer is still over the button.
		fx.OnPointerDown(e);
		Assert.Equal(("Down", true, -5f), (src.clip.name, src.isPlaying, icon.anchoredPosition.y));
		if (releasedOver) { e.hovered.Add(fx.gameObject); }
		fx.OnPointerUp(e);
		Assert.Equal((lastClip, 0f), (src.clip.name, icon.anchoredPosition.y));
	}

	private static AudioClip[] Clips(string name, int count)
	{
		// Names run from name0 to name(count-1), so a clip's name reveals its index.
		return Enumerable.Range(0, count).Select(i => new AudioClip { name = name + i }).ToArray();
	}

	[Fact]
	public void TheMusicQueuesBarsBackToBackAndRaisesIntensityAsChunksPass()
	{
		Settings.Init();
		OBMusicQueue pfb = Menu<OBMusicQueue>();
		Host.Set(pfb, "Track00", Clips("Low", 48));
		Host.Set(pfb, "Track01", Clips("Med", 48));
		Host.Set(pfb, "Track02", Clips("Perc", 1));
		OBMusicQueue music = Live(pfb);
		// Chunk is read before the game starts so the first bar's clip name, "Low" plus that
		// index, can be checked.
		int start = music.Chunk;
		EventManager.FireGame();
		AudioSource[] srcs = music.GetComponentsInChildren<AudioSource>();
		Assert.Equal(8, srcs.Length);
		Assert.Equal(("Low" + start, true), (srcs[0].clip.name, srcs[0].isPlaying));
		// Three chunks move the queue to track 1; the fourth adds percussion.
		for (int i = 0; i < 3; i++) { EventManager.FireChunk(new ChunkEventArgs(0)); }
		Assert.Equal((1, false), (music.CurrentTrackId, music.AddPerc));
		EventManager.FireChunk(new ChunkEventArgs(0));
		Assert.True(music.AddPerc);
		EngineHost.Frames(40, Dt);
		Assert.Equal("Med" + (start + 1), srcs[1].clip.name);
		// After 40 frames the next bar is queued exactly one bar, 60/155 × 4 ≈ 1.548 s, after the
		// first. The percussion clip is scheduled at that same instant.
		Assert.Equal(srcs[0].ScheduledTime + 60.0 / 155 * 4, srcs[1].ScheduledTime, 6);
		Assert.Equal(("Perc0", srcs[1].ScheduledTime), (srcs[6].clip.name, srcs[6].ScheduledTime));
		// A knockout stops the queue, and a later pause leaves none of the 8 sources playing.
		EventManager.FireKnockout();
		Assert.False(music.Running);
		EventManager.FirePause();
		Assert.DoesNotContain(srcs, s => s.isPlaying);
	}

	//---------------------------------------------------------------------------------------------------------
	// Input and time

	private static Touch Finger(int id, float x, float y, TouchPhase phase, float pressure = 1f)
	{
		return new Touch { fingerId = id, position = new Vector2(x, y), phase = phase, pressure = pressure };
	}

	[Fact]
	public void TheDragDeltaFollowsTheAverageTouchAndIsZeroWhenAFingerJoins()
	{
		Application.platform = RuntimePlatform.Android;
		Input.SetTouches(Finger(0, 100f, 100f, TouchPhase.Began));
		XInputDemo demo = new GameObject("Demo", typeof(Text)).AddComponent<XInputDemo>();
		// The first frame only records the starting touch.
		EngineHost.Frame(Dt);
		Input.SetTouches(Finger(0, 130f, 140f, TouchPhase.Moved));
		EngineHost.Frame(Dt);
		// Moving from (100, 100) to (130, 140) is a 30, 40 step, so 50 px accumulate.
		Assert.Equal(50f, (float)Host.Get(demo, "AccumPxlAvg"), 4);
		// The second finger moves the average from (130, 140) to (230, 140), but a joining finger
		// counts as zero delta, so the total stays 50.
		Input.SetTouches(Finger(0, 130f, 140f, TouchPhase.Stationary), Finger(1, 330f, 140f, TouchPhase.Began));
		EngineHost.Frame(Dt);
		Assert.Equal(50f, (float)Host.Get(demo, "AccumPxlAvg"), 4);
	}

	[Fact]
	public void XInputCountsTouchesOnAPhoneAndMouseButtonsElsewhere()
	{
		Input.touchPressureSupported = true;
		Input.mousePosition = new Vector3(10f, 20f, 0f);
		Input.SetMouseButton(0, true);
		Input.SetMouseButton(2, true);
		Input.SetTouches(Finger(0, 100f, 200f, TouchPhase.Began, 0.5f), Finger(1, 300f, 400f, TouchPhase.Ended, 1.5f));
		// Off a phone only the two mouse buttons count, both just pressed. Position is the
		// mouse's, and pressure is 1 whatever the touches report.
		Assert.Equal((2, 2, 0), (XInput.HeldCount(), XInput.DownCount(), XInput.UpCount()));
		Assert.Equal((new Vector2(10f, 20f), 1f), (XInput.GetHeldPositionsPxlAvg(), XInput.GetPressuresAvg()));
		Application.platform = RuntimePlatform.Android;
		// On Android the Began and Ended touches are both held. Began counts as down and Ended as
		// up, so the held average is (200, 300).
		Assert.Equal((2, 1, 1), (XInput.HeldCount(), XInput.DownCount(), XInput.UpCount()));
		Assert.Equal(new Vector2(200f, 300f), XInput.GetHeldPositionsPxlAvg());
		Assert.Equal(new Vector2(100f, 200f), XInput.GetDownPositionsPxlAvg());
		Assert.Equal(new Vector2(300f / Screen.width, 400f / Screen.height), XInput.GetUpPositionsPctAvg());
		// Pressures 0.5 and 1.5 give an average of 1 and a max of 1.5.
		Assert.Equal((1f, 1.5f), (XInput.GetPressuresAvg(), XInput.GetPressuresMax()));
	}

	[Fact]
	public void TimeScaleScalesThePhysicsStepFromItsFirstValueAndKeepsItAtZero()
	{
		TimeScale.Set(0.5f);
		// The physics step is 0.02 times the scale: 0.5 gives 0.01 and 0.25 gives 0.005.
		Assert.Equal(0.01f, Time.fixedDeltaTime, 6);
		TimeScale.Set(0.25f);
		Assert.Equal(0.005f, Time.fixedDeltaTime, 6);
		// A zero scale keeps the last nonzero step of 0.005, and scale 1 returns the step to 0.02.
		TimeScale.Set(0f);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0.005f, Time.fixedDeltaTime, 6);
		TimeScale.Set(1f);
		Assert.Equal(0.02f, Time.fixedDeltaTime, 6);
	}
}
