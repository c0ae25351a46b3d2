/*
 * Drives the knockout, revive and game-over flow of a run against the simulated engine host. Each
 * test resets the host, saves the player's shields and knockout count, builds the run scene with
 * Build and starts it with Start. It then steps frames with the finger held until an EventManager
 * event it counts has fired. Random draws are reseeded so the revive chance resolves the same way
 * on every run. Saved values are read back through Crypto and PlayerPrefs, the way the game stores
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Crystal;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class KnockoutTests
{
	private const int Lucky = 1;   // a seed whose first draws are under the revive chance (0.333)
	private const int Unlucky = 0; // a seed whose first draw is over it

	/// <summary>
	/// xUnit constructs a new instance for every test, so the host is reset before each one.
	/// </summary>
	public KnockoutTests() { Host.Fresh(); }

	//---------------------------------------------------------------------------------------------------------
	// The run scene with what the knockout, revive and game over jobs add to it

	/// <summary>An Endless run's scene, the player's saved shields and earlier knockouts, plus the knockout camera,
	/// Revive, the revive and game-over menus and the teleport effect; then two minutes idle in the menu
	/// (the revive's ad cooldown).</summary>
	private static void Build(int shields, int pastKnockouts = 4)
	{
		// Both values are saved encrypted before the scene is built, so the game reads them on
		// startup; the first test's 4 past knockouts become 6 after two more.
		PlayerPrefs.SetString("ffc60000", Crypto.EncryptInt32(shields));
		PlayerPrefs.SetString(KeyGame.StatKO, Crypto.EncryptInt32(pastKnockouts));
		PlayerPrefs.Save();
		EngineHost.Prefab("Teleport", "VFX/Teleport", typeof(AudioSource), typeof(AudioNode));
		RunScene.Build();

		RunScene.AddGameOver();
		Host.Set(RunScene.Canvas, "PfbReviveMenu", ReviveMenuPrefab());
		// 121 one-second frames take the menu idle time past two minutes; the last test's 119f row
		// shows that two seconds less keeps the revive from being offered.
		EngineHost.Frames(121, 1f);
	}

	/// <summary>Starts the run with the shield toggle off (so no shield is equipped) and gives the player the layer its
	/// avatar prefab holds.</summary>
	private static Player Start()
	{
		// Fired before RunScene.Start, so the run begins with the toggle already off.
		EventManager.FireShield(new ShieldEventArgs(false));
		RunScene.Start();
		// The player is read only after Start, once the run has created it.
		Player p = RunScene.Player;
		p.gameObject.layer = Layers.Player;
		return p;
	}

	private static ReviveMenu ReviveMenuPrefab()
	{
		// Builds the revive menu that the canvas instantiates: the ad and shield buttons and its
		// tween collection. The tween-out finishing calls Deactivate, and the back event runs the
		// tween-outs, so going back reaches Deactivate only through the tweens.
		GameObject menu = EngineHost.Prefab("ReviveMenu", null, typeof(RectTransform), typeof(AudioSource), typeof(TweenCollection));
		ReviveMenu rm = menu.AddComponent<ReviveMenu>();
		Host.Set(rm, "BtnAd", RunScene.Child(menu, "BtnAd", typeof(RectTransform), typeof(Button)).GetComponent<Button>());
		Host.Set(rm, "BtnShield", RunScene.Child(menu, "BtnShield", typeof(RectTransform), typeof(Button)).GetComponent<Button>());
		TweenCollection tc = menu.GetComponent<TweenCollection>();
		Host.Set(rm, "TwnCol", tc);
		UnityEventTools.AddPersistentListener(tc.OutEvent, rm.Deactivate);
		UnityEvent back = new UnityEvent();
		UnityEventTools.AddPersistentListener(back, tc.RunTweenOuts);
		Host.Set(rm, "EvtBack", back);
		return rm;
	}

	private static T Shown<T>() where T : Component
	{
		// GetComponentInChildren returns only active components, so this is null once the menu has
		// gone, which the knockout test checks for the knockout menu.
		return RunScene.Canvas.GetComponentInChildren<T>();
	}

	private static GameObject At(string name, float x, params Type[] components)
	{
		// The BoxCollider always comes first and the extra component types follow it; the box is a
		// trigger at height 0.5.
		GameObject go = RunScene.Child(RunScene.StartAreaPrefab, name, new[] { typeof(BoxCollider) }.Concat(components).ToArray());
		go.GetComponent<BoxCollider>().isTrigger = true;
		go.transform.position = new Vector3(x, 0.5f, 0);
		return go;
	}

	/// <summary>Runs (finger held) until the job's event has fired.</summary>
	private static void RunUntil(Func<bool> done, int frames = 3000)
	{
		// done is checked before every frame and again in the assert, so an event that has already
		// fired costs no frames, and one that never fires fails after 3000 frames instead of
		// hanging.
		for (int i = 0; i < frames && !done(); i++) { RunScene.Run(1); }
		Assert.True(done());
	}

	//---------------------------------------------------------------------------------------------------------
	// The jobs

	[Fact]
	public void AKnockedOutRunIsRevivedOnceWithAShieldThenEndsInGameOverWithItsStatsSaved()
	{
		// One shield lets the damage trigger at x 40 bring a revive offer; the revive point at x
		// 20 is where the player comes back.
		Build(1);
		At("RevivePos", 20f, typeof(RevivePosTrigger));
		At("Damage", 40f, typeof(DamageTrigger));
		int offers = 0, revives = 0, overs = 0;
		List<int> scores = new List<int>();
		EventManager.OnScore += e => scores.Add(e.Score);
		EventManager.OnReviveOffer += () => offers++;
		EventManager.OnRevive += () => revives++;
		EventManager.OnGameOver += () => overs++;
		// Reseeding at each return to full speed means every revive check draws from the start of
		// the Lucky sequence, whatever was drawn before it.
		EventManager.OnTimeScale += e => { if (e.To == 1f) { UnityEngine.Random.InitState(Lucky); } };
		Player p = Start();
		RunScene.Touch(true);

		RunUntil(() => offers == 1);
		Assert.Equal(1, Shields.Total);
		// Paying with the shield uses it up (1 to 0), puts the player back at x 20 and ends the
		// ragdoll.
		Shown<ReviveMenu>().PayShield();
		RunUntil(() => revives == 1);
		Assert.Equal(0, Shields.Total);
		Assert.Equal(20f, p.transform.position.x, 3);
		Assert.False(p.GetComponent<PlayerRagdoll>().IsRagdolled);

		// The second knockout at x 40 ends the game with no second offer, because this game's
		// claim already counts (the claimed-already row of the last test). One score is reported
		// per knockout, and the second lands at about 40.
		RunUntil(() => overs == 1);
		Assert.Equal(1, offers);
		Assert.Equal(2, scores.Count);
		Assert.InRange(scores[1], 39, 40);
		// Sixty frames let the game-over menu bring in its incentives before they are listed.
		EngineHost.Frames(60);
		Assert.Equal(new[] { "FreeGift", "WinPrize" }, Shown<GameOverMenu>().GetComponentsInChildren<Incentive>().Select(i => i.GetType().Name));
		Shown<GameOverMenu>().ClkRestart();
		EngineHost.Frame();
		// Restarting clears the claim count for the next game.
		Assert.Equal(0, Revive.Claims);
		Assert.NotNull(Shown<MainMenu>());
		Assert.Empty(EngineHost.Exceptions);

		// Reloading means these reads come from what was saved: shields 1 to 0, knockouts 4 + 2 =
		// 6, one revive, the last run equal to the second score, and the high score the larger
		// score.
		PlayerPrefs.Reload();
		Assert.Equal(0, Crypto.DecryptInt32(PlayerPrefs.GetString("ffc60000")));
		Assert.Equal(6, Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatKO)));
		Assert.Equal(1, Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatRevive)));
		Assert.Equal(scores[1], Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatRun)));
		Assert.Equal(scores.Max(), Score.GetHighScore(GameMode.Endless));
	}

	/// <summary>An obstacle of the given knockout source in the starting area at x 35, met by the running player as
	/// physics would deliver it.</summary>
	private static Action Obstacle(string source)
	{
		// Each source builds its obstacle at x 35 and returns an action the test calls after every
		// frame. The crusher and the challenge end are triggers and need nothing more. The big
		// ball's collision has to be sent by hand through BallHit.
		const float x = 35f;
		switch (source)
		{
			case "crusher":
				GameObject crusher = At("Crusher", x, typeof(Rigidbody), typeof(DamageTrigger));
				Host.Set(crusher.AddComponent<Obstacle>(), "RscMesh", ObstacleRsc.Crusher);
				return () => { };
			case "bigball":
				GameObject ball = RunScene.Child(RunScene.StartAreaPrefab, "BigBall", typeof(Rigidbody), typeof(SphereCollider));
				ball.transform.position = new Vector3(x, 0.5f, 0);
				Host.Set(ball.AddComponent<Obstacle>(), "RscMesh", ObstacleRsc.BigBall);
				Host.Set(ball.AddComponent<BigBallTrigger>(), "Curve", RunScene.Linear());
				return () => BallHit(Vector3.left);
			default:
				// Any other source, here "challengeend", becomes a challenge-end trigger.
				Host.Set(At("ChallengeEnd", x, typeof(ChallengeTrigger)).GetComponent<ChallengeTrigger>(), "Type", Chal.End);
				return () => { };
		}
	}

	/// <summary>The player's body meets the big ball on the given side of it, once it has come within reach.</summary>
	private static void BallHit(Vector3 side)
	{
		BigBallTrigger ball = UnityEngine.Object.FindObjectOfType<BigBallTrigger>();
		Collider body = RunScene.Player.GetComponent<CapsuleCollider>();
		// Contact is sent only while the capsule is enabled and the player is within 0.7 of the
		// ball's centre, so from x 34.3 for a ball at 35.
		if (body.enabled && RunScene.Player.transform.position.x >= ball.transform.position.x - 0.7f)
		{
			Collision c = new Collision { collider = body };
			// For Vector3.left and a ball at 35, the contact point is 0.5 left of its centre (x
			// 34.5), with the normal pointing +x back at the player.
			c.contacts = new[] { new ContactPoint(ball.transform.position + side * 0.5f, -side, ball.GetComponent<Collider>(), body) };
			EngineHost.Send(ball, "OnCollisionEnter", c);
		}
	}

	[Theory]
	[InlineData("crusher")]
	[InlineData("bigball")]
	[InlineData("challengeend")]
	public void AKnockoutRagdollsThePlayerSavesTheScoreSlowsTimeThenEndsTheGame(string source)
	{
		// With no shield and no ad armed, no revive is offered and the knockout leads straight to
		// game over.
		Build(0);
		Action physics = Obstacle(source);
		string detailed = null;
		int over = 0;
		EventManager.OnKnockoutDetailed += e => detailed = e.Source;
		EventManager.OnGameOver += () => over++;
		Player p = Start();
		RunScene.Touch(true);
		// physics runs after every frame, so the ball's contact is sent in the frame the player
		// comes within reach.
		for (int i = 0; i < 3000 && detailed == null; i++) { RunScene.Run(1); physics(); }

		Assert.Equal(source, detailed);
		Assert.True(p.GetComponent<PlayerRagdoll>().IsRagdolled);
		// While knocked out, the controls are off and time runs at half speed; LastKO counts only
		// this knockout, and the score is saved at the obstacle (33 to 35).
		Assert.False((bool)Host.Get(p.GetComponent<PlayerControl>(), "ControlsEnabled"));
		Assert.Equal(0.5f, Time.timeScale);
		Assert.NotNull(Shown<KnockoutMenu>());
		Assert.Equal(1, Stats.LastKO);
		Assert.InRange(Score.GetHighScore(), 33, 35);
		Assert.Equal(Score.GetHighScore(), Stats.LastRun);

		RunUntil(() => over == 1);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Shown<KnockoutMenu>());
		Assert.NotNull(Shown<GameOverMenu>());
		// The 4 past knockouts plus this one.
		Assert.Equal(5, Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatKO)));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(ShowResult.Finished, 1)]
	[InlineData(ShowResult.Skipped, 0)]
	[InlineData(ShowResult.Failed, 0)]
	public void OnlyAFinishedAdPaysForARevive(ShowResult result, int revived)
	{
		Build(0);
		At("Damage", 35f, typeof(DamageTrigger));
		int offers = 0, revives = 0, overs = 0;
		EventManager.OnReviveOffer += () => offers++;
		EventManager.OnRevive += () => revives++;
		EventManager.OnGameOver += () => overs++;
		EventManager.OnTimeScale += e => { if (e.To == 1f) { UnityEngine.Random.InitState(Lucky); } };
		// Arming the result decides how PayAd's video ends.
		Advertisement.Arm(result);
		Start();
		RunScene.Touch(true);
		RunUntil(() => offers == 1);

		Shown<ReviveMenu>().PayAd();
		// Ten frames for the video to report its result.
		EngineHost.Frames(10);
		if (revived == 0)
		{
			Input.SetKey(KeyCode.Escape, true); // the player declines with the back key
			EngineHost.Frame();
		}
		// Exactly one of revive or game over ends the wait; only Finished adds to revives,
		// TotalRevive and Claims.
		RunUntil(() => revives + overs == 1);
		Assert.Equal(revived, revives);
		Assert.Equal(revived, Stats.TotalRevive);
		Assert.Equal(revived, Revive.Claims);
		// Whatever the result, the revive video is no longer ready afterwards.
		Assert.False(AdManager.IsVideoReady(AdManager.VideoReviveId));
		Assert.Empty(EngineHost.Exceptions);
	}

	/// <summary>
	/// The first row passes, and each later row changes one value from it. The thresholds it
	/// brackets are a last run of 31 offered and 30 not, 4 knockouts offered and 3 not, and 121
	/// seconds offered and 119 not.
	/// </summary>
	[Theory]
	[InlineData(1, false, 0, GameMode.Endless, false, 31, 4, 121f, Lucky, true)]
	[InlineData(0, false, 0, GameMode.Endless, false, 31, 4, 121f, Lucky, false)]  // no shield and no ad
	[InlineData(0, true, 0, GameMode.Endless, false, 31, 4, 121f, Lucky, true)]    // a ready ad pays
	[InlineData(1, false, 1, GameMode.Endless, false, 31, 4, 121f, Lucky, false)]  // claimed already this game
	[InlineData(1, false, 0, GameMode.Scream, false, 31, 4, 121f, Lucky, true)]
	[InlineData(1, false, 0, GameMode.Challenge, false, 31, 4, 121f, Lucky, true)]
	[InlineData(1, false, 0, GameMode.Challenge, true, 31, 4, 121f, Lucky, false)] // every challenge completed
	[InlineData(1, false, 0, GameMode.Versus, false, 31, 4, 121f, Lucky, false)]
	[InlineData(1, false, 0, GameMode.Endless, false, 30, 4, 121f, Lucky, false)]  // a short last run
	[InlineData(1, false, 0, GameMode.Endless, false, 31, 3, 121f, Lucky, false)]  // too few knockouts
	[InlineData(1, false, 0, GameMode.Endless, false, 31, 4, 119f, Lucky, false)]  // within the ad cooldown
	[InlineData(1, false, 0, GameMode.Endless, false, 31, 4, 121f, Unlucky, false)] // the one-in-three chance fails
	public void AReviveIsOfferedOnlyWhenEveryRuleHolds(int shields, bool ad, int claims, GameMode mode, bool challengeDone,
		int lastRun, int knockouts, float seconds, int seed, bool offered)
	{
		// Only what Revive.IsAvailable reads is set up, without a scene; the challenge value is
		// 500 when challengeDone holds and 3 otherwise.
		PlayerPrefs.SetString("ffc60000", Crypto.EncryptInt32(shields));
		PlayerPrefs.SetString(KeyGame.StatKO, Crypto.EncryptInt32(knockouts));
		PlayerPrefs.SetInt("ffc41000", (int)mode);
		PlayerPrefs.SetString("ffc15000", Crypto.EncryptInt32(challengeDone ? 500 : 3));
		Settings.Init();
		new GameObject("Stats").AddComponent<Stats>();
		new GameObject("Shields", typeof(RectTransform), typeof(Text), typeof(AudioSource)).AddComponent<Shields>();
		// A single score event makes lastRun the last run's score.
		EventManager.FireScore(new ScoreEventArgs(lastRun));
		Revive.Claims = claims;
		if (ad) { Advertisement.Arm(ShowResult.Finished); }
		// A single frame of the given seconds advances the clock that the cooldown is measured on.
		EngineHost.Frame(seconds);

		// Seeded right before the check, so the chance uses the seed's first draw.
		UnityEngine.Random.InitState(seed);
		Assert.Equal(offered, Revive.IsAvailable());
	}
}
