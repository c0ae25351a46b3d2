/*
 * Exercises Versus mode end to end against a simulated engine and Photon host. Each test calls
 * Build to make the scene, then drives the menus or delivers fake network events, usually through
 * Ante or MatchAndStart. It then checks the room properties, the RPCs sent, the coin total and the
 * saved coin value. The static fields are the only state shared between the helpers and the tests,
 * and every test ends by requiring that the engine host logged no exceptions.
 */
using System.Linq;
using Crystal;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class VersusTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so Host.Fresh runs before every test; the static
	/// fields are only overwritten by Build and MatchAndStart, never cleared.
	/// </summary>
	public VersusTests() { Host.Fresh(); }

	/// <summary>
	/// Set by Build; tests pass its photonView to ReceiveRpc to deliver RPCs to this Versus
	/// component.
	/// </summary>
	private static Versus Vs;
	/// <summary>
	/// Read in child order: index 0 and 1 are the P1 and P2 names, then the P1 ante, the P2 ante
	/// and the pot, because the root holds no Text and the children are made in that order.
	/// </summary>
	private static Text[] MatchedTexts;

	// The run's scene in Versus mode with the saved coins and avatar, plus what Versus needs: the Versus object
	// (tag Versus, a scene PhotonView), the canvas's ante and matching menus, and the menus and player PUN instantiates.
	private static void Build(int coins, int avatarIdx = 0)
	{
		PlayerPrefs.SetInt("ffc41000", (int)GameMode.Versus);
		PlayerPrefs.SetString("ffc20000", Crypto.EncryptInt32(coins));
		PlayerPrefs.SetString("ffc10000", Crypto.EncryptInt32(avatarIdx));
		GameObject vs = new GameObject("Versus");
		// Kept inactive so that Versus's Awake and OnEnable wait until the tag and view ID are set
		// and RunScene.Build has made the scene.
		vs.SetActive(false);
		vs.tag = "Versus";
		vs.AddComponent<PhotonView>().viewID = 1;
		Vs = vs.AddComponent<Versus>();
		RunScene.Build();
		vs.SetActive(true);

		GameObject ante = EngineHost.Prefab("AnteMenu", null, typeof(RectTransform), typeof(CanvasGroup), typeof(TweenCollection));
		AnteMenu am = ante.AddComponent<AnteMenu>();
		Host.Set(am, "EvtBack", new UnityEvent());
		Host.Set(am, "TwnCol", ante.GetComponent<TweenCollection>());
		// Buttons are made in ante order 0 to 2, each with its own Text, and the theory below
		// reads them back in that same order.
		for (int i = 0; i < 3; i++)
		{
			GameObject btn = RunScene.Child(ante, "BtnAnte" + i, typeof(RectTransform), typeof(Button), typeof(Text));
			Host.Set(am, "BtnAnte" + i, btn.GetComponent<Button>());
			Host.Set(am, "TxtAnte" + i, btn.GetComponent<Text>());
		}
		Host.Set(RunScene.Canvas, "PfbAnteMenu", am);

		GameObject matching = EngineHost.Prefab("MatchingMenu", null, typeof(RectTransform), typeof(CanvasGroup), typeof(TweenCollection));
		matching.tag = "MatchingMenu";
		MatchingMenu mm = matching.AddComponent<MatchingMenu>();
		Host.Set(mm, "BtnCancel", RunScene.Child(matching, "BtnCancel", typeof(RectTransform), typeof(Button)).GetComponent<Button>());
		Host.Set(RunScene.Canvas, "PfbMatchingMenu", mm);

		// Registered under the name that PhotonNetwork instantiates, with its own PhotonView, so
		// the host can create the menu on either side.
		GameObject matched = EngineHost.Prefab("PnlMatchedMenu", "PnlMatchedMenu", typeof(RectTransform), typeof(CanvasGroup), typeof(TweenCollection), typeof(PhotonView));
		MatchedMenu md = matched.AddComponent<MatchedMenu>();
		foreach (string f in new[] { "TxtNameP1", "TxtNameP2", "TxtAnteP1", "TxtAnteP2", "TxtPot" })
		{
			Host.Set(md, f, RunScene.Child(matched, f, typeof(RectTransform), typeof(Text)).GetComponent<Text>());
		}
		Host.Set(md, "ClpCoin", new[] { new AudioClip { name = "Coin" } });

		EngineHost.Prefab("PlayerNet", "PlayerNet", typeof(PhotonView), typeof(PlayerNet));
	}

	private static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

	private static int SavedCoins() { return Crypto.DecryptInt32(PlayerPrefs.GetString("ffc20000")); }

	/// <summary>
	/// Runs at most 600 frames, about 20 seconds at the default step, and stops as soon as done
	/// holds; a timeout is not a failure here, and the asserts that follow catch it.
	/// </summary>
	private static void FramesUntil(System.Func<bool> done, float dt = 1f / 30f)
	{
		for (int i = 0; i < 600 && !done(); i++) { EngineHost.Frame(dt); }
	}

	// PlayBuy in Versus mode outside a room opens the ante menu; its button for anteId starts matchmaking.
	private static void Ante(int anteId)
	{
		RunScene.PlayBuy.ClkPlayBuy();
		EngineHost.Frame();
		Find<AnteMenu>().BtnAnte(anteId);
		// Ends either in a room or when the matching menu has closed, for example after a refusal
		// before connecting.
		FramesUntil(() => PhotonNetwork.inRoom || Find<MatchingMenu>() == null);
	}

	// In its own room (master) the test's second player joins; the matched menu counts the pot as its GUI tween
	// starts it, and the master's StartGame starts the game.
	private static PhotonPlayer MatchAndStart(int anteId)
	{
		Ante(anteId);
		// The rival joins the room that Ante created, which makes the local client the master.
		PhotonPlayer rival = PhotonNetwork.AddRemotePlayer("Rival");
		MatchedMenu matched = Find<MatchedMenu>();
		MatchedTexts = matched.GetComponentsInChildren<Text>();
		bool game = false;
		EventManager.OnGame += () => game = true;
		matched.AnimateAnte();
		FramesUntil(() => game);
		// Two more frames pass after OnGame so that start-of-game work has run before the caller
		// asserts.
		EngineHost.Frames(2);
		return rival;
	}

	/// <summary>
	/// An ante is enabled only when the coins cover its amount: 250 coins enables 100 and 250 but
	/// not 500, and 99 enables none. Opening the menu never connects.
	/// </summary>
	[Theory]
	[InlineData(99, false, false, false)]
	[InlineData(250, true, true, false)]
	[InlineData(500, true, true, true)]
	public void TheAnteMenuEnablesOnlyTheAntesTheCoinsCover(int coins, bool a100, bool a250, bool a500)
	{
		Build(coins);
		RunScene.PlayBuy.ClkPlayBuy();
		EngineHost.Frame();

		AnteMenu menu = Find<AnteMenu>();
		Assert.Equal(new[] { a100, a250, a500 }, menu.GetComponentsInChildren<Button>().Select(b => b.interactable));
		Assert.Equal(new[] { "100", "250", "500" }, menu.GetComponentsInChildren<Text>().Select(t => t.text));
		Assert.False(PhotonNetwork.connected);
		Assert.Empty(EngineHost.Exceptions);
	}

	/// <summary>
	/// Ante id 1 is 250. The start takes 250 of 600, leaving 350, and the pot is 2 × 250 = 500.
	/// After AnimateAnte both ante texts have counted down to "0". Winning adds the pot: 350 + 500
	/// = 850, and the saved value matches.
	/// </summary>
	[Fact]
	public void AClientWith600CoinsMatchesAt250PaysItAtTheStartAndWinsThePotOnTheOthersKnockout()
	{
		Build(600);
		PhotonPlayer rival = MatchAndStart(1);

		Assert.Equal(Settings.VersionStr, PhotonNetwork.gameVersion);
		Assert.Equal(1, PhotonNetwork.room.CustomProperties["a"]);
		Assert.Equal(2, PhotonNetwork.room.MaxPlayers);
		Assert.False(PhotonNetwork.room.IsOpen);
		Assert.Null(Find<MatchingMenu>());
		Assert.Equal(250, Versus.CurrAnte);
		Assert.Equal("Rival", MatchedTexts[1].text);
		Assert.Equal(new[] { "0", "0", "500" }, MatchedTexts.Skip(2).Select(t => t.text));
		Assert.Equal(new[] { "ShowMatched", "StartGame" }, PhotonNetwork.SentRpcs.Select(r => r.MethodName));
		Assert.Equal(1, PhotonNetwork.SentRpcs[0].Parameters[0]);
		Assert.True(MainCanvas.IsGameplay);
		Assert.Equal(350, Coins.Total);
		Assert.Equal(350, SavedCoins());

		// A WinPot RPC from the rival reports the rival's own knockout.
		PhotonNetwork.ReceiveRpc(Vs.photonView, "WinPot", rival);

		Assert.Equal(850, Coins.Total);
		Assert.Equal(850, SavedCoins());
		// A second report (the rival revived and fell again) pays nothing more.
		PhotonNetwork.ReceiveRpc(Vs.photonView, "WinPot", rival);
		Assert.Equal(850, Coins.Total);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AKnockedOutClientReportsItToTheOtherSideAndIsPaidNothingAfter()
	{
		Build(600);
		PhotonPlayer rival = MatchAndStart(1);
		RunScene.Touch(true);
		// A damage trigger 2 units ahead and 0.5 up lies in the running player's path. The loop
		// stops at OnKnockout or after 300 runs.
		GameObject damage = new GameObject("Damage", typeof(BoxCollider));
		damage.GetComponent<BoxCollider>().isTrigger = true;
		damage.transform.position = RunScene.Player.transform.position + new Vector3(2f, 0.5f, 0);
		damage.AddComponent<DamageTrigger>();
		bool knockout = false;
		EventManager.OnKnockout += () => knockout = true;
		for (int i = 0; i < 300 && !knockout; i++) { RunScene.Run(1); }

		SentRpc report = PhotonNetwork.SentRpcs.Last();
		Assert.Equal("WinPot", report.MethodName);
		Assert.Equal(PhotonTargets.Others, report.Target);
		Assert.Same(Vs.photonView, report.View);
		// The loser clears CurrAnte to 0, so the rival's later report adds nothing and the coins
		// stay at 350.
		Assert.Equal(0, Versus.CurrAnte);

		// The rival falls later and reports too: the pot was already won.
		PhotonNetwork.ReceiveRpc(Vs.photonView, "WinPot", rival);
		Assert.Equal(350, Coins.Total);
		Assert.Empty(EngineHost.Exceptions);
	}

	/// <summary>
	/// A client joins when the waiting room's ante id is at or below its choice: 0 ≤ 2 and 1 ≤ 1
	/// join. With 2 &gt; 1 it creates its own room at ante 1 and becomes master, and MatchFound
	/// stays false.
	/// </summary>
	[Theory]
	[InlineData(0, 2, true)]
	[InlineData(1, 1, true)]
	[InlineData(2, 1, false)]
	public void MatchmakingJoinsARoomAtOrBelowTheChosenAnteElseCreatesOneAtIt(int roomAnte, int chosen, bool joins)
	{
		Build(600);
		Room waiting = PhotonNetwork.AddRemoteRoom(null, new ExitGames.Client.Photon.Hashtable { { "a", roomAnte } }, 2, "Rival");
		Ante(chosen);

		Assert.Equal(joins, PhotonNetwork.room == waiting);
		Assert.Equal(joins ? roomAnte : chosen, PhotonNetwork.room.CustomProperties["a"]);
		Assert.Equal(!joins, PhotonNetwork.isMasterClient);
		Assert.Equal(joins, (bool)Host.Get(Find<MatchingMenu>(), "MatchFound"));
		Assert.Empty(EngineHost.Exceptions);
	}

	/// <summary>
	/// Picking 500 but joining a room at ante 0 means playing for 100, taken from the master's
	/// ShowMatched parameter. The matched menu appears only when the master's instantiate arrives.
	/// The start leaves 600 − 100 = 500, and the joiner itself sends no RPC.
	/// </summary>
	[Fact]
	public void AJoinerTakesTheMastersAnteAndStartsOnItsSeed()
	{
		Build(600);
		PhotonNetwork.AddRemoteRoom(null, new ExitGames.Client.Photon.Hashtable { { "a", 0 } }, 2, "Rival");
		Ante(2);
		PhotonPlayer master = PhotonNetwork.masterClient;

		PhotonNetwork.ReceiveRpc(Vs.photonView, "ShowMatched", master, 0);
		Assert.Equal(100, Versus.CurrAnte);
		Assert.Null(Find<MatchedMenu>());
		PhotonNetwork.ReceiveInstantiate(master, "PnlMatchedMenu", Vector3.zero, Quaternion.identity, null);
		EngineHost.Frame();
		Assert.Null(Find<MatchingMenu>());
		Assert.Equal("100", Find<MatchedMenu>().GetComponentsInChildren<Text>()[2].text);
		bool game = false;
		EventManager.OnGame += () => game = true;
		PhotonNetwork.ReceiveRpc(Vs.photonView, "StartGame", master, 1234);
		FramesUntil(() => game);

		Assert.Equal(500, Coins.Total);
		Assert.Empty(PhotonNetwork.SentRpcs);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void MatchmakingRefusesAnAvatarNotOwned()
	{
		// Avatar index 5 is not unlock-owned. FireAnte opens the ante menu directly, without
		// PlayBuy.
		Build(600, 5);
		EventManager.FireAnte();
		EngineHost.Frame();
		Find<AnteMenu>().BtnAnte(0);
		FramesUntil(() => Find<MatchingMenu>() == null);

		Assert.False(Avatars.IsUnlockOwned(Avatars.Idx));
		// Text 1 of the modal is its message, so matchmaking ends in an error modal and never
		// connects.
		Assert.Contains(Object.FindObjectsOfType<ModalMsgMenu>(), m => m.GetComponentsInChildren<Text>()[1].text == Loc.Get("ErrOcc"));
		Assert.False(PhotonNetwork.connected);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void PlayerNetFollowsThePlayerAndStreamsRunningToTheRivalsCopyOfItsAvatar()
	{
		Build(600);
		PhotonPlayer rival = MatchAndStart(1);
		RunScene.Touch(true);
		RunScene.Run(30);

		PlayerNet mine = Find<PlayerNet>();
		Assert.Equal("PlayerNetLocal", mine.name);
		// The local copy's instantiation data carries the avatar index saved by Build.
		Assert.Equal(new object[] { 0 }, mine.photonView.instantiationData);
		Assert.Equal(RunScene.Player.transform.position, mine.transform.position);
		// Serialization from the local copy fills a write stream that is then fed to the rival's
		// copy as a read stream.
		PhotonStream write = new PhotonStream(true, null);
		mine.OnPhotonSerializeView(write, new PhotonMessageInfo(PhotonNetwork.player, 0, mine.photonView));

		// The remote copy, built with avatar 3, has no Rigidbody; its first child's Animator takes
		// the Running flag from the stream.
		GameObject theirs = PhotonNetwork.ReceiveInstantiate(rival, "PlayerNet", Vector3.zero, Quaternion.identity, new object[] { 3 });
		Assert.Equal("PlayerNetRemote", theirs.name);
		Animator model = theirs.transform.GetChild(0).GetComponent<Animator>();
		Assert.Null(theirs.GetComponentInChildren<Rigidbody>());
		theirs.GetComponent<PlayerNet>().OnPhotonSerializeView(new PhotonStream(false, write.ToArray()), new PhotonMessageInfo(rival, 0, theirs.GetComponent<PhotonView>()));
		Assert.Equal(RunScene.Player.GetComponent<Animator>().GetBool(Animator.StringToHash("Running")), model.GetBool(Animator.StringToHash("Running")));
		Assert.True(model.GetBool(Animator.StringToHash("Running")));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void RestartOrAModeChangeLeavesTheRoom(bool restart)
	{
		Build(600);
		MatchAndStart(1);
		if (restart) { EventManager.FireRestart(); }
		else { EventManager.FireMode(new ModeEventArgs(GameMode.Endless)); }
		EngineHost.Frames(2);

		Assert.False(PhotonNetwork.inRoom);
		Assert.Null(Find<PlayerNet>());
		// Restart clears CurrAnte to 0, while a mode change leaves the room but keeps the 250.
		Assert.Equal(restart ? 0 : 250, Versus.CurrAnte);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void CancelWhileMatchingLeavesTheRoom()
	{
		Build(600);
		Ante(0);
		Assert.True(PhotonNetwork.inRoom);

		// Cancelling leaves the room but keeps the connection.
		Find<MatchingMenu>().ClkCancel();

		Assert.False(PhotonNetwork.inRoom);
		Assert.True(PhotonNetwork.connected);
		Assert.Empty(EngineHost.Exceptions);
	}
}
