/*
 * Drives the options, mode and language menus of the Main scene end to end, and checks the rules
 * those menus rest on. MainScene builds the canvas with its menu prefabs wired the way serialized
 * fields would be, runs one frame and returns the canvas. Each test then fires an event or calls a
 * click handler, steps frames so menus open or tween out, and reads the result from toggles,
 * labels, PlayerPrefs or static settings. Host.Fresh in the constructor starts every test from a
 * clean state. Host.Relaunch followed by a second MainScene shows what survives a restart through
 * PlayerPrefs, and most flows end by asserting that no exception was recorded.
 */
using System.Linq;
using Crystal;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsTests : System.IDisposable
{
	/// <summary>
	/// Host.Fresh runs before every test, so PlayerPrefs and static settings written by one test do
	/// not carry into the next.
	/// </summary>
	public OptionsTests() { Host.Fresh(); }

	// Host.Fresh leaves the device's system language as a test set it.
	public void Dispose() { Application.systemLanguage = SystemLanguage.English; }

	//---------------------------------------------------------------------------------------------------------
	// The Main scene as the editor holds it

	private static GameObject Pfb<T>(string name) where T : Component
	{
		// The RectTransform lets the prefab root sit under the canvas, and T is the one component
		// the menu needs.
		return EngineHost.Prefab(name, null, typeof(RectTransform), typeof(T));
	}

	// A menu prefab whose TweenCollection's out event destroys it, as the menus are wired.
	private static GameObject TweenedPfb<T>(string name) where T : Component
	{
		GameObject go = EngineHost.Prefab(name, null, typeof(RectTransform), typeof(TweenCollection), typeof(T));
		TweenCollection tc = go.GetComponent<TweenCollection>();
		// A persistent listener is stored in the prefab's serialized event and is carried onto
		// every instance, which a runtime AddListener would not be. Without it the instantiated
		// menu would stay after tweening out, and the asserts that the language or mode menu is
		// gone would fail.
		UnityEventTools.AddPersistentListener(tc.OutEvent, tc.Deactivate);
		return go;
	}

	/// <summary>
	/// Adds a named child carrying T under the given prefab and returns that component, ready to
	/// assign to a serialized field of the parent.
	/// </summary>
	private static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = EngineHost.Prefab(name, null, typeof(RectTransform), typeof(T));
		go.transform.SetParent(parent.transform);
		return go.GetComponent<T>();
	}

	/// <summary>Camera, canvas with the main, modal, mode, options and language menu prefabs, shop and permit; one frame run.</summary>
	private static GameObject MainScene()
	{
		// Tagged so that lookups of the main camera by tag find it.
		new GameObject("MainCamera", typeof(Camera)).tag = "MainCamera";

		GameObject main = Pfb<MainMenu>("MainMenu");
		MainMenu mainMenu = main.GetComponent<MainMenu>();
		// TfmTitle and ImgMode point at the menu root itself, so no extra children are made for
		// them.
		Host.Set(mainMenu, "TfmTitle", main.transform);
		Host.Set(mainMenu, "ImgMode", main.AddComponent<Image>());
		// TxtMode is the only Text under the main menu, and ModeText relies on that to find the
		// mode label.
		LocText locMode = Child<Text>(main, "TxtMode").gameObject.AddComponent<LocText>();
		locMode.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		// The label starts at MiddleCenter with right-to-left use on; the language theory expects
		// MiddleRight after switching to Arabic and MiddleLeft after switching to German.
		Host.Set(locMode, "UseRightToLeft", true);
		Host.Set(mainMenu, "LocMode", locMode);

		GameObject modal = Pfb<ModalMsgMenu>("ModalMsgMenu");
		Host.Set(modal.GetComponent<ModalMsgMenu>(), "TxtTitle", Child<Text>(modal, "TxtTitle"));
		Host.Set(modal.GetComponent<ModalMsgMenu>(), "TxtBody", Child<Text>(modal, "TxtBody"));

		GameObject mode = TweenedPfb<ModeMenu>("ModeMenu");

		GameObject options = Pfb<OptionsMenu>("OptionsMenu");
		// Each name is used both for the child and for the OptionsMenu field it fills, so
		// Host.Get(menu, name) in the tests returns this same Toggle.
		foreach (string tgl in new[] { "TglHighDetail", "TglMusic", "TglNotify", "TglSfx" })
		{
			Host.Set(options.GetComponent<OptionsMenu>(), tgl, Child<Toggle>(options, tgl));
		}
		Host.Set(options.GetComponent<OptionsMenu>(), "TxtVersion", Child<Text>(options, "TxtVersion"));

		GameObject language = TweenedPfb<LanguageMenu>("LanguageMenu");
		// One button per language, named "Btn" plus the enum name, which is how the language test
		// finds the button it clicks. Only these three languages get buttons.
		foreach (Language lang in new[] { Language.arSA, Language.deDE, Language.enUS })
		{
			GameObject btn = Child<Button>(language, "Btn" + lang).gameObject;
			Host.Set(btn.AddComponent<LocLang>(), "Lang", lang);
		}

		GameObject canvas = new GameObject("MainCanvas", typeof(RectTransform));
		// The canvas stays inactive while its prefab fields are set, because Unity runs Awake and
		// OnEnable only on activation; MainCanvas therefore wakes with every prefab already
		// assigned.
		canvas.SetActive(false);
		canvas.tag = "MainCanvas";
		canvas.AddComponent<CanvasScaler>();
		MainCanvas mainCanvas = canvas.AddComponent<MainCanvas>();
		Host.Set(mainCanvas, "PfbMainMenu", mainMenu);
		Host.Set(mainCanvas, "PfbModalMsgMenu", modal.GetComponent<ModalMsgMenu>());
		Host.Set(mainCanvas, "PfbModeMenu", mode.GetComponent<ModeMenu>());
		Host.Set(mainCanvas, "PfbOptionsMenu", options.GetComponent<OptionsMenu>());
		Host.Set(mainCanvas, "PfbLanguageMenu", language.GetComponent<LanguageMenu>());
		canvas.SetActive(true);
		new GameObject("Shop").AddComponent<Shop>().tag = "Shop";
		new GameObject("Permit").AddComponent<Permit>();
		// One frame lets Start methods run, so the main menu is up and its mode label filled
		// before a test reads it.
		EngineHost.Frame();
		return canvas;
	}

	private static T Open<T>(GameObject canvas) where T : Component
	{
		// The frame lets a menu opened by an event or click be instantiated. Single then fails the
		// test if there is no instance under the canvas, or more than one.
		EngineHost.Frame();
		return canvas.GetComponentsInChildren<T>().Single();
	}

	private static Text ModeText(GameObject canvas)
	{
		return canvas.GetComponentInChildren<MainMenu>().GetComponentInChildren<Text>();
	}

	private static AudioSource Node(AudCat cat)
	{
		// The node is built inactive so that its AudioNode already has Cat set when it wakes. The
		// 0.8 volume is the level the mute theory expects the other category, and an unmuted node,
		// to keep.
		GameObject go = new GameObject(cat + "Node");
		go.SetActive(false);
		AudioSource src = go.AddComponent<AudioSource>();
		src.clip = Resources.Load<AudioClip>("Audio/" + cat);
		src.volume = 0.8f;
		Host.Set(go.AddComponent<AudioNode>(), "Cat", cat);
		go.SetActive(true);
		return src;
	}

	//---------------------------------------------------------------------------------------------------------
	// The jobs, each from its start

	[Theory]
	[InlineData("TglMusic", "ClkMuteMusic", "ffc42000", AudCat.Music)]
	[InlineData("TglSfx", "ClkMuteSfx", "ffc42100", AudCat.Sfx)]
	public void MuteToggleSilencesItsCategoryAndPersists(string toggle, string handler, string key, AudCat cat)
	{
		// For Music, the Music node plays at 0.8. Ticking the toggle and calling ClkMuteMusic
		// writes 1 under the key, drops that node to 0 and leaves the Sfx node at 0.8. After a
		// relaunch a new Music node does not start and the toggle reads on. Unticking writes 0,
		// and a manual Play starts the node again.
		GameObject canvas = MainScene();
		AudioSource muted = Node(cat);
		AudioSource other = Node(cat == AudCat.Music ? AudCat.Sfx : AudCat.Music);
		// One frame lets both nodes start before the playing check.
		EngineHost.Frame();
		Assert.True(muted.isPlaying);
		EventManager.FireOptions();
		OptionsMenu menu = Open<OptionsMenu>(canvas);
		Toggle tgl = (Toggle)Host.Get(menu, toggle);

		tgl.isOn = true;
		Host.Call(menu, handler);
		Assert.Equal(1, PlayerPrefs.GetInt(key));
		Assert.Equal(0f, muted.volume);
		Assert.Equal(0.8f, other.volume);

		// Relaunch keeps PlayerPrefs but rebuilds the scene, so only the saved mute can stop the
		// new node from playing.
		Host.Relaunch();
		canvas = MainScene();
		AudioSource relaunched = Node(cat);
		EngineHost.Frame();
		Assert.False(relaunched.isPlaying);
		EventManager.FireOptions();
		menu = Open<OptionsMenu>(canvas);
		tgl = (Toggle)Host.Get(menu, toggle);
		Assert.True(tgl.isOn);

		// The volume is set back to 0.8 before the handler runs once while on and once while off,
		// so the final level can be compared with 0.8.
		relaunched.volume = 0.8f;
		Host.Call(menu, handler);
		tgl.isOn = false;
		Host.Call(menu, handler);
		Assert.Equal(0, PlayerPrefs.GetInt(key));
		Assert.Equal(0.8f, relaunched.volume);
		relaunched.GetComponent<AudioNode>().Play();
		Assert.True(relaunched.isPlaying);
		Assert.Empty(EngineHost.Exceptions);
	}

	/// <summary>
	/// MainLight starts at intensity 0.35 with the toggle off. Ticking and calling ClkHighDetail
	/// gives 0 under the key, quality level 0 and intensity 0.75. Unticking gives 1, quality level
	/// 1 and intensity 0.35 again.
	/// </summary>
	[Fact]
	public void DetailToggleSetsQualityAndMainLight()
	{
		GameObject canvas = MainScene();
		GameObject lightGo = new GameObject("MainLight");
		// The light is built inactive so that MainLight wakes with the Light and its 0.35
		// intensity already in place.
		lightGo.SetActive(false);
		lightGo.AddComponent<Light>().intensity = 0.35f;
		lightGo.AddComponent<MainLight>();
		lightGo.SetActive(true);
		Light lit = lightGo.GetComponent<Light>();
		EventManager.FireOptions();
		OptionsMenu menu = Open<OptionsMenu>(canvas);
		Toggle tgl = (Toggle)Host.Get(menu, "TglHighDetail");
		Assert.False(tgl.isOn);

		tgl.isOn = true;
		menu.ClkHighDetail();
		Assert.Equal(0, PlayerPrefs.GetInt("ffc30000"));
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal(0.75f, lit.intensity);

		tgl.isOn = false;
		menu.ClkHighDetail();
		Assert.Equal(1, PlayerPrefs.GetInt("ffc30000"));
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.Equal(0.35f, lit.intensity);
		Assert.Empty(EngineHost.Exceptions);
	}

	/// <summary>
	/// One notification is scheduled before the toggle is touched. Ticking it and calling
	/// ClkNotifications saves 0, cancels that notification and makes later Schedule calls add
	/// nothing. Unticking saves 1, and scheduling resumes with the localized NotifGift text as the
	/// message.
	/// </summary>
	[Fact]
	public void NotificationsToggleCancelsAndAllowsScheduling()
	{
		GameObject canvas = MainScene();
		Notify.Schedule(60, "NotifGift");
		Assert.Single(Assets.SimpleAndroidNotifications.NotificationManager.Scheduled);
		EventManager.FireOptions();
		OptionsMenu menu = Open<OptionsMenu>(canvas);
		Toggle tgl = (Toggle)Host.Get(menu, "TglNotify");

		tgl.isOn = true;
		menu.ClkNotifications();
		Assert.Equal(0, PlayerPrefs.GetInt("ffc46000"));
		Assert.Empty(Assets.SimpleAndroidNotifications.NotificationManager.Scheduled);
		Notify.Schedule(60, "NotifGift");
		Assert.Empty(Assets.SimpleAndroidNotifications.NotificationManager.Scheduled);

		tgl.isOn = false;
		menu.ClkNotifications();
		Assert.Equal(1, PlayerPrefs.GetInt("ffc46000"));
		Notify.Schedule(60, "NotifGift");
		Assert.Equal(Loc.Get("NotifGift"), Assets.SimpleAndroidNotifications.NotificationManager.Scheduled.Single().Message);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(Language.arSA, "أعلى نتيجة: 120", TextAnchor.MiddleRight)]
	[InlineData(Language.deDE, "Highscore: 120", TextAnchor.MiddleLeft)]
	public void LanguageButtonRelabelsTheScreenAndPersists(Language lang, string text, TextAnchor anchor)
	{
		// 120 is saved under the key that the high-score theory pairs with Endless, so the label
		// shows a known number in every language.
		PlayerPrefs.SetString("ffc31000", Crypto.EncryptInt32(120));
		GameObject canvas = MainScene();
		Assert.Equal("High score: 120", ModeText(canvas).text);
		EventManager.FireOptions();
		// The language menu opens from the options menu. Clicking a language's button then
		// relabels the screen.
		Open<OptionsMenu>(canvas).ClkLanguages();
		LanguageMenu menu = Open<LanguageMenu>(canvas);

		menu.GetComponentsInChildren<LocLang>().Single(l => l.name == "Btn" + lang)
			.GetComponent<Button>().onClick.Invoke();
		// Two frames let the language menu's out tween finish and remove the menu, through the
		// listener wired in TweenedPfb.
		EngineHost.Frames(2);
		Assert.Equal(text, ModeText(canvas).text);
		Assert.Equal(anchor, ModeText(canvas).alignment);
		Assert.Empty(canvas.GetComponentsInChildren<LanguageMenu>());

		Host.Relaunch();
		canvas = MainScene();
		// After the relaunch the saved language is restored, and the label comes up in it without
		// any click.
		Assert.Equal(lang, Loc.GetLanguage());
		Assert.Equal(text, ModeText(canvas).text);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData("ClkChallenge", GameMode.Challenge, "Level 1/500")]
	[InlineData("ClkVersus", GameMode.Versus, "High score: 45")]
	public void ModeMenuPicksTheModeAndShowsItsStat(string handler, GameMode mode, string text)
	{
		// 45 is saved under the key the high-score theory pairs with Versus. Picking Versus shows
		// that stat, while picking Challenge shows the level text instead. Either way the mode is
		// saved as its integer under ffc41000, and the mode menu closes.
		PlayerPrefs.SetString("ffc31020", Crypto.EncryptInt32(45));
		GameObject canvas = MainScene();
		canvas.GetComponentInChildren<MainMenu>().ClkMode();
		ModeMenu menu = Open<ModeMenu>(canvas);

		Host.Call(menu, handler);
		EngineHost.Frames(2);
		Assert.Equal(mode, Settings.Mode);
		Assert.Equal((int)mode, PlayerPrefs.GetInt("ffc41000"));
		Assert.Equal(text, ModeText(canvas).text);
		Assert.Empty(canvas.GetComponentsInChildren<ModeMenu>());
		Assert.Empty(EngineHost.Exceptions);
	}

	//---------------------------------------------------------------------------------------------------------
	// The rules the jobs rest on

	[Theory]
	[InlineData(false, GameMode.Endless, 1)]
	[InlineData(true, GameMode.Scream, 0)]
	public void ScreamOnAndroidWaitsForTheMicrophonePermission(bool granted, GameMode mode, int menusLeft)
	{
		// 9 is saved under the key the high-score theory pairs with Scream. On Android, ClkScream
		// depends on the microphone permission answered by ArmGrant. If granted, the mode becomes
		// Scream, 9 shows and the menu closes. If denied, the mode stays Endless, which shows 0
		// because nothing is saved for it, and one mode menu stays open.
		PlayerPrefs.SetString("ffc31010", Crypto.EncryptInt32(9));
		GameObject canvas = MainScene();
		Application.platform = RuntimePlatform.Android;
		NoodlePermissionGranter.ArmGrant(granted);
		canvas.GetComponentInChildren<MainMenu>().ClkMode();
		Open<ModeMenu>(canvas).ClkScream();
		EngineHost.Frames(2);

		Assert.Equal(granted, Permit.RecordAudio);
		Assert.Equal(mode, Settings.Mode);
		Assert.Equal(granted ? "High score: 9" : "High score: 0", ModeText(canvas).text);
		Assert.Equal(menusLeft, canvas.GetComponentsInChildren<ModeMenu>().Length);
	}

	[Fact]
	public void AnUndefinedSavedModeShowsTheEndlessStat()
	{
		// 42 is not a defined GameMode, so the saved mode falls back to Endless, and the Endless
		// record of 77 is shown.
		PlayerPrefs.SetInt("ffc41000", 42);
		PlayerPrefs.SetString("ffc31000", Crypto.EncryptInt32(77));
		GameObject canvas = MainScene();
		Assert.Equal(GameMode.Endless, Settings.Mode);
		Assert.Equal("High score: 77", ModeText(canvas).text);
	}

	[Theory]
	[InlineData(0, SystemLanguage.French, Language.frFR)]
	[InlineData(0, SystemLanguage.Unknown, Language.enUS)]
	[InlineData(99, SystemLanguage.ChineseTraditional, Language.zhCHS)]
	public void WithoutAKnownSavedLanguageTheSystemLanguageIsTakenAndSaved(int saved, SystemLanguage system, Language expected)
	{
		// A saved 0 counts as nothing saved, and 99 is saved but matches no Language, so it is
		// treated the same way. The system language then decides: French gives frFR, Unknown gives
		// enUS, ChineseTraditional gives zhCHS. The choice is written back under
		// Loc.PlayerPrefKey.
		if (saved != 0) { PlayerPrefs.SetInt(Loc.PlayerPrefKey, saved); }
		Application.systemLanguage = system;
		GameObject canvas = MainScene();
		Assert.Equal(expected, Loc.GetLanguage());
		Assert.Equal((int)expected, PlayerPrefs.GetInt(Loc.PlayerPrefKey));
		// No score is saved, so the label is the HighScore format in the chosen language filled
		// with 0.
		Assert.Equal(Loc.Get("HighScore", expected).Replace("{0}", "0"), ModeText(canvas).text);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData("<localisation><blob><key>Play</key><enUS>Play</enUS></blob></localisation>", "Play", Language.enUS, "Play")]
	[InlineData("<localisation><blob><key>Play</key><enUS>Play</enUS></blob></localisation>", "Nope", Language.enUS, Loc.NotFound)]
	[InlineData("<localisation><blob><key>Play</key><enUS>Play</enUS></blob></localisation>", "Play", Language.frFR, Loc.NotFound)]
	[InlineData("<localisation><blob><key>Play</key><enUS>A</enUS></blob><blob><key>Play</key><enUS>B</enUS></blob></localisation>", "Play", Language.enUS, Loc.NotFound)]
	public void LookupGivesNotFoundForAMissingKeyLanguageOrADuplicate(string table, string key, Language lang, string expected)
	{
		// Each case installs its own table as the LocTable resource before the lookup. A missing
		// key, a language column the row lacks, and a key present in two rows all give
		// Loc.NotFound.
		EngineHost.RegisterResource("LocTable", new TextAsset(table));
		Assert.Equal(expected, Loc.Get(key, lang));
	}

	[Fact]
	public void TooFewVarsKeepTheLabelsLastText()
	{
		Text txt = new GameObject("TxtNext", typeof(Text)).GetComponent<Text>();
		LocText loc = txt.gameObject.AddComponent<LocText>();
		// The QNext text takes three vars, which fill the hours, minutes and seconds.
		loc.SetKeyVars("QNext", 1, 2, 3);
		Assert.Equal("Next quest in 1h 2m 3s", txt.text);

		// A single var for a three-var text leaves the label as it was. A new key given enough
		// vars replaces it.
		loc.SetVars(4);
		Assert.Equal("Next quest in 1h 2m 3s", txt.text);
		loc.SetKeyVars("FreeGiftNext", 4, 5, 6);
		Assert.Equal("Next gift in 4h 5m 6s", txt.text);
	}
}
