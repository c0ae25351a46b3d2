/*
 * Exercises the avatar carousel, its labels and the prize machine end to end, with the engine loop
 * run frame by frame through EngineHost. AvatarScene builds each scene on top of StoreScene.Build:
 * objects made by StoreScene.Inactive get their fields filled by StoreScene.Wire from
 * name-and-value pairs, and only then are they activated and frames run, so their start code sees
 * complete references. Tests put their starting state into PlayerPrefs before building. They then
 * act through simulated mouse input, EventManager or the components' click methods, and check
 * labels, saved prefs, static state such as Avatars.Idx, and analytics events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Crystal;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The avatar side of the Main scene on top of StoreScene: the carousel (AvatarPanel with its spawn point and magnet
/// prefab), PlayBuy, the name, count and info labels, the avatar-info menu prefab, the prize machine with its camera and
/// menu prefab, and every avatar's model.
/// </summary>
internal static class AvatarScene
{
	/// <summary>
	/// Panel through SprPadlock are assigned only by Build, and Machine only by BuildPrize, so a
	/// test reads only what its own builder set; Win depends on Machine.
	/// </summary>
	public static AvatarPanel Panel;
	public static PlayBuy PlayBuy;
	public static Text BuyText, NameText, CountText;
	public static CanvasGroup Info;
	public static Sprite SprPlay, SprPadlock;
	public static PrizeMachine Machine;

	/// <summary>The store scene with the carousel, PlayBuy and labels; runs frames past the store's and the carousel's start.</summary>
	public static void Build()
	{
		// The MainCamera, the MainMenu and StoreScene.Canvas looked up below are expected to exist
		// once StoreScene.Build has run.
		StoreScene.Build(0);
		Models();
		// The camera looks along -x at the spawn point, so a drag to the right moves the carousel towards +z.
		Camera cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		// Euler(0, -90, 0) takes forward (0, 0, 1) to (-1, 0, 0) and right (1, 0, 0) to (0, 0, 1);
		// this is the screen-to-world mapping that Drag relies on.
		cam.transform.position = new Vector3(10, 0, 0);
		cam.transform.rotation = Quaternion.Euler(0, -90, 0);
		// A new object sits at the origin, so the spawn point is 10 units in front of the camera,
		// which is the depth Drag converts its pixels at.
		new GameObject("PlayerSpawn").tag = "PlayerSpawn";
		GameObject magnet = EngineHost.Prefab("Magnet");
		EngineHost.Prefab("MidCog").transform.SetParent(magnet.transform);
		EngineHost.Prefab("OuterCog").transform.SetParent(magnet.transform);
		// The panel stays inactive while its fields are wired and is activated only at the end of
		// Build, after the UI.
		GameObject panel = StoreScene.Inactive("AvatarPanel");
		panel.tag = "AvatarPanel";
		Panel = panel.AddComponent<AvatarPanel>();
		StoreScene.Wire(Panel, "PfbMagnet", magnet);

		GameObject ui = StoreScene.Inactive("AvatarUi");
		GameObject play = StoreScene.Under(ui, "PlayBuy", typeof(RectTransform), typeof(Button), typeof(Image));
		play.tag = "PlayBuy";
		PlayBuy = play.AddComponent<PlayBuy>();
		BuyText = StoreScene.Under(play, "TxtBuy", typeof(Text)).GetComponent<Text>();
		SprPlay = new Sprite();
		SprPadlock = new Sprite();
		// SprPlay and SprPadlock are fresh sprites kept in AvatarScene, so tests can check by
		// reference which one PlayBuy's Image shows.
		StoreScene.Wire(PlayBuy, "PnlMainMenu", UnityEngine.Object.FindObjectOfType<MainMenu>(), "PnlAvatars", Panel, "ImgPlay", play.GetComponent<Image>(),
			"TxtBuy", BuyText, "SprPlay", SprPlay, "SprPadlock", SprPadlock);
		NameText = StoreScene.Under(ui, "AvatarName", typeof(Text), typeof(LocText), typeof(TweenCollection), typeof(AvatarName)).GetComponent<Text>();
		CountText = StoreScene.Under(ui, "AvatarCount", typeof(Text), typeof(TweenCollection), typeof(AvatarCount)).GetComponent<Text>();
		Info = StoreScene.Under(ui, "AvatarInfo", typeof(CanvasGroup), typeof(AvatarInfo)).GetComponent<CanvasGroup>();

		// The info menu is built as a prefab and wired to the canvas, not opened; a test opens a
		// copy through AvatarInfo.Activate. BtnLink's object, its LayoutElement and its Image fill
		// three separate fields.
		AvatarInfoMenu menu = StoreScene.Pfb<AvatarInfoMenu>("AvatarInfoMenu");
		LayoutElement link = StoreScene.Part<LayoutElement>(menu, "BtnLink", typeof(Image));
		StoreScene.Wire(menu, "ImgInfo", StoreScene.Part<Image>(menu, "ImgInfo"), "TxtInfo", StoreScene.Part<Text>(menu, "TxtInfo"),
			"BtnLink", link.gameObject, "PnlLink", link, "ImgAppStore", link.GetComponent<Image>());
		StoreScene.Wire(StoreScene.Canvas, "PfbAvatarInfoMenu", menu);
		ui.SetActive(true);
		panel.SetActive(true);
		EngineHost.Frames(10);
	}

	/// <summary>The store scene with the prize machine, its camera and menu; returns a game-over WinPrize.</summary>
	public static WinPrize BuildPrize()
	{
		StoreScene.Build(0);
		Models();
		GameObject shield = EngineHost.Prefab("ShieldDefault", ResourceNames.Get(PickupRsc.Shield) + ThemeRsc.Default);
		EngineHost.Prefab("Mesh", null, typeof(MeshRenderer)).transform.SetParent(shield.transform);
		// A linear curve from (0, 0) to (1, 1), shared by the smasher and the spawn motion.
		TweenCurve curve = ScriptableObject.CreateInstance<TweenCurve>();
		curve.Curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

		GameObject go = StoreScene.Inactive("PrizeMachine");
		go.tag = "PrizeMachine";
		Machine = go.AddComponent<PrizeMachine>();
		PropRotateCurve smasher = StoreScene.Under(go, "Smasher", typeof(PropRotateCurve)).GetComponent<PropRotateCurve>();
		// PlayOnStart is off, so the smasher does not start moving on its own when the machine is
		// activated.
		StoreScene.Wire(smasher, "PlayOnStart", false, "Curve", curve);
		GameObject cam = StoreScene.Under(go, "PrizeCamera", typeof(Camera));
		// The prize camera starts disabled; Win checks that a click on the incentive turns it on
		// and that Done turns it off again.
		cam.GetComponent<Camera>().enabled = false;
		PrizeCamera prizeCam = cam.AddComponent<PrizeCamera>();
		StoreScene.Wire(prizeCam, "ZoomTarget", StoreScene.Under(go, "ZoomTarget").transform);
		AudioNode aud = StoreScene.Under(go, "AudSmasher", typeof(AudioSource), typeof(AudioNode)).GetComponent<AudioNode>();
		aud.PlayOnStart = false;
		// Gears gets an empty array and Bgs a single object, the one a later test expects to be
		// inactive once a prize is done.
		StoreScene.Wire(Machine, "PrizeSmasher", smasher, "Gears", new PropRotateCurve[0], "AnmChest", StoreScene.Under(go, "Chest", typeof(Animator)).GetComponent<Animator>(),
			"Bgs", new[] { StoreScene.Under(go, "Bg") }, "TfmSpawn", StoreScene.Under(go, "Spawn").transform, "SpawnCurve", curve,
			"Confetti", new[] { StoreScene.Under(go, "Confetti", typeof(ParticleSystem)).GetComponent<ParticleSystem>() }, "Cam", prizeCam, "AudSmasher", aud);

		PrizeMenu menu = StoreScene.Pfb<PrizeMenu>("PrizeMenu");
		StoreScene.Wire(menu, "BtnPrize", StoreScene.Part<Button>(menu, "BtnPrize"), "BtnPrizeBg", StoreScene.Part<Button>(menu, "BtnPrizeBg"),
			"BtnDone", StoreScene.Part<Button>(menu, "BtnDone"));
		((Button)Host.Get(menu, "BtnDone")).gameObject.SetActive(false);
		StoreScene.Wire(StoreScene.Canvas, "PfbPrizeMenu", menu);
		go.SetActive(true);
		EngineHost.Frames(10);
		// The incentive is made last, with the machine already active; a test that needs a second
		// game over calls Incentive again.
		return Incentive();
	}

	/// <summary>A game-over incentive with WinPrize added to its button, as Incentiviser.Spawn makes it.</summary>
	public static WinPrize Incentive()
	{
		TweenCollection pfb = StoreScene.Pfb<TweenCollection>("Incentive");
		StoreScene.Part<LocText>(pfb, "TxtIncentive", typeof(Text), typeof(TweenCollection));
		StoreScene.Part<Button>(pfb, "BtnIncentive");
		// The copy is put under the canvas with worldPositionStays false, so it keeps its local
		// layout; the prefab itself is left without WinPrize.
		GameObject col = UnityEngine.Object.Instantiate(pfb.gameObject);
		col.transform.SetParent(StoreScene.Canvas.transform, false);
		// BtnIncentive is the copy's only Button, so GetComponentInChildren finds it; tests later
		// reach the label by going from this button to its parent.
		WinPrize prize = col.GetComponentInChildren<Button>().gameObject.AddComponent<WinPrize>();
		// One frame passes before the prize is returned, so the tests read the button and label
		// after it has run.
		EngineHost.Frame();
		return prize;
	}

	/// <summary>Every avatar's model: an Animator root with a skinned mesh.</summary>
	private static void Models()
	{
		GameObject model = EngineHost.Prefab("Model", null, typeof(Animator));
		EngineHost.Prefab("Mesh", null, typeof(SkinnedMeshRenderer)).transform.SetParent(model.transform);
		// The single model object is registered under every AvatarRsc's model name, so every
		// avatar loads the same Animator with a skinned mesh.
		foreach (AvatarRsc rsc in Enum.GetValues(typeof(AvatarRsc))) { EngineHost.RegisterResource(ResourceNames.GetModel(rsc), model); }
	}

	/// <summary>Drags the carousel with the mouse by a number of slots (+ towards the next avatar), holds still, lets go and lets it settle.</summary>
	public static void Drag(int slots)
	{
		Camera cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		// World units along z per screen pixel at depth 10. With a 60° field of view and the
		// screen's aspect, the camera's ScreenToWorldPoint gives 2 * 10 * tan(30°) /
		// Screen.height, about 11.55 / Screen.height, for example about 0.0107 on a 1080-pixel
		// screen.
		float perPx = cam.ScreenToWorldPoint(new Vector3(1, 0, 10)).z - cam.ScreenToWorldPoint(new Vector3(0, 0, 10)).z;
		Vector3 pos = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Input.mousePosition = pos;
		EngineHost.Frame();
		Input.SetMouseButton(0, true);
		for (int i = 1; i <= 10; i++)
		{
			// After step i, the pointer is i * 0.11 * slots world units from the start, so the ten
			// steps drag 1.1 units per slot, towards -z for slots = -1.
			Input.mousePosition = pos + new Vector3(slots * 0.11f / perPx * i, 0, 0);
			EngineHost.Frame();
		}
		EngineHost.Frames(6);
		Input.SetMouseButton(0, false);
		EngineHost.Frames(60);
	}

	public static int[] Ring()
	{
		// Reads the panel's Puppets list and gives each puppet's Idx in list order; with the
		// selection at 0, the first test expects 33, 34, 35, 0, 1, 2, 3.
		return ((List<AvatarPuppet>)Host.Get(Panel, "Puppets")).Select(p => p.Idx).ToArray();
	}
}

public class AvatarTests
{
	/// <summary>
	/// xUnit makes a new instance for every test, so Host.Fresh runs before each one.
	/// </summary>
	public AvatarTests() { Host.Fresh(); }

	/// <summary>
	/// Needs BuildPrize in the same test, since the camera comes from AvatarScene.Machine. Exactly
	/// one PrizeMenu must open on the incentive click, BtnDone must appear within 150 frames of the
	/// prize click, and the camera must be off 100 frames after Done.
	/// </summary>
	private static void Win(WinPrize prize)
	{
		Camera cam = ((PrizeCamera)Host.Get(AvatarScene.Machine, "Cam")).GetComponent<Camera>();
		prize.ClkIncentive();
		PrizeMenu menu = StoreScene.Open<PrizeMenu>().Single();
		Assert.True(cam.enabled);
		menu.ClkPrize();
		EngineHost.Frames(150);
		Assert.True(((Button)Host.Get(menu, "BtnDone")).gameObject.activeSelf);
		menu.ClkDone();
		EngineHost.Frames(100);
		Assert.False(cam.enabled);
	}

	//---------------------------------------------------------------------------------------------------------
	// The jobs, each from its start

	[Fact]
	public void DraggingTheCarouselPicksTheNeighbourAndPlaySavesIt()
	{
		// Only avatars 0 and 35 are owned, so the count reads 2/36 later.
		StoreScene.SaveUnlocks(0, 35);
		AvatarScene.Build();
		Assert.Equal(0, Avatars.Idx);
		Assert.Equal(new[] { 33, 34, 35, 0, 1, 2, 3 }, AvatarScene.Ring());

		// Dragging one slot back from 0 wraps to 35, and the ring shifts by one, to 32 through 2.
		AvatarScene.Drag(-1);
		Assert.Equal(35, Avatars.Idx);
		Assert.Equal(new[] { 32, 33, 34, 35, 0, 1, 2 }, AvatarScene.Ring());
		Assert.True((bool)Host.Get(AvatarScene.PlayBuy, "Play"));
		Assert.Same(AvatarScene.SprPlay, AvatarScene.PlayBuy.GetComponent<Image>().sprite);
		Assert.Equal(Loc.Get("AvName035"), AvatarScene.NameText.text);
		Assert.Equal("2/36", AvatarScene.CountText.text);
		Assert.Equal(0f, AvatarScene.Info.alpha);
		// The drag alone leaves this key unwritten; the checks after FirePlay and the relaunch
		// show that the choice is stored on play.
		Assert.False(PlayerPrefs.HasKey("ffc10000"));

		EventManager.FirePlay();
		// After Relaunch and Settings.Init, Idx 35 can only come from what was saved before.
		Host.Relaunch();
		Settings.Init();
		Assert.Equal(35, Avatars.Idx);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TwoPrizesInARowFromTwelveHundredCoins()
	{
		PlayerPrefs.SetString("ffc20000", Crypto.EncryptInt32(1200));
		WinPrize prize = AvatarScene.BuildPrize();
		Assert.True(prize.GetComponent<Button>().interactable);

		Win(prize);
		// Each win costs 500 coins: 1200 - 500 = 700 here, and 700 - 500 = 200 after the second.
		Assert.Equal(700, Crypto.DecryptInt32(PlayerPrefs.GetString("ffc20000")));
		// The first draw from this state unlocks avatar 1 and also selects it.
		Assert.True(StoreScene.SavedUnlock(1));
		Assert.Equal(1, Avatars.Idx);
		Assert.Empty(StoreScene.Open<PrizeMenu>());
		Assert.False(((GameObject[])Host.Get(AvatarScene.Machine, "Bgs"))[0].activeSelf);

		// The next game over offers the machine again.
		int owned = Avatars.UnlocksOwned;
		Win(AvatarScene.Incentive());
		Assert.Equal(200, Crypto.DecryptInt32(PlayerPrefs.GetString("ffc20000")));
		bool avatar = Avatars.UnlocksOwned == owned + 1;
		// An avatar prize must be a PurchaseOrPrize avatar and be saved; otherwise 2 to 4 shields
		// must have been paid and saved.
		Assert.True(avatar ? Avatars.GetDefinition(Avatars.Idx).Lock == AvatarLock.PurchaseOrPrize && StoreScene.SavedUnlock(Avatars.Idx)
			: Shields.Total >= 2 && Shields.Total <= 4 && StoreScene.SavedShields() == Shields.Total);
		// One ob.reward event per win, each with winprize as its source.
		Assert.Equal(new[] { "winprize", "winprize" },
			UnityEngine.Analytics.Analytics.Events.Where(e => e.Name == "ob.reward").Select(e => (string)e.Data["source"]));
		Assert.Empty(EngineHost.Exceptions);
	}

	//---------------------------------------------------------------------------------------------------------
	// Rules

	[Theory]
	[InlineData(0, "", "AvName000", false)]
	[InlineData(1, "padlock", "AvName001", true)]
	[InlineData(9, "$0.99", "AvName009", true)]
	public void TheSelectionShowsItsLockNameCountAndInfo(int idx, string buy, string name, bool info)
	{
		PlayerPrefs.SetString("ffc10000", Crypto.EncryptInt32(idx));
		AvatarScene.Build();
		Assert.Equal(idx, Avatars.Idx);
		// An empty buy value means the avatar can be played. "padlock" means the button is
		// disabled with a blank label. Any other value is the price text expected on it.
		Assert.Equal(buy == "", (bool)Host.Get(AvatarScene.PlayBuy, "Play"));
		Assert.Equal(buy != "padlock", AvatarScene.PlayBuy.GetComponent<Button>().interactable);
		Assert.Equal(buy == "padlock" ? "" : buy, AvatarScene.BuyText.text);
		Assert.Equal(Loc.Get(name), AvatarScene.NameText.text);
		// The count stays 1/36 for every row, so selecting an avatar that is not owned does not
		// add to it.
		Assert.Equal("1/36", AvatarScene.CountText.text);
		Assert.Equal(info ? 1f : 0f, AvatarScene.Info.alpha);

		if (info)
		{
			AvatarScene.Info.GetComponent<AvatarInfo>().Activate();
			AvatarInfoMenu menu = StoreScene.Open<AvatarInfoMenu>().Single();
			Text txt = (Text)Host.Get(menu, "TxtInfo");
			Assert.True(txt.gameObject.activeSelf);
			// name.Substring(6) keeps the digits: "AvName009" gives "009", so the info key is
			// "AvInfo009".
			Assert.Equal(Loc.Get("AvInfo" + name.Substring(6)), txt.text);
			Assert.False(((GameObject)Host.Get(menu, "BtnLink")).activeSelf);
		}
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TheCarouselRingWrapsAroundTheEndOfTheList()
	{
		Avatars.Init();
		Avatars.SetIdx(34);
		// Three neighbours on each side, seven in all: 34 - 3 = 31 up to 34 + 3 = 37, which wraps
		// to 1.
		Assert.Equal(new[] { 31, 32, 33, 34, 35, 0, 1 }, Avatars.GetIndices(3));
		// Indices wrap modulo 36, so -1 gives 35 and 36 gives 0.
		Assert.Equal(35, Avatars.WrapIdx(-1));
		Assert.Equal(0, Avatars.WrapIdx(36));
	}

	[Theory]
	[InlineData(499, false)]
	[InlineData(500, true)]
	public void WinPrizeOpensAtFiveHundredCoins(int coins, bool open)
	{
		PlayerPrefs.SetString("ffc20000", Crypto.EncryptInt32(coins));
		WinPrize prize = AvatarScene.BuildPrize();
		Assert.Equal(open, prize.GetComponent<Button>().interactable);
		// 500 is the lowest count that opens the machine; at 499, CoinsToGo is formatted with 500
		// - 499 = 1.
		Assert.Equal(open ? Loc.Get("WinPrize") : string.Format(Loc.Get("CoinsToGo"), 1), prize.transform.parent.GetComponentInChildren<Text>().text);
	}

	[Fact]
	public void AnOwnedOrPurchaseOnlyDrawPaysShieldsInstead()
	{
		// Every avatar but the Purchase-only fairy is owned, so any draw pays 2-4 shields (without the fairy's double).
		StoreScene.SaveUnlocks(Enumerable.Range(0, 36).Where(i => i != Avatars.FairyIdx).ToArray());
		PlayerPrefs.SetString("ffc20000", Crypto.EncryptInt32(500));
		WinPrize prize = AvatarScene.BuildPrize();
		Win(prize);
		// 500 - 500 = 0 coins are left after the one draw.
		Assert.Equal(0, Crypto.DecryptInt32(PlayerPrefs.GetString("ffc20000")));
		Assert.InRange(Shields.Total, 2, 4);
		Assert.Equal(Shields.Total, StoreScene.SavedShields());
		// The Purchase-only fairy is never drawn, so it stays locked.
		Assert.False(StoreScene.SavedUnlock(Avatars.FairyIdx));
		Assert.Empty(EngineHost.Exceptions);
	}
}
