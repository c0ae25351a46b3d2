/*
 * Drives the game's stats, analytics, leaderboard, achievement and sign-in paths through
 * EventManager events, then checks what is saved, reported and shown. Boot stores the mode and
 * platform, runs Settings.Init, and adds Stats. ScoreAndPlayer supplies the tagged player and the
 * Score that reports knockouts. Run fires one game in the order the game fires it. Canvas builds
 * the main canvas inactive, wires its prefab fields, then activates it and runs a frame, so every
 * menu prefab must be ready before Canvas is called.
 */
using System.Linq;
using Crystal;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

public class StatsTests
{
	public StatsTests() { Host.Fresh(); }

	// Start-up in the given mode and platform, with the scene's Stats component.
	private static void Boot(GameMode mode, RuntimePlatform platform)
	{
		// The mode is stored as its int before Settings.Init, so it is in place at start-up.
		PlayerPrefs.SetInt("ffc41000", (int)mode);
		Application.platform = platform;
		Settings.Init();
		new GameObject("Stats").AddComponent<Stats>();
	}

	// The game menu's score text, following the scene's player.
	private static Transform ScoreAndPlayer()
	{
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		// Score needs Text and LayoutElement on its object. Its three wired fields are fresh
		// standalone objects.
		Score score = new GameObject("Score", typeof(Text), typeof(LayoutElement)).AddComponent<Score>();
		Host.Set(score, "TxtHighScore", new GameObject("TxtHighScore").AddComponent<Text>());
		Host.Set(score, "LocHighScore", new GameObject("LocHighScore", typeof(Text)).AddComponent<LocText>());
		Host.Set(score, "TopLeftTween", new GameObject("TopLeft", typeof(RectTransform), typeof(CanvasGroup)).AddComponent<TweenCollection>());
		return player.transform;
	}

	// One run in the order the game fires it: PlayBuy's PrePlay, Play and Game; the player's jumps and
	// victories while the clock runs; a knockout at distance x (Score reports it), its source; game over.
	private static void Run(Transform player, int jumps, int victories, float x, string source, int tenths)
	{
		EventManager.FirePrePlay();
		EventManager.FirePlay();
		EventManager.FireGame();
		for (int i = 0; i < jumps; i++) { EventManager.FireJump(); }
		for (int i = 0; i < victories; i++) { EventManager.FireVictory(); }
		// Each frame advances 0.1 s, so 55 frames give about 5.5 s survived and 30 frames about 3
		// s.
		EngineHost.Frames(tenths, 0.1f);
		// The position is set just before the knockout, and Score takes x as the run's distance.
		player.position = new Vector3(x, 0f, 0f);
		EventManager.FireKnockout();
		EventManager.FireKnockoutDetailed(new KnockoutEventArgs(source));
		EventManager.FireGameOver();
	}

	// The Main scene's canvas with its main menu, modal message and the prefabs the menus named.
	private static MainCanvas Canvas(params (string field, Component prefab)[] prefabs)
	{
		new GameObject("MainCamera", typeof(Camera)).tag = "MainCamera";
		GameObject mainMenu = EngineHost.Prefab("MainMenu", null, typeof(RectTransform));
		MainMenu mnu = mainMenu.AddComponent<MainMenu>();
		Host.Set(mnu, "TfmTitle", mainMenu.transform);
		Host.Set(mnu, "ImgMode", mainMenu.AddComponent<Image>());
		GameObject modeText = EngineHost.Prefab("TxtMode", null, typeof(Text), typeof(LocText));
		modeText.transform.SetParent(mainMenu.transform);
		Host.Set(mnu, "LocMode", modeText.GetComponent<LocText>());
		GameObject modal = EngineHost.Prefab("ModalMsgMenu", null, typeof(RectTransform));
		ModalMsgMenu modalMenu = modal.AddComponent<ModalMsgMenu>();
		Host.Set(modalMenu, "TxtTitle", modal.AddComponent<Text>());
		GameObject body = EngineHost.Prefab("TxtBody", null, typeof(Text), typeof(Scrollbar));
		body.transform.SetParent(modal.transform);
		Host.Set(modalMenu, "TxtBody", body.GetComponent<Text>());
		Host.Set(modalMenu, "ScbBody", body.GetComponent<Scrollbar>());
		GameObject canvas = new GameObject("MainCanvas", typeof(RectTransform));
		canvas.SetActive(false);
		canvas.tag = "MainCanvas";
		canvas.AddComponent<CanvasScaler>();
		MainCanvas mainCanvas = canvas.AddComponent<MainCanvas>();
		Host.Set(mainCanvas, "PfbMainMenu", mnu);
		Host.Set(mainCanvas, "PfbModalMsgMenu", modalMenu);
		foreach ((string field, Component prefab) p in prefabs) { Host.Set(mainCanvas, p.field, p.prefab); }
		// Activating only after wiring means MainCanvas wakes with every prefab set. The frame
		// that follows lets its start-up run.
		canvas.SetActive(true);
		EngineHost.Frame();
		return mainCanvas;
	}

	private static T Prefab<T>(params System.Type[] types) where T : Component
	{
		// Components are added as RectTransform, the given types, then T. The prefab is named
		// after T.
		return EngineHost.Prefab(typeof(T).Name, null, types.Prepend(typeof(RectTransform)).Append(typeof(T)).ToArray()).GetComponent<T>();
	}

	[Fact]
	public void TwoGameOversSumIntoTheStatsMenu()
	{
		Boot(GameMode.Endless, RuntimePlatform.LinuxEditor);
		Transform player = ScoreAndPlayer();
		// The two runs sum to 5 jumps and 3 victories. Distances 20.5 + 12 show as 32, and 5.5 +
		// 6.0 s shows as 11s. The high score is 20, from the longer run. Only the first nine lines
		// are compared.
		Run(player, 3, 1, 20.5f, "crusher", 55);
		Run(player, 2, 2, 12f, "bigball", 60);
		StatsMenu pfbStats = Prefab<StatsMenu>(typeof(Text));
		Host.Set(pfbStats, "TxtStats", pfbStats.GetComponent<Text>());
		MainCanvas canvas = Canvas(("PfbStatsMenu", pfbStats));
		// ClkStats is called on a prefab that is never instantiated, and the stats menu still
		// opens on the canvas.
		Prefab<OptionsMenu>().ClkStats();
		string shown = canvas.GetComponentInChildren<StatsMenu>().GetComponent<Text>().text;
		Assert.Equal(new[] { "Jumps: 5", "Knockouts: 2", "Quests completed: 0", "Rewards claimed: 0", "Distance: 32",
			"Time survived: 11s", "Victories: 3", "Endless - High score: 20", "Scream - High score: 0" }, shown.Split('\n').Take(9));
		Assert.Equal(32, Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatRun)));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void EachLaunchIsCounted()
	{
		// Each Init, before and after the relaunch, adds one launch, so both the static total and
		// the saved count reach 2.
		Settings.Init();
		Host.Relaunch();
		Settings.Init();
		Assert.Equal(2, Stats.TotalLaunch);
		Assert.Equal(2, Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatLaunch)));
	}

	[Fact]
	public void EachGameOverSendsItsRunToAnalytics()
	{
		// Each game over logs one ob.gameover event carrying the knockout source, the distance as
		// an int, the victories and the mode. Thirty frames of 0.1 s give a time near 3.
		Boot(GameMode.Scream, RuntimePlatform.LinuxEditor);
		Transform player = ScoreAndPlayer();
		Run(player, 1, 0, 9f, "crusher", 30);
		Run(player, 0, 1, 4f, "bigball", 20);
		AnalyticsEvent[] overs = Analytics.Events.Where(e => e.Name == "ob.gameover").ToArray();
		Assert.Equal(new object[] { "crusher", "bigball" }, overs.Select(e => e.Data["reason"]));
		Assert.Equal(new object[] { 9, 4 }, overs.Select(e => e.Data["run"]));
		Assert.Equal(new object[] { 0, 1 }, overs.Select(e => e.Data["victories"]));
		Assert.All(overs, e => Assert.Equal("scream", e.Data["mode"]));
		Assert.InRange((float)overs[0].Data["time"], 2.9f, 3.1f);
	}

	[Theory]
	[InlineData(GameMode.Endless, "LEADERBOARD_ID_ENDLESS")]
	[InlineData(GameMode.Scream, "LEADERBOARD_ID_SCREAM")]
	public void ANewBestIsPostedToTheBoardCompeteMenuReads(GameMode mode, string board)
	{
		Social.ArmSignIn(true, "Ann", "ann-1");
		Boot(mode, RuntimePlatform.IPhonePlayer);
		Transform player = ScoreAndPlayer();
		// Only the first run's 20 is reported, because the second run's 10 is not a new best.
		Run(player, 0, 0, 20f, "crusher", 60);
		Run(player, 0, 0, 10f, "crusher", 60);
		Assert.Equal(new[] { (board, 20L) }, Social.ReportedScores.Select(s => (s.leaderboardID, s.value)));
		CompeteMenu pfbCompete = Prefab<CompeteMenu>(typeof(Text));
		Host.Set(pfbCompete, "TxtCompetitors", pfbCompete.GetComponent<Text>());
		Canvas(("PfbCompete", pfbCompete));
		// A GameOver-tagged object exists before FireCompete. The compete menu then lists the
		// single reported score as rank, score and name.
		new GameObject("GameOverMenu").tag = "GameOver";
		EventManager.FireCompete();
		EngineHost.Frame();
		Assert.Equal("1. 20 Ann", Object.FindObjectOfType<CompeteMenu>().GetComponent<Text>().text);
		Assert.Empty(EngineHost.Exceptions);
	}

	// The scene's sign-in button, started on the platform with auto sign-in off.
	private static SignInOut SignButton(RuntimePlatform platform, out LocText label)
	{
		// Auto sign-in is set off before start-up. A Versus object tagged Versus exists before the
		// button is added.
		PlayerPrefs.SetInt("ffc08000", 0);
		Settings.Xiaomi = false;
		Boot(GameMode.Endless, platform);
		new GameObject("Versus").AddComponent<Versus>().tag = "Versus";
		SignInOut sign = Host.Add<SignInOut>();
		Host.Set(sign, "BtnSign", sign.gameObject.AddComponent<Button>());
		Host.Set(sign, "ImgSign", sign.gameObject.AddComponent<Image>());
		label = new GameObject("Label", typeof(Text)).AddComponent<LocText>();
		Host.Set(sign, "LocSign", label);
		// This frame lets the button's start-up set its label to match the signed-out state.
		EngineHost.Frame();
		return sign;
	}

	[Fact]
	public void SignInOutButtonSignsInThenOut()
	{
		Social.ArmSignIn(true, "Ann", "ann-1");
		LocText label;
		SignInOut sign = SignButton(RuntimePlatform.Android, out label);
		Assert.Equal("Sign in", label.GetComponent<Text>().text);
		// Before sign-in the network player name is a generated "Player " name. Signing in
		// replaces it with the account name, and signing out brings a generated one back.
		Assert.StartsWith("Player ", PhotonNetwork.playerName);

		sign.ClkSign();
		// Thirty-five frames of 0.1 s give the sign-in stub 3.5 s to answer.
		EngineHost.Frames(35, 0.1f);
		Assert.True(SocialManager.IsAuth);
		Assert.Equal("Ann", PhotonNetwork.playerName);
		Assert.Equal("Sign out", label.GetComponent<Text>().text);

		sign.ClkSign();
		EngineHost.Frames(35, 0.1f);
		Assert.False(SocialManager.IsAuth);
		Assert.StartsWith("Player ", PhotonNetwork.playerName);
		Assert.Equal("Sign in", label.GetComponent<Text>().text);
		Assert.Equal(0, PlayerPrefs.GetInt("ffc08000"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void OnIosARefusedSignInOffersSignInAgainAndASignInRemovesTheButton()
	{
		LocText label;
		// Sign-in is not armed yet, so the first attempt is refused. Once armed, the second
		// attempt succeeds and the button's object is destroyed, which Unity's == operator reports
		// as null.
		SignInOut sign = SignButton(RuntimePlatform.IPhonePlayer, out label);
		sign.ClkSign();
		EngineHost.Frames(35, 0.1f);
		Assert.False(SocialManager.IsAuth);
		Assert.Equal("Sign in", label.GetComponent<Text>().text);

		Social.ArmSignIn(true, "Ann", "ann-1");
		sign.ClkSign();
		EngineHost.Frames(35, 0.1f);
		Assert.True(SocialManager.IsAuth);
		Assert.True(sign == null);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(RuntimePlatform.IPhonePlayer, 0)]
	[InlineData(RuntimePlatform.LinuxEditor, 1)]
	public void ARefusedAutoSignInLeavesThePlayerSignedOut(RuntimePlatform platform, int autoSignIn)
	{
		// Sign-in is not armed. On the iPhone player the auto sign-in pref ends at 0; in the
		// editor it keeps the default of 1 read here. No achievement progress is sent while signed
		// out.
		Boot(GameMode.Endless, platform);
		EventManager.FireReward(new RewardEventArgs("freegift"));
		Assert.False(SocialManager.IsAuth);
		Assert.Equal(autoSignIn, PlayerPrefs.GetInt("ffc08000", 1));
		Assert.StartsWith("Player ", SocialManager.GetUsername());
		Assert.Empty(Social.ReportedProgress);
	}

	[Fact]
	public void ARewardReportsStatsAchievementsToTheSignedInPlayer()
	{
		Social.ArmSignIn(true);
		Boot(GameMode.Endless, RuntimePlatform.IPhonePlayer);
		EventManager.FireReward(new RewardEventArgs("freegift"));
		// The free gift reports two achievements with these percentages, in this order.
		Assert.Equal(new[] { (KeyGPGS.AchFreeGift, 10.0), (KeyGPGS.AchReward, 2.0) },
			Social.ReportedProgress.Select(a => (a.id, a.percentCompleted)));
	}

	[Fact]
	public void OnlyKnownAchievementsWhoseProgressRisesAreSent()
	{
		Social.ArmSignIn(true);
		Boot(GameMode.Endless, RuntimePlatform.IPhonePlayer);
		EventManager.FireReward(new RewardEventArgs("quest"));
		EventManager.FireReward(new RewardEventArgs("quest"));
		EventManager.FireReward(new RewardEventArgs("winprize"));
		EventManager.FireKnockoutDetailed(new KnockoutEventArgs("crusher"));
		EventManager.FireKnockoutDetailed(new KnockoutEventArgs("crusher"));
		SocialManager.ReportAchievement("ACHIEVEMENT_ID_NOBODY_REPORTS", 100.0, false);
		// Progress is sent only when it rises. The two quests give AchQuest1 100 once, AchQuest2
		// 10 then 20, and AchReward 2 then 4. Winprize adds nothing, the second crusher knockout
		// resends nothing, and the unknown id is dropped.
		Assert.Equal(new[]
		{
			(KeyGPGS.AchQuest1, 100.0), (KeyGPGS.AchQuest2, 10.0), (KeyGPGS.AchReward, 2.0),
			(KeyGPGS.AchQuest2, 20.0), (KeyGPGS.AchReward, 4.0), ("ACHIEVEMENT_ID_CRUSHER", 100.0)
		}, Social.ReportedProgress.Select(a => (a.id, a.percentCompleted)));
	}

	[Fact]
	public void CreditsLinksOpenTheirAddress()
	{
		CreditsMenu pfbCredits = Prefab<CreditsMenu>();
		// The credits panel is the prefab's own transform. Each credit is either a text line or a
		// button with a Label child.
		Host.Set(pfbCredits, "PnlCreditItems", pfbCredits.transform);
		Host.Set(pfbCredits, "PfbTxtCredit", EngineHost.Prefab("TxtCredit", null, typeof(Text)).GetComponent<Text>());
		GameObject btn = EngineHost.Prefab("BtnCredit", null, typeof(RectTransform), typeof(Button), typeof(LayoutElement));
		EngineHost.Prefab("Label", null, typeof(Text)).transform.SetParent(btn.transform);
		Host.Set(pfbCredits, "PfbBtnCredit", btn.GetComponent<Button>());
		MainCanvas canvas = Canvas(("PfbCreditsMenu", pfbCredits));
		Prefab<OptionsMenu>().ClkCredits();
		Button[] links = canvas.GetComponentInChildren<CreditsMenu>().GetComponentsInChildren<Button>();
		// Four link buttons are built. Invoking the second one records its address in
		// Application.LastUrl.
		Assert.Equal(4, links.Length);
		links[1].onClick.Invoke();
		Assert.Equal("http://www.caseymarlowmusic.example", Application.LastUrl);
		Assert.Empty(EngineHost.Exceptions);
	}
}
