using System.Linq;
using Crystal;
using UnityEngine;
using Xunit;

public class RunTests
{
	public RunTests() { Host.Fresh(); }

	// A spawner of the pickup (through Crystal.Pool) placed in the starting area prefab.
	private static SpawnPickup SpawnAt(PickupRsc rsc, float x, float respawn = 0f)
	{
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
		go.GetComponent<BoxCollider>().isTrigger = true;
		go.transform.position = new Vector3(x, 0.5f, 0);
		go.AddComponent<DamageTrigger>().Indestructible = indestructible;
		return go;
	}

	private static void RunTo(float x)
	{
		RunScene.Touch(true);
		for (int i = 0; i < 1000 && RunScene.Player.transform.position.x < x; i++) { RunScene.Run(1, 1f / 30f); }
	}

	[Fact]
	public void ClkPlayBuyStartsARunWithTheSelectedAvatar()
	{
		PlayerPrefs.SetString("ffc60000", Crypto.EncryptInt32(2));
		RunScene.Build();
		bool intro = false, post = false;
		EventManager.OnIntro += () => intro = true;
		EventManager.OnPostPlay += () => post = true;
		RunScene.Start();

		Player p = RunScene.Player;
		Assert.True(intro && post && PlayerIntro.Played);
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
		Assert.True(LevelStream.ChunkTotal[0] >= 4);
		Assert.Equal(3, RunScene.Stream.GetComponentsInChildren<Chunk>().Length);
		Assert.Equal(1, Coins.Total);
		Assert.Equal(1, Shields.Total);
		Assert.Equal((int)x, score);
		Assert.Equal(((int)x).ToString(), RunScene.Score.GetComponent<UnityEngine.UI.Text>().text);
		Assert.Empty(EngineHost.Exceptions);

		Host.Relaunch();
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
		if (multiplier) { Avatars.SetUnlocks(Avatars.PiggyBankIdx, Avatars.FairyIdx); }
		GameObject pickup = Object.Instantiate(RunScene.RegisterPickup(rsc).gameObject);
		GameObject player = new GameObject("Player", typeof(CapsuleCollider));
		player.tag = "Player";
		EngineHost.Send(pickup.GetComponent<Pickup>(), "OnTriggerEnter", player.GetComponent<Collider>());
		EngineHost.Frames(40);

		Assert.Equal(coins, Coins.Total);
		Assert.Equal(shields, Shields.Total);
		Assert.Equal(coins.ToString(), RunScene.CoinsText.text);
		Assert.True(pickup == null);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(999990, 100, 999999)]
	[InlineData(5, -5, 0)]
	[InlineData(5, -6, 5)]
	public void CoinsAndShieldsAreCappedAndNeverGoNegative(int start, int change, int expected)
	{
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
		LevelStream.ChunkTotal[0] = chunks;
		Assert.Equal(diff, Difficulty.Curr);
		for (int i = 0; i < 50; i++) { Assert.InRange(Difficulty.RandHigh(0f, 10f), low, high); }
	}

	[Fact]
	public void GetRandomPicksOnlyChunksWhoseRequirementIsMetElseBigBalls()
	{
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
		PlayerPrefs.SetString("ffc60000", Crypto.EncryptInt32(2));
		RunScene.Build();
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

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AFoeSpawnsOnAnIdlePlayerAndItsLaserKnocksOutOrEatsTheShield(bool shield)
	{
		PlayerPrefs.SetString("ffc60000", Crypto.EncryptInt32(shield ? 2 : 0));
		GameObject foe = EngineHost.Prefab("Foe", ResourceNames.Get(PropRsc.Foe), typeof(LineRenderer));
		Foe f = foe.AddComponent<Foe>();
		Host.Set(f, "RscMesh", PropRsc.Foe);
		Host.Set(f, "PfbCharge", EngineHost.Prefab("Charge"));
		Host.Set(f, "PfbExplode", EngineHost.Prefab("Explode"));
		RunScene.Build();
		bool spawned = false, knockout = false;
		EventManager.OnFoe += e => spawned |= e.Spawned;
		EventManager.OnKnockout += () => knockout = true;
		RunScene.Start();
		RunTo(2f);
		RunScene.Touch(false);
		PlayerShield ps = RunScene.Player.GetComponent<PlayerShield>();
		for (int i = 0; i < 600 && ps.ShieldActive == shield && !knockout; i++) { RunScene.Run(1, 1f / 30f); }

		Assert.True(spawned);
		Assert.Equal(!shield, knockout);
		Assert.False(ps.ShieldActive);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void PickupsPauseRespawningOnAKnockoutAndResumeOnTheRevive()
	{
		RunScene.Build();
		SpawnAt(PickupRsc.Coin, 20f, 1f);
		RunScene.Start();
		Pool pool = Object.FindObjectOfType<SpawnPickup>().ObjPool;
		EventManager.FireKnockout();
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
		GameObject chunk = RunScene.RegisterChunk(ChunkRsc.SweeperAlley);
		GameObject loop = RunScene.Child(chunk, "Loop", typeof(Rigidbody), typeof(BoxCollider));
		MoverLoop ml = loop.AddComponent<MoverLoop>();
		Host.Set(ml, "Shadow", new ObstacleShadow());
		Host.Set(ml, "CycleMin", 0f);
		Host.Set(ml, "CycleMax", 0f);
		Host.Set(ml, "EndPosOffset", new Vector3(0, 3, 0));
		Host.Set(RunScene.Stream, "ChunkRscs", new[] { RunScene.Meta(ChunkRsc.SweeperAlley, 0) });
		RunScene.Start();

		MoverLoop copy = Object.FindObjectOfType<MoverLoop>();
		Assert.Equal(3f, (float)Host.Get(copy, "CycleTime"));
		Assert.InRange(copy.transform.position.y, 0f, 3f);
	}

	[Fact]
	public void PreloadKeepsOneSetWhateverTheNumberOfPlays()
	{
		System.Collections.IList cache = (System.Collections.IList)typeof(ResourceNames).GetField("Cache", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		ResourceNames.Preload(ThemeRsc.Default);
		int once = cache.Count;
		ResourceNames.Preload(ThemeRsc.Default);
		Assert.Equal(once, cache.Count);
	}
}
