/*
 * Tests the shared library code: encryption of saved values, the logging switches, the pool,
 * weighted random, the file writer, rounding and Util helpers, layer masks and tween blockers. It
 * also runs every debug tool and demo component once. The helpers build components the way a scene
 * holds them: inactive while components and serialized fields are set, then activated so they wake
 * with those fields. Console output is captured to check logging, and reflection sets the statics
 * a scene would set. Tools maps each name to a script that builds the tool, steps frames, presses
 * its handler and reads back what changed. One theory runs every entry and requires that the host
 * recorded no exceptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Crystal;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LibraryTests
{
	public LibraryTests() { Host.Fresh(); }

	private static readonly Type[] Txt = { typeof(Text) };

	// A scene object whose components are added and serialized fields set before it wakes, as a scene holds it.
	private static T Build<T>(Type[] with, params object[] fields) where T : Component
	{
		// fields alternate name and value, so fields[i] names a field and fields[i + 1] is its
		// value; with null for the types, only T is added.
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		foreach (Type t in with ?? Type.EmptyTypes) { go.AddComponent(t); }
		T c = go.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2) { Host.Set(c, (string)fields[i], fields[i + 1]); }
		go.SetActive(true);
		return c;
	}

	private static T New<T>() where T : Component { return new GameObject(typeof(T).Name).AddComponent<T>(); }

	// What the run wrote to the console (Debug.Log and its error form).
	private static string Logged(Action run)
	{
		// Out and error share one writer, so errors appear in the same string; finally restores
		// both so later tests are not left captured.
		TextWriter o = Console.Out, e = Console.Error;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		Console.SetError(w);
		try { run(); }
		finally { Console.SetOut(o); Console.SetError(e); }
		return w.ToString();
	}

	// Sets a game static the scene's own parts would have set (a property with a private setter, or a private field).
	private static void SetStatic(Type t, string name, object value)
	{
		// A public property is tried first, then a non-public static field.
		if (t.GetProperty(name) != null) { t.GetProperty(name).SetValue(null, value); }
		else { t.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, value); }
	}

	// The back stack the scene's MainCanvas makes when it wakes.
	private static void MainCanvasBackStack() { SetStatic(typeof(MainCanvas), "BackStack", new Stack<UnityEvent>()); }

	[Fact]
	public void CryptoRoundTripsEachSavedType()
	{
		// 16 bits with bit 3 set come back at length 16 with bit 3 set and bit 4 clear.
		BitArray bits = new BitArray(16);
		bits.Set(3, true);
		Assert.Equal(-42, Crypto.DecryptInt32(Crypto.EncryptInt32(-42)));
		Assert.Equal(13.333f, Crypto.DecryptFloat(Crypto.EncryptFloat(13.333f)));
		Assert.Equal("Special Potion++", Crypto.DecryptString(Crypto.EncryptString("Special Potion++")));
		BitArray back = Crypto.DecryptBitArray(Crypto.EncryptBitArray(bits), 8);
		Assert.Equal(16, back.Length);
		Assert.True(back[3] && !back[4]);
	}

	[Theory]
	[InlineData("NotBase64")]
	[InlineData("")]
	public void InvalidSavedValuesReadAsEmptyAndUnlocksKeepTheirSize(string saved)
	{
		// Input that can't be decoded, or is empty, reads as 0, 0f and "" rather than throwing.
		// Avatars.Init then saves an unlock array of UnlocksSize bits with unlock 0 owned.
		Assert.Equal(0, Crypto.DecryptInt32(saved));
		Assert.Equal(0f, Crypto.DecryptFloat(saved));
		Assert.Equal("", Crypto.DecryptString(saved));
		PlayerPrefs.SetString("ffc80000", saved);
		Avatars.Init();
		Assert.True(Avatars.IsUnlockOwned(0));
		Assert.Equal(Avatars.UnlocksSize, Crypto.DecryptBitArray(PlayerPrefs.GetString("ffc80000"), 8).Length);
	}

	[Fact]
	public void LogWrapSwitchesGateLogsAndErrorsAlwaysShow()
	{
		// With the Game switch off, Log prints nothing but LogErrorFormat still prints. Once the
		// switch is on, lines appended to an instance print on Output, and another category stays
		// quiet.
		string off = Logged(() => { LogWrap.Log(LogCat.Game, "quiet"); LogWrap.LogErrorFormat("loud {0}", 1); });
		LogWrap.DbgGame = true;
		LogWrap log = new LogWrap(LogCat.Game);
		string on = Logged(() => { log.AppendLineFormat("{0}+{1}", 1, 2); log.Output(); LogWrap.Log(LogCat.Web, "other"); });
		Assert.DoesNotContain("quiet", off);
		Assert.Contains("loud 1", off);
		Assert.Contains("1+2", on);
		Assert.DoesNotContain("other", on);
	}

	[Theory]
	[InlineData(LogCat.Audio, "DbgAudio")]
	[InlineData(LogCat.Capture, "DbgCapture")]
	[InlineData(LogCat.Crystal, "DbgCrystal")]
	[InlineData(LogCat.Editor, "DbgEditor")]
	[InlineData(LogCat.Game, "DbgGame")]
	[InlineData(LogCat.Input, "DbgInput")]
	[InlineData(LogCat.PropAnim, "DbgPropAnim")]
	[InlineData(LogCat.Tween, "DbgTween")]
	[InlineData(LogCat.Web, "DbgWeb")]
	public void EachCategoryHasItsOwnSwitch(LogCat cat, string field)
	{
		// Turns on one switch, then logs once in every category; only that category should print,
		// so each enum value maps to exactly one field.
		typeof(LogWrap).GetField(field).SetValue(null, true);
		LogCat[] heard = Enum.GetValues<LogCat>().Where(c => Logged(() => LogWrap.Log(c, "x")).Length > 0).ToArray();
		Assert.Equal(new[] { cat }, heard);
	}

	[Fact]
	public void PoolGetGrowsWhenEveryInstanceIsActiveAndDropsDestroyedOnes()
	{
		// Get returns the same inactive instance until it is activated. Once both of the 2 are
		// active, the third Get grows the pool to 3 with an inactive c. After a is destroyed and a
		// frame passes, the pool drops it, leaving 2, and returns c.
		Pool pool = new Pool(EngineHost.Prefab("Box"), 2);
		GameObject a = pool.Get();
		Assert.Same(a, pool.Get());
		a.SetActive(true);
		pool.Get().SetActive(true);
		GameObject c = pool.Get();
		Assert.Equal(3, pool.GetAll().Count);
		Assert.False(c.activeSelf);
		UnityEngine.Object.Destroy(a);
		EngineHost.Frame();
		Assert.Same(c, pool.Get());
		Assert.Equal(2, pool.GetAll().Count);
	}

	[Fact]
	public void WRandPicksInProportionToWeight()
	{
		// Weights 1 and 3 give b about 3/4 of 4000 draws (3000, allowed 2800–3200). Editing a to 3
		// makes it half (2000), and after removing b only a is drawn.
		UnityEngine.Random.InitState(7);
		WRand<string> w = new WRand<string>();
		w.Add("a", 1f);
		w.Add("b", 3f);
		Assert.InRange(Enumerable.Range(0, 4000).Count(i => w.GetRand() == "b"), 2800, 3200);
		w.Edit("a", 3f);
		Assert.InRange(Enumerable.Range(0, 4000).Count(i => w.GetRand() == "b"), 1800, 2200);
		w.Remove("b");
		Assert.All(Enumerable.Range(0, 100), i => Assert.Equal("a", w.GetRand()));
	}

	private class Saved { public int Coins = 5; }

	[Fact]
	public void WriterWritesTextAndJsonUnderTheWorkingFolder()
	{
		// The process id keeps the folder apart between test processes; Directory.Delete needs it
		// empty, so DeleteFiles runs first.
		Writer w = new Writer("WriterTest" + Environment.ProcessId);
		string txt = w.WriteFile("a.txt", "hello");
		string json = w.SerializeFile("b.json", new Saved());
		Assert.Equal(Path.Combine(Directory.GetCurrentDirectory(), "WriterTest" + Environment.ProcessId, "a.txt"), txt);
		Assert.Equal("hello", File.ReadAllText(txt).Trim());
		Assert.Contains("\"Coins\":5", File.ReadAllText(json));
		w.DeleteFiles();
		Assert.False(File.Exists(txt) || File.Exists(json));
		Directory.Delete(w.Dir);
	}

	[Theory]
	[InlineData(7, 5, 10, 5)]
	[InlineData(13, 5, 15, 15)]
	[InlineData(10, 5, 10, 10)]
	[InlineData(7, 0, 7, 7)]
	[InlineData(-7, 5, -5, -5)]
	public void RoundUpAndRoundToStepToTheDivisor(int num, int div, int up, int to)
	{
		// RoundUp goes to the next multiple and RoundTo to the nearest: 7 by 5 gives 10 and 5, 13
		// gives 15 both ways, and 10 stays. Divisor 0 returns the number unchanged, and -7 rounds
		// up toward zero to -5.
		Assert.Equal(up, Util.RoundUp(num, div));
		Assert.Equal(to, Util.RoundTo(num, div));
		Assert.Equal((float)up, Util.RoundUp((float)num, div));
	}

	[Fact]
	public void UtilHelpersTheGameCalls()
	{
		DateTime t = new DateTime(2020, 1, 1);
		// The range includes its start and excludes a tick before it. Bytes round-trip through the
		// string form, invalid input gives an empty array, and the max of two negatives is -1, not
		// 0.
		Assert.True(Util.IsInRange(t, t, t.AddDays(1)) && !Util.IsInRange(t.AddTicks(-1), t, t.AddDays(1)));
		Assert.Equal(new byte[] { 1, 2, 255 }, Util.StringToBytes(Util.BytesToString(new byte[] { 1, 2, 255 })));
		Assert.Empty(Util.StringToBytes("Not*Base64"));
		Assert.Equal(-1f, Util.GetMax(new List<float> { -3f, -1f }));
		Assert.Same(EngineHost.Prefab("Crushers", "Chunks/Crushers"), Util.LoadResourceGO("Chunks/Crushers"));
		Assert.Contains("<localisation>", Util.LoadResourceText("LocTable").text);
		GameObject root = new GameObject("Root"), arm = new GameObject("Arm"), hand = new GameObject("Hand");
		arm.transform.SetParent(root.transform);
		hand.transform.SetParent(arm.transform);
		// The path runs from the root, joined by "/"; FindChild reaches the grandchild and returns
		// null for a missing name.
		Assert.Equal("Root/Arm/Hand", Util.HierarchyPath(hand));
		Assert.Same(hand.transform, Util.FindChild("Hand", root.transform));
		Assert.Null(Util.FindChild("Foot", root.transform));
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, "Android OS 8.1.0 / API-27 (OPM1.171019.011)", 8.1f, false)]
	[InlineData(RuntimePlatform.Android, "Android OS 4.4.2 / API-19 (KOT49H)", 4.4f, true)]
	[InlineData(RuntimePlatform.IPhonePlayer, "iOS 12.1.2", 12.1f, false)]
	[InlineData(RuntimePlatform.OSXEditor, "Mac OS X 10.14.6", 10.14f, false)]
	[InlineData(RuntimePlatform.WindowsEditor, "Windows 10  (10.0.0) 64bit", 10f, false)]
	[InlineData(RuntimePlatform.LinuxEditor, "Linux 6.1", 0f, false)]
	[InlineData(RuntimePlatform.Android, "Android", 0f, false)]
	public void OsVersionIsReadFromTheSystemString(RuntimePlatform platform, string os, float version, bool old)
	{
		// The version is the first number in the string, read as major.minor: 8.1.0 gives 8.1 and
		// 10.14.6 gives 10.14. With no number it reads 0, and only Android 4.4 counts as an old
		// device. The OS string and culture are restored in finally.
		string was = SystemInfo.operatingSystem;
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		Application.platform = platform;
		SystemInfo.operatingSystem = os;
		// A locale whose decimal separator is a comma reads the dotted version the same.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			Assert.Equal(version, Util.OsVersion());
			Assert.Equal(old, Settings.IsOldDevice());
		}
		finally { SystemInfo.operatingSystem = was; System.Globalization.CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void LayerMasksSetOneBitPerLayer()
	{
		// Player is layer 10, so 1 << 10 = 1024; a set of layers ORs one bit each, here 9, 10 and
		// 13.
		Assert.Equal(1 << 10, Layers.GetLayerMask(Layers.Player));
		Assert.Equal((1 << 9) | (1 << 10) | (1 << 13), Layers.GetLayerMask(new[] { Layers.Obstacle, Layers.Player, Layers.Boulder }));
	}

	[Fact]
	public void InBlockersLeaveWithTheirElement()
	{
		// The blocker prefab the collection creates while its in-tween runs with InBlock set. It
		// appears after one frame and is gone within two frames of the collection's object being
		// destroyed.
		EngineHost.Prefab("PnlBlocker", "PnlBlocker", typeof(RectTransform));
		New<Canvas>();
		TweenAlpha fade = new TweenAlpha();
		Host.Set(fade, "Enabled", true);
		Host.Set(fade, "Length", 1f);
		TweenCollection tc = Build<TweenCollection>(new[] { typeof(RectTransform), typeof(CanvasGroup) }, "InBlock", true, "InAlpha", fade);
		EngineHost.Frame();
		Assert.NotNull(GameObject.Find("PnlBlocker(Clone)"));
		UnityEngine.Object.Destroy(tc.gameObject);
		EngineHost.Frames(2);
		Assert.Null(GameObject.Find("PnlBlocker(Clone)"));
		Assert.Empty(EngineHost.Exceptions);
	}

	private static DebugPrefs Prefs()
	{
		// DebugPrefs must have its output text and amount field before it wakes.
		return Build<DebugPrefs>(null, "TxtOutput", New<Text>(), "IptAmount", New<InputField>());
	}

	[Theory]
	[InlineData("ClkResetAvatars", "ffc80000")]
	[InlineData("ClkResetOptions", "ffc42100")]
	[InlineData("ClkResetStats", "ffc70900")]
	[InlineData("ClkResetTimers", "ffc40200")]
	public void DebugPrefsResetButtonsDeleteTheirKeys(string button, string key)
	{
		// Each reset button deletes its key, whatever value the key held.
		PlayerPrefs.SetString(key, "x");
		Host.Call(Prefs(), button);
		Assert.False(PlayerPrefs.HasKey(key));
	}

	// An Arabic sample with its text set, after its Start: the text component it wrote to.
	private static dynamic Started<T, TText>(string text) where T : Component where TText : Component
	{
		// Returned as dynamic so callers can read .text from either GUIText or TextMesh.
		TText txt = Build<T>(new[] { typeof(TText) }, "text", text).GetComponent<TText>();
		EngineHost.Frame();
		return txt;
	}

	// The debug tools and demos: each is built as its scene holds it, runs a frame, has its handler pressed, and the value it changes is read back.
	private static readonly Dictionary<string, Action> Tools = new Dictionary<string, Action>
	{
		["DebugPrefs"] = () =>
		{
			// An amount of 7 reads back as 8/500 after Challenge.Init, a non-number amount turns
			// the output red, ClkSetAvatars sets all 512 unlock bits, and ClkLoadGame loads the
			// Loading scene.
			DebugPrefs prefs = Prefs();
			Text output = (Text)Host.Get(prefs, "TxtOutput");
			InputField amount = (InputField)Host.Get(prefs, "IptAmount");
			EngineHost.Frame();
			amount.text = "7";
			prefs.ClkSetChallenge();
			Challenge.Init();
			Assert.Equal("8/500", Challenge.GetProgress());
			amount.text = "lots";
			prefs.ClkSetShields();
			Assert.Equal(Color.red, output.color);
			prefs.ClkSetAvatars();
			Assert.Equal(512, Crypto.DecryptBitArray(PlayerPrefs.GetString("ffc80000"), 8).Cast<bool>().Count(b => b));
			prefs.ClkLoadGame();
			Assert.Equal("Loading", SceneManager.LastLoaded);
		},
		["DebugInput"] = () =>
		{
			// A camera tagged PlayerCamera with a full mask and a canvas group give the key
			// handlers something to change.
			Camera cam = new GameObject("PlayerCamera", typeof(Camera)).GetComponent<Camera>();
			cam.gameObject.tag = "PlayerCamera";
			cam.cullingMask = -1;
			CanvasGroup grp = New<CanvasGroup>();
			Build<DebugInput>(null, "GrpMainCanvas", grp);
			Loc.SetLanguage(Language.zhCHS);
			// The back stack must exist before PushBackMenu adds the back event.
			MainCanvasBackStack();
			UnityEvent back = new UnityEvent();
			UnityEventTools.AddPersistentListener(back, Build<LoadLevel>(null, "LevelName", "Back").Load);
			MainCanvas.PushBackMenu(back);
			SetStatic(typeof(MainCanvas), "IsGameplay", true);
			// All six keys are down for one frame, then N is released for a second frame; the
			// combined effects are read back as one tuple.
			foreach (KeyCode k in new[] { KeyCode.L, KeyCode.S, KeyCode.U, KeyCode.W, KeyCode.N, KeyCode.Space }) { Input.SetKey(k, true); }
			EngineHost.Frame();
			Input.SetKey(KeyCode.N, false);
			EngineHost.Frame();
			Assert.Equal((Language.arSA, 0.5f, 0f, 0, "Back"), (Loc.GetLanguage(), Time.timeScale, grp.alpha, cam.cullingMask, SceneManager.LastLoaded));
			Assert.True(Cursor.lockState == CursorLockMode.Locked && DebugInput.MoveNorm && !DebugInput.MoveSlow);
		},
		["DebugAutomation"] = () =>
		{
			new GameObject("PlayerCamera", typeof(Camera)).tag = "PlayerCamera";
			new GameObject("MainMenu").tag = "MainMenu";
			MainCanvasBackStack();
			GameMode? mode = null;
			EventManager.OnMode += e => mode = e.Mode;
			Build<DebugAutomation>(new[] { typeof(DebugInput) }, "Enabled", true);
			// Seven one-second frames let automation fire a mode event.
			EngineHost.Frames(7, 1f);
			Assert.True(DebugAutomation.IsEnabled && mode.HasValue);
		},
		["DebugPrize"] = () =>
		{
			AudioListener ears = new GameObject("MainCamera", typeof(AudioListener)).GetComponent<AudioListener>();
			ears.gameObject.tag = "MainCamera";
			// ClkPrize turns off the tagged listener, and a prize event with false turns it back
			// on.
			Build<DebugPrize>(null).ClkPrize();
			Assert.False(ears.enabled);
			EventManager.FirePrize(new PrizeEventArgs(false));
			Assert.True(ears.enabled);
		},
		["DebugShower"] = () =>
		{
			int amt = 0;
			EventManager.OnCoinShower += e => amt = e.Amount;
			Build<DebugShower>(null).ClkCoinShower();
			Assert.Equal(200, amt);
		},
		["DebugAudio"] = () =>
		{
			Avatars.Init();
			// The prefab sits at Obstacles/BigBall with its resource type set; after three frames
			// a play event has fired and the spawn point's pool holds one active instance.
			Host.Set(EngineHost.Prefab("BigBall", "Obstacles/BigBall", typeof(BoxCollider), typeof(Obstacle)).GetComponent<Obstacle>(), "RscMesh", ObstacleRsc.BigBall);
			bool play = false;
			EventManager.OnPlay += () => play = true;
			LevelStream.ChunkTotal[0] = 0; // stream 0 started, as the scene's LevelStream does on Play
			SpawnObstacle spawn = Build<SpawnObstacle>(null);
			Build<DebugAudio>(null, "SpawnPt", spawn, "Rsc", ObstacleRsc.BigBall);
			EngineHost.Frames(3);
			Assert.True(play);
			Assert.True(spawn.ObjPool.GetAll().Single().activeSelf && spawn.IsComplete);
		},
		["DebugAnim"] = () =>
		{
			Animator intro = New<Animator>(), climb = New<Animator>();
			DebugAnim anim = Build<DebugAnim>(null, "AnimIntro", intro, "AnimClimb", climb);
			// Intro and Climb each set their bool on their own animator.
			anim.Intro();
			anim.Climb();
			Assert.True(intro.GetBool(Animator.StringToHash("Intro")) && climb.GetBool(Animator.StringToHash("Climb")));
		},
		["DebugLaser"] = () =>
		{
			// The laser misses the water and hits the player at the line's end.
			Transform player = new GameObject("Player", typeof(Rigidbody), typeof(BoxCollider)).transform;
			player.gameObject.layer = Layers.Player;
			player.position = new Vector3(0f, 0f, 10f);
			LineRenderer line = New<LineRenderer>();
			DebugLaser laser = Build<DebugLaser>(null, "TfmPlayer", player, "Line", line);
			line.transform.SetParent(laser.transform, false);
			EngineHost.Frame();
			laser.Activate();
			Assert.True(line.enabled);
			// Forty frames later the line is off, the laser faces +z toward the player at z 10,
			// and the hit has set the body's upward velocity to 250.
			EngineHost.Frames(40);
			Assert.False(line.enabled);
			Assert.Equal(1f, laser.transform.forward.z, 3);
			Assert.Equal(250f, player.GetComponent<Rigidbody>().velocity.y);
		},
		["DebugRagdoll"] = () =>
		{
			New<EventSystem>();
			// The rig stays inactive while its children and fields are set. On waking, the hub
			// found under it is kinematic and its animator is on; Activate turns both off.
			// ActivateRail makes the hub kinematic without gravity and binds the skin to the
			// spawned ragdoll. Holding the mouse for ten frames of 0.02 moves the rig along +x
			// with the rail following, and a second Activate brings gravity back.
			GameObject pfb = EngineHost.Prefab("Ragdoll");
			GameObject hubPfb = EngineHost.Prefab("Robo01Hub001", null, typeof(Rigidbody), typeof(BoxCollider));
			hubPfb.transform.SetParent(pfb.transform);
			Transform rail = new GameObject("Rail").transform;
			GameObject rig = new GameObject("Rig", typeof(Animator), typeof(Rigidbody), typeof(BoxCollider));
			rig.SetActive(false);
			new GameObject("Ragdoll").transform.SetParent(rig.transform);
			SkinnedMeshRenderer skin = new GameObject("Robot01_Tinker").AddComponent<SkinnedMeshRenderer>();
			skin.transform.SetParent(rig.transform);
			DebugRagdoll doll = rig.AddComponent<DebugRagdoll>();
			Host.Set(doll, "PfbRtRagdoll", pfb);
			Host.Set(doll, "Rail", rail);
			rig.SetActive(true);
			Rigidbody hub = Util.FindChild("Robo01Hub001", rig.transform).GetComponent<Rigidbody>();
			Assert.True(hub.isKinematic && rig.GetComponent<Animator>().enabled);
			doll.Activate();
			Assert.False(hub.isKinematic || rig.GetComponent<Animator>().enabled);
			doll.ActivateRail();
			Assert.True(hub.isKinematic && !hub.useGravity && skin.rootBone.name == "Ragdoll(Clone)");
			Input.SetMouseButton(0, true);
			EngineHost.Frames(10, 0.02f);
			Assert.True(rig.transform.position.x > 0f && rail.position.x == rig.transform.position.x);
			doll.Activate();
			Assert.True(hub.useGravity && !hub.isKinematic);
		},
		["DebugScream"] = () =>
		{
			// Once the mode is Scream, the text starts with the IsRec readout.
			Text txt = Build<DebugScream>(Txt).GetComponent<Text>();
			SetStatic(typeof(Settings), "Mode", GameMode.Scream);
			EngineHost.Frame();
			Assert.StartsWith("IsRec=", txt.text);
		},
		["DebugFaceCam"] = () =>
		{
			SetStatic(typeof(EveryplayManager), "RefResMin", 1000);
			// With RefResMin at 1000, the face cam is sized 200 by 200 at (15, 200) after one
			// frame.
			RectTransform tfm = Build<DebugFaceCam>(new[] { typeof(RectTransform) }).GetComponent<RectTransform>();
			EngineHost.Frame();
			Assert.Equal(new Vector2(200f, 200f), tfm.sizeDelta);
			Assert.Equal(new Vector2(15f, 200f), tfm.anchoredPosition);
		},
		["Debug3dTouch"] = () =>
		{
			PlayerControl.Init();
			Text txt = Build<Debug3dTouch>(Txt).GetComponent<Text>();
			EngineHost.Frame();
			// The threshold shown is the 0.16 that Init leaves in RunPressure, the same value the
			// menu's slider starts at.
			Assert.EndsWith("Thresh=0.160", txt.text);
		},
		["Debug3dTouchMenu"] = () =>
		{
			PlayerControl.Init();
			GameObject canvas = new GameObject("MainCanvas");
			GameObject readout = EngineHost.Prefab("Readout", null, typeof(Text), typeof(Debug3dTouch));
			Toggle tgl = New<Toggle>();
			Text txt = New<Text>();
			Slider sld = New<Slider>();
			Debug3dTouchMenu menu = Build<Debug3dTouchMenu>(null, "TglReadout", tgl, "TxtThreshold", txt, "SldThreshold", sld, "Pfb3dTouch", readout.GetComponent<Debug3dTouch>());
			menu.transform.SetParent(canvas.transform);
			// The slider starts at RunPressure. Turning the toggle on spawns a readout under
			// MainCanvas, and moving the slider to 0.5 saves it to RunPressure and shows it as
			// "0.5".
			EngineHost.Frame();
			Assert.Equal(0.16f, sld.value);
			tgl.isOn = true;
			menu.ClkReadout();
			Assert.NotNull(canvas.GetComponentInChildren<Debug3dTouch>());
			sld.value = 0.5f;
			menu.ClkSlider();
			Assert.Equal(0.5f, PlayerControl.RunPressure);
			Assert.Equal("0.5", txt.text);
		},
		["DebugVol"] = () =>
		{
			LogWrap.DbgCrystal = true;
			// A 2 by 2 by 2 box logs a volume of 8.
			Build<DebugVol>(null).GetComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
			Assert.Contains("vol = 8.000", Logged(() => EngineHost.Frame()));
		},
		["FpsDisplay"] = () =>
		{
			Text curr = New<Text>(), avg = New<Text>();
			FpsDisplay fps = Build<FpsDisplay>(null, "TxtCurr", curr, "TxtAvg", avg);
			fps.transform.SetParent(new GameObject("Canvas").transform);
			// After 70 frames the current reading is 60.0 and the average is shown green.
			EngineHost.Frames(70);
			Assert.Equal("FPS: 60.0", curr.text);
			Assert.Equal(Color.green, avg.color);
		},
		["SimpleTimer"] = () =>
		{
			Text txt = Build<SimpleTimer>(Txt).GetComponent<Text>();
			// Thirty frames read as 0.50s, so each default frame lasts a sixtieth of a second.
			EngineHost.Frames(30);
			Assert.Equal("0.50s", txt.text);
		},
		["SimpleDecal"] = () =>
		{
			// Placed on the top face of the 1-unit ground box below it, up along the normal; with the ground gone, the miss is logged.
			LogWrap.DbgCrystal = true;
			BoxCollider ground = New<BoxCollider>();
			ground.transform.position = new Vector3(0f, -0.5f, 0f);
			SimpleDecal decal = Build<SimpleDecal>(null, "PfbDecal", EngineHost.Prefab("Decal"), "ActivationType", SimpleDecal.Activation.Scripted, "OriginOffset", new Vector3(0f, 2f, 0f), "Mask", (LayerMask)1);
			decal.Activate();
			Transform placed = ((GameObject)Host.Get(decal, "Decal")).transform;
			// The ground box is centred at -0.5, so its top is at y 0, and the decal sits 0.001
			// above it.
			Assert.Equal(0.001f, placed.position.y, 5);
			Assert.Equal(Vector3.up, placed.up);
			ground.enabled = false;
			Assert.Contains("did not hit anything", Logged(decal.Activate));
			// On a wall to the right the decal spins about the wall's normal and stays flat on it.
			New<BoxCollider>().transform.position = new Vector3(3f, 2f, 0f);
			Host.Set(decal, "RayDirection", Vector3.right);
			Host.Set(decal, "RotOffset", 90f);
			// The ray to the right hits the wall's side facing left, so the decal's up becomes
			// Vector3.left.
			decal.Activate();
			Assert.True(((GameObject)Host.Get(decal, "Decal")).transform.up == Vector3.left);
		},
		["ParticleOneshot"] = () =>
		{
			// The object stays while its child system plays and is destroyed the frame after Stop;
			// == null uses Unity's check for destroyed objects.
			GameObject fx = new GameObject("Fx");
			fx.SetActive(false);
			ParticleSystem ps = New<ParticleSystem>();
			ps.transform.SetParent(fx.transform);
			ps.Play();
			fx.AddComponent<ParticleOneshot>();
			fx.SetActive(true);
			EngineHost.Frames(3);
			Assert.True(fx != null);
			ps.Stop();
			EngineHost.Frame();
			Assert.True(fx == null);
		},
		["PlatformDestroy"] = () =>
		{
			GameObject go = Build<PlatformDestroy>(null, "Platforms", new[] { RuntimePlatform.LinuxEditor }).gameObject;
			// With LinuxEditor listed, the object is destroyed within one frame.
			EngineHost.Frame();
			Assert.True(go == null);
		},
		["LoadLevel"] = () =>
		{
			LoadLevel load = Build<LoadLevel>(null, "LevelName", "Main");
			load.Load();
			Assert.Equal("Main", SceneManager.LastLoaded);
			// LoadIdAsync records the id as the loaded name, "3".
			load.LoadIdAsync(3);
			Assert.Equal("3", SceneManager.LastLoaded);
		},
		["LocNum"] = () =>
		{
			LogWrap.DbgCrystal = true;
			Build<LocNum>(null);
			// Logs 1,000,000.00 on its first frame once the Crystal switch is on.
			Assert.Contains("1,000,000.00", Logged(() => EngineHost.Frame()));
		},
		["AGUIDemo"] = () =>
		{
			AGUIDemo demo = Build<AGUIDemo>(null, "PfbSpawn", EngineHost.Prefab("Item"));
			// The spawned item becomes the demo's first child.
			demo.Spawn();
			Assert.Equal("Item(Clone)", demo.transform.GetChild(0).name);
		},
		["ArabicDemo"] = () =>
		{
			Text txt = Build<ArabicDemo>(Txt, "Arabic", "مرحبا", "LocKey", "Err").GetComponent<Text>();
			EngineHost.Frame();
			// The text ends with the given line and then the entry for LocKey Err.
			Assert.EndsWith("appear correctly as:\nمرحبا\n\nFrom XML:\nخطأ", txt.text);
		},
		["SetArabicTextExample"] = () => Assert.EndsWith("as:\nمرحبا", Started<SetArabicTextExample, GUIText>("مرحبا").text),
		["Fix3dTextCS"] = () => Assert.Equal("مرحبا 12", Started<Fix3dTextCS, TextMesh>("مرحبا 12").text),
		["FixGUITextCS"] = () => Assert.Equal("مرحبا", Started<FixGUITextCS, GUIText>("مرحبا").text),
		["Demo2DJumpAndRun"] = () =>
		{
			// Joining the room spawns six boxes from this prefab, one at (4.5, 3.5, 0), and none
			// are kinematic because they are owned here.
			EngineHost.Prefab("Physics Box", "Physics Box", typeof(Rigidbody), typeof(OnAwakePhysicsSettings));
			Build<Demo2DJumpAndRun>(null);
			PhotonNetwork.ConnectUsingSettings("1");
			PhotonNetwork.JoinOrCreateRoom("Demo", new RoomOptions(), null);
			Rigidbody[] boxes = UnityEngine.Object.FindObjectsOfType<Rigidbody>().Where(r => r.name == "Physics Box(Clone)").ToArray();
			Assert.Equal(6, boxes.Length);
			Assert.Contains(boxes, b => b.position == new Vector3(4.5f, 3.5f, 0f));
			Assert.DoesNotContain(boxes, b => b.isKinematic);
		},
		["OnAwakePhysicsSettings"] = () =>
		{
			GameObject remote = new GameObject("Remote", typeof(Rigidbody), typeof(PhotonView));
			remote.SetActive(false);
			remote.GetComponent<PhotonView>().ownerId = 2; // another player's copy
			remote.AddComponent<OnAwakePhysicsSettings>();
			remote.SetActive(true);
			// A copy owned by another player turns kinematic when it wakes.
			Assert.True(remote.GetComponent<Rigidbody>().isKinematic);
		},
		["CubeKiller"] = () =>
		{
			CubeKiller killer = Build<CubeKiller>(new[] { typeof(BoxCollider) });
			GameObject cube = new GameObject("Cube", typeof(BoxCollider));
			// A trigger entry destroys the cube by the next frame.
			EngineHost.Send(killer, "OnTriggerEnter", cube.GetComponent<Collider>());
			EngineHost.Frame();
			Assert.True(cube == null);
		},
		["CubeSpawner"] = () =>
		{
			Build<CubeSpawner>(null, "CubePrefab", EngineHost.Prefab("Cube").transform);
			// Within 40 frames at least one cube has been spawned.
			EngineHost.Frames(40);
			Assert.NotNull(GameObject.Find("Cube(Clone)"));
		},
		["XInputDemo"] = () =>
		{
			XInputDemo demo = Build<XInputDemo>(Txt);
			// The raw mouse delta shows as 3.000, and after Reset with no movement it shows 0.000.
			Input.SetAxis("Mouse X", 3f);
			EngineHost.Frame();
			Assert.Contains("In Pct (Raw delta) = 3.000", demo.GetComponent<Text>().text);
			demo.Reset();
			Input.SetAxis("Mouse X", 0f);
			EngineHost.Frame();
			Assert.Contains("In Pct (Raw delta) = 0.000", demo.GetComponent<Text>().text);
		},
		["ServerTimeDemo"] = () =>
		{
			// The demo asks for the fixed NTP host through Get's default address, and nothing can point System.Net's
			// lookup elsewhere: fetching is shut down first, so its thread contacts nothing and the demo's own flow runs.
			ServerTime.Shutdown();
			string log = Logged(() =>
			{
				Build<ServerTimeDemo>(null);
				// Seven one-second frames, a short sleep for the fetch thread, then Quit.
				// Splitting on the phrase gives one more part than it has occurrences, so 3 means
				// three Time.time lines.
				EngineHost.Frames(7, 1f);
				Thread.Sleep(100);
				EngineHost.Quit();
			});
			Assert.Equal(3, log.Split("Unity Time.time").Length - 1);
			Assert.Contains("IsValid = False", log);
			Assert.Contains("Shutting down all server time fetch threads", log);
		},
	};

	/// <summary>
	/// MemberData turns each key into its own test case.
	/// </summary>
	public static IEnumerable<object[]> ToolNames() { return Tools.Keys.Select(k => new object[] { k }); }

	[Theory]
	[MemberData(nameof(ToolNames))]
	public void DebugToolsAndDemosRunTheirHandlers(string tool)
	{
		// Runs the tool's script, then requires that the host recorded no exceptions.
		Tools[tool]();
		Assert.Empty(EngineHost.Exceptions);
	}
}
