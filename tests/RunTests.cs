/*
 * Plays runs of a level and checks the rules under them. RunScene.Build sets up the level.
 * SpawnAt, DamageAt, At and RegisterFoe then put pickups, obstacles, triggers and the foe prefab
 * into the starting area prefab or resources before RunScene.Start begins the run. The player
 * moves by RunScene.Touch holding or releasing the screen while RunScene.Run steps frames, mostly
 * at 1/30 s, and RunTo repeats this until the player passes a given x. Results are read from
 * events hooked before Start, from statics such as Coins, Shields, Score and LevelStream, and from
 * PlayerPrefs after a Host.Relaunch.
 */
using System.Linq;
using Crystal;
using UnityEngine;
using Xunit;

public class RunTests
{
	/// <summary>
	/// Every test starts from Host.Fresh, so static totals and PlayerPrefs begin empty.
	/// </summary>
	public RunTests() { Host.Fresh(); }

	// A spawner of the pickup (through Crystal.Pool) placed in the starting area prefab.
	private static SpawnPickup SpawnAt(PickupRsc rsc, float x, float respawn = 0f)
	{
		// Registering the pickup lets the spawner's pool find its prefab. Equal RespawnMin and
		// RespawnMax fix the respawn delay at the given value, 0 by default. ActivateOnLoad has
		// the spawner start with the area.
		RunScene.RegisterPickup(rsc);
		GameObject go = RunScene.Child(RunScene.StartAreaPrefab, rsc + "Spawn");
		go.transform.position = new Vector3(x, 0.5f, 0);
		SpawnPickup sp = go.AddComponent<SpawnPickup>();
		Host.Set(sp, "Rsc", rsc);
		Host.Set(sp, "ActivateOnLoad", true);
		Host.Set(sp, "RespawnMin", respawn);
		Host.Set(sp, "RespawnMax", respawn);
		return sp;
	}

	// A destructible (or not) obstacle with a damage trigger placed in the starting area prefab.
	private static GameObject DamageAt(float x, bool indestructible = false)
	{
		GameObject go = RunScene.Child(RunScene.StartAreaPrefab, "Damage", typeof(BoxCollider));
		// As a trigger the damage box is entered rather than hit, so the player runs into it.
		go.GetComponent<BoxCollider>().isTrigger = true;
		go.transform.position = new Vector3(x, 0.5f, 0);
		go.AddComponent<DamageTrigger>().Indestructible = indestructible;
		return go;
	}

	private static void RunTo(float x)
	{
		RunScene.Touch(true);
		// The touch is held, and one frame of 1/30 s is stepped at a time. The 1000-frame cap,
		// about 33 s of play, ends the loop if the player stalls short of x, and the caller's
		// asserts then fail.
		for (int i = 0; i < 1000 && RunScene.Player.transform.position.x < x; i++) { RunScene.Run(1, 1f / 30f); }
	}

	[Fact]
	public void ClkPlayBuyStartsARunWithTheSelectedAvatar()
	{
		// Two shields are saved. At start one is put on the player, which is why ShieldActive is
		// true and Shields.Total drops to 1.
		PlayerPrefs.SetString("ffc60000", Crypto.EncryptInt32(2));
		RunScene.Build();
		bool intro = false, post = false;
		EventManager.OnIntro += () => intro = true;
		EventManager.OnPostPlay += () => post = true;
		RunScene.Start();

		Player p = RunScene.Player;
		Assert.True(intro && post && PlayerIntro.Played);
		// The player is built from avatar definition 0, with its movement, control, audio and
		// ragdoll parts, a 50 kg body and no PlayerDrag.
		Assert.Equal(Avatars.GetDefinition(0), p.Definition);
		Assert.NotNull(p.GetComponent<PlayerAudio>());
		Assert.NotNull(p.GetComponent<PlayerControl>());
		Assert.NotNull(p.GetComponent<PlayerMovement>());
		Assert.NotNull(p.GetComponent<PlayerRagdoll>());
		Assert.Equal(50f, p.GetComponent<Rigidbody>().mass);
		Assert.Equal(Player.StartPos, p.transform.position);
		Assert.Null(p.GetComponent<PlayerDrag>());
		Assert.True(p.GetComponent<PlayerShield>().ShieldActive);
		Assert.Equal(1, Shields.Total);
		Assert.Equal(0, Crypto.DecryptInt32(PlayerPrefs.GetString("ffc10000")));
		Assert.Equal(1, LevelStream.ChunkTotal[0]);
		// Starting play hides the main-only objects, removes the main menu and switches the canvas
		// to gameplay.
		Assert.False(RunScene.MainOnly.activeSelf);
		Assert.Null(Object.FindObjectOfType<MainMenu>());
		Assert.NotNull(RunScene.Score);
		Assert.True(MainCanvas.IsGameplay);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ARunStreamsChunksCollectsScoresAndSavesItAll()
	{
		RunScene.Build();
		// A coin at x 1, a shield at x 3 and damage at x 30. 400 frames of 1/30 s is about 13 s of
		// held running, and the player is expected to end between 29 and 31.
		SpawnAt(PickupRsc.Coin, 1f);
		SpawnAt(PickupRsc.Shield, 3f);
		DamageAt(30f);
		int score = -1;
		EventManager.OnScore += e => score = e.Score;
		RunScene.Start();
		RunScene.Touch(true);
		RunScene.Run(400, 1f / 30f);

		float x = RunScene.Player.transform.position.x;
		Assert.InRange(x, 29f, 31f);
		// At least four chunks have been streamed, but only three remain live under the stream.
		Assert.True(LevelStream.ChunkTotal[0] >= 4);
		Assert.Equal(3, RunScene.Stream.GetComponentsInChildren<Chunk>().Length);
		Assert.Equal(1, Coins.Total);
		Assert.Equal(1, Shields.Total);
		// The score is the whole units run, (int)x; for example x 30.4 gives 30, both in the event
		// and on the score label.
		Assert.Equal((int)x, score);
		Assert.Equal(((int)x).ToString(), RunScene.Score.GetComponent<UnityEngine.UI.Text>().text);
		Assert.Empty(EngineHost.Exceptions);

		Host.Relaunch();
		// After the relaunch the collected coin, the shield and the Endless high score are read
		// back from saved data.
		Assert.Equal(1, Crypto.DecryptInt32(PlayerPrefs.GetString("ffc20000")));
		Assert.Equal(1, Crypto.DecryptInt32(PlayerPrefs.GetString("ffc60000")));
		Assert.Equal((int)x, Score.GetHighScore(GameMode.Endless));
	}

	[Theory]
	[InlineData(PlayerAction.Jump, "Jump")]
	[InlineData(PlayerAction.Cheer, "Victory")]
	[InlineData(PlayerAction.Sidestep, "RunType")]
	public void APlayerTriggerMakesThePlayerAct(PlayerAction action, string result)
	{
		RunScene.Build();
		// The trigger sits at x 0, so running to x 1 passes through it.
		GameObject go = RunScene.Child(RunScene.StartAreaPrefab, "Act", typeof(BoxCollider));
		go.GetComponent<BoxCollider>().isTrigger = true;
		go.transform.position = new Vector3(0f, 0.5f, 0);
		go.AddComponent<PlayerTrigger>().SetTrigger(action);
		string fired = null;
		EventManager.OnJump += () => fired = "Jump";
		EventManager.OnVictory += () => fired = "Victory";
		RunScene.Start();
		RunTo(1f);

		Animator anim = RunScene.Player.GetComponent<Animator>();
		// Jump and Cheer report through events. Sidestep raises none, so it is recognised when the
		// Animator's RunType integer equals RunType.Sidestep.
		Assert.Equal(result, fired ?? (anim.GetInteger(Animator.StringToHash("RunType")) == (int)RunType.Sidestep ? "RunType" : null));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(PickupRsc.Coin, false, 1, 0)]
	[InlineData(PickupRsc.Coin, true, 2, 0)]
	[InlineData(PickupRsc.MegaCoin, true, 10, 0)]
	[InlineData(PickupRsc.Shield, false, 0, 1)]
	[InlineData(PickupRsc.Shield, true, 0, 2)]
	public void APickupAddsItsWorthTimesTheOwnedMultiplier(PickupRsc rsc, bool multiplier, int coins, int shields)
	{
		RunScene.Build();
		// Unlocking these two avatars gives the multiplier: Coin goes from 1 to 2, Shield from 1
		// to 2, and MegaCoin gives 10.
		if (multiplier) { Avatars.SetUnlocks(Avatars.PiggyBankIdx, Avatars.FairyIdx); }
		GameObject pickup = Object.Instantiate(RunScene.RegisterPickup(rsc).gameObject);
		GameObject player = new GameObject("Player", typeof(CapsuleCollider));
		player.tag = "Player";
		// OnTriggerEnter is sent straight to the pickup with a Player-tagged collider, so no run
		// is needed.
		EngineHost.Send(pickup.GetComponent<Pickup>(), "OnTriggerEnter", player.GetComponent<Collider>());
		EngineHost.Frames(40);

		Assert.Equal(coins, Coins.Total);
		Assert.Equal(shields, Shields.Total);
		Assert.Equal(coins.ToString(), RunScene.CoinsText.text);
		// The 40 frames let the collect play out and destroy the pickup. Unity's == reports a
		// destroyed object as null.
		Assert.True(pickup == null);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(999990, 100, 999999)]
	[InlineData(5, -5, 0)]
	[InlineData(5, -6, 5)]
	public void CoinsAndShieldsAreCappedAndNeverGoNegative(int start, int change, int expected)
	{
		// Coins and shields start from the same value, and each case runs both through the same
		// change. 999990 + 100 is capped at 999999, 5 − 5 gives 0, and taking 6 from 5 is refused,
		// leaving 5. The values are read back after a relaunch, so the saved copies are what is
		// checked.
		PlayerPrefs.SetString("ffc20000", Crypto.EncryptInt32(start));
		PlayerPrefs.SetString("ffc60000", Crypto.EncryptInt32(start));
		RunScene.Build();
		if (change > 0) { Coins.Add(change); Shields.Add(change); }
		else { Coins.Subtract(-change); Shields.Subtract(-change); }
		Host.Relaunch();
		Assert.Equal(expected, Crypto.DecryptInt32(PlayerPrefs.GetString("ffc20000")));
		Assert.Equal(expected, Crypto.DecryptInt32(PlayerPrefs.GetString("ffc60000")));
	}

	[Theory]
	[InlineData(0, Diff.Easy, 0f, 5f)]
	[InlineData(3, Diff.Easy, 0f, 5f)]
	[InlineData(4, Diff.Med, 0f, 10f)]
	[InlineData(6, Diff.Med, 0f, 10f)]
	[InlineData(7, Diff.Hard, 5f, 10f)]
	public void DifficultyRisesWithTheChunksStreamed(int chunks, Diff diff, float low, float high)
	{
		// ChunkTotal[0] alone sets the difficulty: 0–3 is Easy, 4–6 Med, 7 and up Hard. Fifty
		// draws of RandHigh(0, 10) must stay within that level's range; Hard, for example, never
		// goes below 5.
		LevelStream.ChunkTotal[0] = chunks;
		Assert.Equal(diff, Difficulty.Curr);
		for (int i = 0; i < 50; i++) { Assert.InRange(Difficulty.RandHigh(0f, 10f), low, high); }
	}

	[Fact]
	public void GetRandomPicksOnlyChunksWhoseRequirementIsMetElseBigBalls()
	{
		// The second Meta argument is the chunk count required. With 3 chunks only Sliders (0)
		// qualifies. With 4, SpikePit must turn up within 50 draws. When no meta qualifies,
		// BigBalls is returned.
		ChunkMeta[] metas = { RunScene.Meta(ChunkRsc.Sliders, 0), RunScene.Meta(ChunkRsc.SpikePit, 4) };
		Assert.All(Enumerable.Range(0, 50), i => Assert.Equal(ChunkRsc.Sliders, ChunkMeta.GetRandom(metas, 3)));
		Assert.Contains(ChunkRsc.SpikePit, Enumerable.Range(0, 50).Select(i => ChunkMeta.GetRandom(metas, 4)));
		Assert.Equal(ChunkRsc.BigBalls, ChunkMeta.GetRandom(new[] { RunScene.Meta(ChunkRsc.Sliders, 9) }, 3));
	}

	[Theory]
	[InlineData(GameMode.Endless, 0, "ffc31000", 20)]
	[InlineData(GameMode.Endless, 50, "ffc31000", 50)]
	[InlineData(GameMode.Scream, 0, "ffc31010", 20)]
	[InlineData(GameMode.Versus, 0, "ffc31020", 20)]
	public void TheHighScoreIsKeptPerMode(GameMode mode, int before, string key, int after)
	{
		// The mode is saved as its integer. A bare Player-tagged object at x 20.5 through a
		// 600-frame game yields 20 at the knockout. That 20 replaces an absent record but not a
		// saved 50, and each mode touches only its own key.
		PlayerPrefs.SetInt("ffc41000", (int)mode);
		if (before > 0) { PlayerPrefs.SetString(key, Crypto.EncryptInt32(before)); }
		RunScene.Build();
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.transform.position = new Vector3(20.5f, 0, 0);
		EventManager.FireGame();
		EngineHost.Frames(600);
		EventManager.FireKnockout();

		Assert.Equal(after, PlayerPrefs.HasKey(key) ? Crypto.DecryptInt32(PlayerPrefs.GetString(key)) : 0);
		Assert.Equal(after, Score.GetHighScore(mode));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AShieldBurstsADestructibleObstacleOrIsLostToAnIndestructibleOne(bool indestructible)
	{
		// Two shields are saved, so the player starts with one active.
		PlayerPrefs.SetString("ffc60000", Crypto.EncryptInt32(2));
		RunScene.Build();
		// The damage sits at x 2 and the player runs to x 3. Either way the shield is spent. A
		// destructible obstacle is destroyed and the run goes on, while an indestructible one
		// stays and knocks the player out.
		DamageAt(2f, indestructible);
		bool knockout = false;
		EventManager.OnKnockout += () => knockout = true;
		RunScene.Start();
		RunTo(3f);

		Assert.False(RunScene.Player.GetComponent<PlayerShield>().ShieldActive);
		Assert.Equal(indestructible, knockout);
		Assert.Equal(indestructible, Object.FindObjectOfType<DamageTrigger>() != null);
		Assert.Empty(EngineHost.Exceptions);
	}

	// The foe prefab FoeManager loads.
	private static void RegisterFoe()
	{
		// Registered under the Foe prop's resource name, so it can be loaded during the run.
		// Charge and Explode are empty prefabs that fill its fields.
		GameObject foe = EngineHost.Prefab("Foe", ResourceNames.Get(PropRsc.Foe), typeof(LineRenderer));
		Foe f = foe.AddComponent<Foe>();
		Host.Set(f, "RscMesh", PropRsc.Foe);
		Host.Set(f, "PfbCharge", EngineHost.Prefab("Charge"));
		Host.Set(f, "PfbExplode", EngineHost.Prefab("Explode"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AFoeSpawnsOnAnIdlePlayerAndItsLaserKnocksOutOrEatsTheShield(bool shield)
	{
		// A saved 2 gives an active shield, 0 none.
		PlayerPrefs.SetString("ffc60000", Crypto.EncryptInt32(shield ? 2 : 0));
		RegisterFoe();
		RunScene.Build();
		bool spawned = false, knockout = false;
		EventManager.OnFoe += e => spawned |= e.Spawned;
		EventManager.OnKnockout += () => knockout = true;
		RunScene.Start();
		RunTo(2f);
		// Letting go after reaching x 2 leaves the player idle, which is when the foe appears.
		RunScene.Touch(false);
		PlayerShield ps = RunScene.Player.GetComponent<PlayerShield>();
		// Steps until the shield state changes or a knockout fires, for at most 600 frames, or 20
		// s.
		for (int i = 0; i < 600 && ps.ShieldActive == shield && !knockout; i++) { RunScene.Run(1, 1f / 30f); }

		Assert.True(spawned);
		Assert.Equal(!shield, knockout);
		Assert.False(ps.ShieldActive);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AFoeThePlayerOutrunsRetreatsAndReportsItIsGone()
	{
		RegisterFoe();
		RunScene.Build();
		// present stays null until the first OnFoe, then takes that event's Spawned value.
		bool? present = null;
		EventManager.OnFoe += e => present = e.Spawned;
		RunScene.Start();
		RunTo(2f);
		RunScene.Touch(false);
		for (int i = 0; i < 600 && present == null; i++) { RunScene.Run(1, 1f / 30f); }
		Assert.True(present);

		// Running 10 units further away must make the foe report false and be destroyed.
		RunTo(RunScene.Player.transform.position.x + 10f);
		for (int i = 0; i < 600 && present == true; i++) { RunScene.Run(1, 1f / 30f); }
		Assert.False(present);
		Assert.Null(Object.FindObjectOfType<Foe>());
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void PickupsPauseRespawningOnAKnockoutAndResumeOnTheRevive()
	{
		RunScene.Build();
		// A coin spawner at x 20 with a fixed 1 s respawn.
		SpawnAt(PickupRsc.Coin, 20f, 1f);
		RunScene.Start();
		Pool pool = Object.FindObjectOfType<SpawnPickup>().ObjPool;
		EventManager.FireKnockout();
		// After a knockout the pool count must not change over 150 frames. After the revive it
		// must grow.
		int spawned = pool.GetAll().Count;
		RunScene.Run(150);
		Assert.Equal(spawned, pool.GetAll().Count);
		EventManager.FireRevive();
		RunScene.Run(150);
		Assert.True(pool.GetAll().Count > spawned);
	}

	[Fact]
	public void ALoopObstacleWithoutCurveOrCycleRunsOnAThreeSecondCycle()
	{
		RunScene.Build();
		// A SweeperAlley chunk carries a loop mover with zero CycleMin and CycleMax and a 3-unit
		// rise.
		GameObject chunk = RunScene.RegisterChunk(ChunkRsc.SweeperAlley);
		GameObject loop = RunScene.Child(chunk, "Loop", typeof(Rigidbody), typeof(BoxCollider));
		MoverLoop ml = loop.AddComponent<MoverLoop>();
		Host.Set(ml, "Shadow", new ObstacleShadow());
		Host.Set(ml, "CycleMin", 0f);
		Host.Set(ml, "CycleMax", 0f);
		Host.Set(ml, "EndPosOffset", new Vector3(0, 3, 0));
		// The stream is limited to this one chunk, with no requirement, so Start spawns a copy of
		// it.
		Host.Set(RunScene.Stream, "ChunkRscs", new[] { RunScene.Meta(ChunkRsc.SweeperAlley, 0) });
		RunScene.Start();

		MoverLoop copy = Object.FindObjectOfType<MoverLoop>();
		// With no cycle given, CycleTime is 3, and the copy stays within the 0–3 height of
		// EndPosOffset.
		Assert.Equal(3f, (float)Host.Get(copy, "CycleTime"));
		Assert.InRange(copy.transform.position.y, 0f, 3f);
	}

	[Fact]
	public void PreloadKeepsOneSetWhateverTheNumberOfPlays()
	{
		// Reads the private static Cache by reflection. Preloading the same theme a second time
		// must not grow it.
		System.Collections.IList cache = (System.Collections.IList)typeof(ResourceNames).GetField("Cache", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		ResourceNames.Preload(ThemeRsc.Default);
		int once = cache.Count;
		ResourceNames.Preload(ThemeRsc.Default);
		Assert.Equal(once, cache.Count);
	}

	//---------------------------------------------------------------------------------------------------------
	// The triggers in the player's path, and the pressure of the running finger

	private const string CatGoat = "YOUR_ACHIEVEMENT_ID_CAT_GOAT_GIF_MAKER", SaveWorld = "YOUR_ACHIEVEMENT_ID_SAVE_THE_WORLD";

	// A trigger's object in the starting area prefab at x: a trigger zone, or a solid body the player meets.
	private static GameObject At(string name, float x, bool zone, params System.Type[] components)
	{
		// The BoxCollider is added before the other components. zone sets isTrigger: zones are
		// entered, while solid bodies are hit through the OnCollisionEnter sent in the trigger
		// test.
		GameObject go = RunScene.Child(RunScene.StartAreaPrefab, name, new[] { typeof(BoxCollider) }.Concat(components).ToArray());
		go.GetComponent<BoxCollider>().isTrigger = zone;
		go.transform.position = new Vector3(x, 0.5f, 0);
		return go;
	}

	// The trigger's audio node (with a clip, played only by the trigger) and its effect points.
	private static void Effects(GameObject go, Component trigger, int points)
	{
		// The clip lets the source report isPlaying. PlayOnStart off means only the trigger plays
		// it.
		go.GetComponent<AudioSource>().clip = new AudioClip();
		go.GetComponent<AudioNode>().PlayOnStart = false;
		Host.Set(trigger, "AudVfx", go.GetComponent<AudioNode>());
		// TfmVfx gets one empty child per point, named Vfx0, Vfx1 and so on, where the effects
		// spawn.
		Host.Set(trigger, "TfmVfx", Enumerable.Range(0, points).Select(i => RunScene.Child(go, "Vfx" + i).transform).ToArray());
	}

	private static double Achievement(string id)
	{
		// Reads SocialManager's private static Achievements dictionary. An id that was never
		// reported throws when indexed.
		var all = (System.Collections.Generic.Dictionary<string, UnityEngine.SocialPlatforms.IAchievement>)typeof(SocialManager)
			.GetField("Achievements", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		return all[id].percentCompleted;
	}

	[Theory]
	[InlineData("Trampoline")]
	[InlineData("BigBall")]
	[InlineData("Zoom")]
	[InlineData("Score")]
	[InlineData("Confetti")]
	[InlineData("Goal")]
	[InlineData("SpinCycle")]
	[InlineData("RevivePos")]
	public void ATriggerInThePathActsWhenThePlayerReachesIt(string trigger)
	{
		// The trigger sits at x 2. The effect prefabs are registered under the resource paths the
		// triggers load, and the coin is registered for Goal's reward.
		const float x = 2f;
		EngineHost.Prefab("BigBallHit", "VFX/BigBallHit");
		EngineHost.Prefab("Confetti", "VFX/Confetti");
		EngineHost.Prefab("FireworkTrail", "VFX/FireworkTrail", typeof(ParticleSystem));
		EngineHost.Prefab("FireworkSingle", "VFX/FireworkSingle", typeof(AudioSource), typeof(AudioNode));
		RunScene.RegisterPickup(PickupRsc.Coin);
		// A signed-in user makes progress reports count, so the later 100 can be read back.
		Social.ArmSignIn(true);
		Social.localUser.Authenticate(null);
		Social.ReportProgress(CatGoat, 0, null); // the platform holds both achievements, not yet begun
		Social.ReportProgress(SaveWorld, 0, null);
		RunScene.Build();
		GameObject cam = new GameObject("PlayerCamera", typeof(Camera));
		cam.tag = "PlayerCamera";
		cam.GetComponent<Camera>().enabled = false; // off until OnGame activates it
		cam.AddComponent<PlayerCamera>();
		GameObject go;
		switch (trigger)
		{
			case "Trampoline":
				go = At(trigger, x, false, typeof(Prop), typeof(TrampolineTrigger));
				Host.Set(go.GetComponent<Prop>(), "RscMesh", PropRsc.Foe);
				Host.Set(go.GetComponent<TrampolineTrigger>(), "JumpMult", 2f);
				Host.Set(go.GetComponent<TrampolineTrigger>(), "Curve", RunScene.Linear());
				Host.Set(go.GetComponent<TrampolineTrigger>(), "IdleCurve", RunScene.Linear());
				break;
			case "BigBall":
				go = At(trigger, x, false, typeof(Rigidbody), typeof(Obstacle), typeof(BigBallTrigger));
				Host.Set(go.GetComponent<Obstacle>(), "RscMesh", ObstacleRsc.BigBall);
				Host.Set(go.GetComponent<BigBallTrigger>(), "Curve", RunScene.Linear());
				break;
			case "Zoom":
				Host.Set(At(trigger, x, true, typeof(ZoomTrigger)).GetComponent<ZoomTrigger>(), "AddOffset", new Vector3(0, 2, 0));
				break;
			case "Confetti":
			case "Goal":
				go = At(trigger, x, true, typeof(AudioSource), typeof(AudioNode), trigger == "Goal" ? typeof(GoalTrigger) : typeof(ConfettiTrigger));
				Effects(go, go.GetComponent<Trigger>(), trigger == "Goal" ? 2 : 4);
				break;
			default:
				// Other names are resolved as types in the Game assembly, for example "SpinCycle"
				// becomes SpinCycleTrigger and "RevivePos" becomes RevivePosTrigger.
				At(trigger, x, true, System.Type.GetType(trigger + "Trigger, Game"));
				break;
		}
		int jumps = 0;
		EventManager.OnJump += () => jumps++;
		RunScene.Start();
		Player p = RunScene.Player;
		p.gameObject.layer = Layers.Player;
		Trigger live = Object.FindObjectsOfType<Trigger>().First(t => t.name == trigger);
		RunScene.Touch(true);
		bool met = false;
		// Runs until the player is 1 unit past the trigger, for at most 300 frames. A solid
		// trigger (isTrigger false) gets exactly one OnCollisionEnter once the player is within
		// 0.7 of x.
		for (int i = 0; i < 300 && p.transform.position.x < x + 1f; i++)
		{
			RunScene.Run(1, 1f / 30f);
			if (!met && !live.GetComponent<Collider>().isTrigger && p.transform.position.x >= x - 0.7f)
			{
				// The body lands on the solid trigger from above, as physics would deliver it.
				met = true;
				Collider body = p.GetComponent<CapsuleCollider>();
				Collision c = new Collision { collider = body };
				// The contact is 0.5 above the trigger's centre with a downward normal, and it
				// names the trigger's collider and the player's capsule.
				c.contacts = new[] { new ContactPoint(live.transform.position + Vector3.up * 0.5f, Vector3.down, live.GetComponent<Collider>(), body) };
				EngineHost.Send(live, "OnCollisionEnter", c);
			}
		}
		// 45 more frames, 1.5 s, let effects and rewards play out before the checks.
		RunScene.Run(45, 1f / 30f);

		switch (trigger)
		{
			case "Trampoline":
				// Trampoline gives one jump with an upward velocity of 10. BigBall below gives one
				// jump at 5 and leaves a hit effect under the ball.
				Assert.Equal((1, 10f), (jumps, p.GetComponent<Rigidbody>().velocity.y));
				break;
			case "BigBall":
				Assert.Equal((1, 5f), (jumps, p.GetComponent<Rigidbody>().velocity.y));
				Assert.NotNull(live.transform.Find("BigBallHit(Clone)"));
				break;
			case "Zoom":
				// After Zoom, with an AddOffset of 2 in y, the camera sits 7–8 units above the
				// player.
				Assert.InRange(cam.transform.position.y - p.transform.position.y, 7f, 8f);
				break;
			case "Score":
				GameObject firework = GameObject.Find("FireworkSingle(Clone)");
				// Score places a firework 3 units past the trigger at height 2.75, trailing a
				// FireworkTrail.
				Assert.Equal(new Vector3(x + 3f, 2.75f, 0f), firework.transform.position);
				Assert.NotNull(firework.transform.Find("FireworkTrail(Clone)"));
				break;
			case "Confetti":
			case "Goal":
				Assert.Equal(trigger == "Goal" ? 2 : 4, live.GetComponentsInChildren<Transform>().Count(t => t.name == "Confetti(Clone)"));
				Assert.True(live.GetComponent<AudioSource>().isPlaying);
				// Goal spawns confetti at its 2 points and, besides the sound, gives one coin and
				// completes SaveWorld. Confetti, with 4 points, gives neither.
				Assert.Equal(trigger == "Goal" ? (1, 100d) : (0, 0d), (Coins.Total, Achievement(SaveWorld)));
				break;
			case "SpinCycle":
				Assert.Equal(100d, Achievement(CatGoat));
				break;
			default:
				// RevivePos stores the trigger's position in Revive's private static Pos.
				Assert.Equal(live.transform.position, typeof(Revive).GetField("Pos", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null));
				break;
		}
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(0.1f, PlayerMovement.RunSpeedSlow)]
	[InlineData(0.5f, PlayerMovement.RunSpeedNorm)]
	public void ALightTouchOnAPressureScreenSlowsTheRun(float pressure, float speed)
	{
		// An Android screen with pressure support. A stationary finger at 0.1 of a maximum of 1
		// runs slow, and 0.5 runs at normal speed.
		Application.platform = RuntimePlatform.Android;
		Input.touchPressureSupported = true;
		RunScene.Build();
		RunScene.Start();
		Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Stationary, pressure = pressure, maximumPossiblePressure = 1f });
		Transform p = RunScene.Player.transform;
		// The first frame applies the touch. The next 30 frames of 1/30 s make one second, so the
		// distance covered should be the speed within 0.15.
		RunScene.Run(1, 1f / 30f);
		float from = p.position.x;
		RunScene.Run(30, 1f / 30f);

		Assert.Equal(speed, p.GetComponent<PlayerMovement>().GetRunSpeed());
		Assert.InRange(p.position.x - from, speed - 0.15f, speed + 0.15f);
		Assert.Empty(EngineHost.Exceptions);
	}
}
