/*
 * Drives Challenge mode end to end. Build stores the mode and the encrypted level count, then
 * assembles the run scene with every chunk, the ChallengeWin chunk and the challenge, stats and
 * game-over menus. RunUntil holds a touch and steps 1/30 s frames until a condition holds. The
 * tests watch chunk, challenge and knockout events, the texts shown and the saved count, and a
 * relaunch checks that the count is read back. Other tests check the level table, restarts and
 * each level's reward without playing a whole level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Crystal;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChallengeTests
{
	public ChallengeTests() { Host.Fresh(); }

	//---------------------------------------------------------------------------------------------------------
	// The run scene in Challenge mode, with what the challenge jobs add to it

	/// <summary>The run scene in Challenge mode from a saved level index: every chunk the table names, the
	/// ChallengeWin chunk with its zones and reward, the challenge menu, the in-game level text, the stats menu and
	/// the knockout and game-over parts.</summary>
	private static void Build(int saved)
	{
		PlayerPrefs.SetInt("ffc41000", (int)GameMode.Challenge);
		// The count is stored encrypted, the form that Crypto.DecryptInt32 reads back in the
		// relaunch test.
		PlayerPrefs.SetString("ffc15000", Crypto.EncryptInt32(saved));
		RunScene.Build();
		// Registers every chunk kind past Background that the stream does not already have.
		// ChallengeWin is skipped here because WinChunk registers it together with its zones and
		// reward.
		foreach (ChunkRsc rsc in Enum.GetValues(typeof(ChunkRsc)))
		{
			if (rsc > ChunkRsc.Background && rsc != ChunkRsc.ChallengeWin && !RunScene.StreamChunks.Contains(rsc)) { RunScene.RegisterChunk(rsc); }
		}
		WinChunk();
		Host.Set(RunScene.Canvas, "PfbChallengeMenu", ChallengeMenuPrefab());
		GameObject game = ((GameMenu)Host.Get(RunScene.Canvas, "PfbGameMenu")).gameObject;
		// The in-game text shares the menu's ChLevel key, so it reads like "Level 487".
		Loc(RunScene.Child(game, "TxtChallenge", typeof(RectTransform), typeof(Text), typeof(LocText)), "ChLevel").gameObject.AddComponent<ChallengeProgress>();
		GameObject stats = EngineHost.Prefab("StatsMenu", null, typeof(RectTransform), typeof(Text));
		Host.Set(stats.AddComponent<StatsMenu>(), "TxtStats", stats.GetComponent<Text>());
		Host.Set(RunScene.Canvas, "PfbStatsMenu", stats.GetComponent<StatsMenu>());
		// Game-over parts come last; the final-level test needs them for its knockout and modal.
		RunScene.AddGameOver();
	}

	/// <summary>"Chunks/ChallengeWin": a Complete zone at 2, the reward spawner from 3 to 5 and a Start zone at 8.</summary>
	private static void WinChunk()
	{
		GameObject chunk = RunScene.RegisterChunk(ChunkRsc.ChallengeWin);
		// The player runs toward +x, so it crosses Complete before Start. That gives the event
		// order "Complete 8" then "Start 9".
		Zone(chunk, Chal.Complete, 2f);
		Zone(chunk, Chal.Start, 8f);
		// All three reward kinds are registered, so the spawner can pool whichever one the level
		// asks for.
		foreach (PickupRsc rsc in new[] { PickupRsc.Coin, PickupRsc.MegaCoin, PickupRsc.Shield }) { RunScene.RegisterPickup(rsc); }
		GameObject reward = RunScene.Child(chunk, "Reward", typeof(BoxCollider));
		reward.transform.localPosition = new Vector3(4f, 0.5f, 0f);
		reward.GetComponent<BoxCollider>().size = new Vector3(2f, 0f, 0f);
		// The win chunk spawns its reward through this SpawnPickup, which the reward test reads
		// back from the object pool.
		Host.Set(chunk.AddComponent<ChallengeWin>(), "SpnPickup", reward.AddComponent<SpawnPickup>());
	}

	private static void Zone(GameObject chunk, Chal type, float x)
	{
		// The zone objects are named "CompleteZone" and "StartZone". They are triggers, so the
		// player passes through them.
		GameObject zone = RunScene.Child(chunk, type + "Zone", typeof(BoxCollider));
		zone.GetComponent<BoxCollider>().isTrigger = true;
		zone.transform.localPosition = new Vector3(x, 0.5f, 0f);
		Host.Set(zone.AddComponent<ChallengeTrigger>(), "Type", type);
	}

	private static ChallengeMenu ChallengeMenuPrefab()
	{
		GameObject menu = EngineHost.Prefab("ChallengeMenu", null, typeof(RectTransform), typeof(Image));
		ChallengeMenu cm = menu.AddComponent<ChallengeMenu>();
		Host.Set(cm, "ImgHard", menu.GetComponent<Image>());
		Host.Set(cm, "TxtLevel", Loc(RunScene.Child(menu, "TxtLevel", typeof(RectTransform), typeof(Text), typeof(LocText)), "ChLevel"));
		Host.Set(cm, "TxtStatus", Loc(RunScene.Child(menu, "TxtStatus", typeof(RectTransform), typeof(Text), typeof(LocText)), "ChStart"));
		return cm;
	}

	private static LocText Loc(GameObject go, string key)
	{
		LocText loc = go.GetComponent<LocText>();
		Host.Set(loc, "Key", key);
		return loc;
	}

	private static string ShownText(string name)
	{
		// Last picks the final matching Text in hierarchy order, so a later copy of a menu wins
		// over an earlier one. It throws if no Text's name matches.
		return RunScene.Canvas.GetComponentsInChildren<Text>().Last(t => t.name.StartsWith(name)).text;
	}

	/// <summary>Whether a modal message shows the challenge-end title and body (the What's New modal also shows on a first session).</summary>
	private static bool EndModal()
	{
		// A modal counts only when its texts are exactly these two, in this order. Every other
		// modal is ignored.
		return RunScene.Canvas.GetComponentsInChildren<ModalMsgMenu>().Any(m => m.GetComponentsInChildren<Text>().Select(t => t.text)
			.SequenceEqual(new[] { "Challenge complete!", "You have beaten every challenge level!" }));
	}

	/// <summary>Starts the run and holds a finger until done() (or about a minute and a half of play).</summary>
	private static void RunUntil(Func<bool> done)
	{
		RunScene.Start();
		Player p = RunScene.Player;
		// The player object is put on the Player layer so the challenge trigger zones react to it.
		p.gameObject.layer = Layers.Player;
		RunScene.Touch(true);
		// 3000 frames × 1/30 s gives at most 100 s of play. The assert after the loop tells a met
		// condition apart from a run that hit the bound.
		for (int i = 0; i < 3000 && !done(); i++) { RunScene.Run(1, 1f / 30f); }
		Assert.True(done());
	}

	//---------------------------------------------------------------------------------------------------------
	// The jobs

	[Theory]
	[InlineData(null, "1/500", false)]
	[InlineData(7, "8/500", false)]
	[InlineData(-3, "1/500", false)]
	[InlineData(500, "500/500", true)]
	[InlineData(612, "500/500", true)]
	public void InitReadsTheSavedLevelBackWithinTheTable(int? saved, string progress, bool completed)
	{
		// The null row leaves the key unset, and that must read as the first level.
		if (saved.HasValue) { PlayerPrefs.SetString("ffc15000", Crypto.EncryptInt32(saved.Value)); }
		Settings.Init();
		// A save of 7 means seven levels are done, so level 8 is shown. Out-of-range saves are
		// clamped: -3 reads as level 1 and 612 as the finished 500.
		Assert.Equal(progress, Challenge.GetProgress());
		Assert.Equal(completed, Challenge.Completed);
		// The logical level equals the shown level, except that a finished table reports one past
		// its end. So 7 gives 8, and both 500 and 612 give 501.
		Assert.Equal(completed ? 501 : int.Parse(progress.Split('/')[0]), Challenge.GetLogicalLevel());
	}

	[Fact]
	public void APlayedLevelStreamsItsOwnChunksAtTheirOwnDifficulty()
	{
		Build(486);
		List<string> streamed = new List<string>(), events = new List<string>();
		EventManager.OnChunk += e => streamed.Add(e.StreamId + " " + e.Chunk + " " + Difficulty.Curr);
		EventManager.OnChallenge += e => events.Add(e.Type + " " + e.LogicalLevelId);
		RunUntil(() => RunScene.Player != null && RunScene.Player.transform.position.x > 36f);

		// Each chunk streams at its own table difficulty. The Start event fires once, for 486 + 1
		// = 487.
		Assert.Equal(new[] { "0 SweeperAlley Easy", "0 PendulumHop Easy", "0 PendulumHop Hard", "0 SweeperAlley Hard", "0 ChallengeWin Easy" }, streamed);
		Assert.Equal(new[] { "Start 487" }, events);
		Assert.Equal("Level 487", ShownText("TxtChallenge"));
		// By x > 36 the first two chunks are gone, and only the last three remain under the
		// stream.
		Assert.Equal(new[] { "PendulumHop(Clone)", "SweeperAlley(Clone)", "ChallengeWin(Clone)" }, RunScene.Stream.GetComponentsInChildren<Chunk>().Select(c => c.name));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TwoLevelsCompletedInARowFromLevel7AreSavedAndReadBackAsLevel9()
	{
		Build(7);
		List<string> events = new List<string>(), streamed = new List<string>();
		EventManager.OnChallenge += e => events.Add(e.Type + " " + e.LogicalLevelId);
		EventManager.OnChunk += e => streamed.Add(e.Chunk.ToString());
		// Five challenge events make two full levels plus the start of the next one.
		RunUntil(() => events.Count == 5);

		Assert.Equal(new[] { "Start 8", "Complete 8", "Start 9", "Complete 9", "Start 10" }, events);
		Assert.Equal(new[] { "SweeperRush", "ChallengeWin", "PendulumRun", "ChallengeWin", "Dreadmill" }, streamed.Take(5));
		Assert.Equal("Level 10", ShownText("TxtChallenge"));
		ChallengeMenu[] menus = RunScene.Canvas.GetComponentsInChildren<ChallengeMenu>();
		// menus[3] and menus[4] are the fourth and fifth menus shown: Complete 9 and Start 10.
		// Only the level-10 start enables its ImgHard image.
		Assert.Equal(new[] { "Level 9", "Challenge complete!" }, menus[3].GetComponentsInChildren<Text>().Select(t => t.text));
		Assert.Equal(new[] { "Level 10", "Challenge start!" }, menus[4].GetComponentsInChildren<Text>().Select(t => t.text));
		Assert.Equal(new[] { false, true }, menus.Skip(3).Select(m => m.GetComponent<Image>().enabled));
		Assert.Equal(10, Coins.Total);
		Assert.Empty(EngineHost.Exceptions);

		Host.Relaunch();
		// Both completions were written before the relaunch, so the stored count is 7 + 2 = 9.
		Assert.Equal(9, Crypto.DecryptInt32(PlayerPrefs.GetString("ffc15000")));
		Settings.Init();
		Assert.Equal("10/500", Challenge.GetProgress());
	}

	[Fact]
	public void TheLastLevelEndsInAChallengeEndKnockoutAndTheGameOverModalSaysSo()
	{
		Build(499);
		string source = null;
		List<string> streamed = new List<string>();
		EventManager.OnKnockoutDetailed += e => source = e.Source;
		EventManager.OnChunk += e => streamed.Add(e.Chunk + " " + Difficulty.Curr);
		RunUntil(EndModal);

		Assert.Equal("challengeend", source);
		// Once level 500's chunks have passed, the stream keeps giving ChallengeWin chunks, first
		// at Easy and then at Med, instead of starting another level.
		Assert.Equal(new[] { "ChallengeWin Easy", "ChallengeWin Med" }, streamed.Skip(5));
		Assert.NotNull(RunScene.Canvas.GetComponentInChildren<GameOverMenu>());
		// The save reaches 500, which the Init test reads as completed.
		Assert.Equal(500, Crypto.DecryptInt32(PlayerPrefs.GetString("ffc15000")));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(41, "Level 42/500", false)]
	[InlineData(500, "Level 500/500", true)]
	public void TheMainAndStatsMenusShowProgressAndAFinishedChallengeBlocksPlay(int saved, string progress, bool finished)
	{
		Build(saved);
		bool play = false;
		EventManager.OnPrePlay += () => play = true;
		// The main menu's TxtMode shows the level about to be played, so a save of 41 shows 42.
		Assert.Equal(progress, ShownText("TxtMode"));
		EventManager.FireStats();
		EngineHost.Frame();
		Assert.EndsWith("Challenge - " + progress, ShownText("StatsMenu"));

		// With all 500 levels done, the play button fires no pre-play event and shows the end
		// modal instead.
		RunScene.PlayBuy.ClkPlayBuy();
		EngineHost.Frames(3);
		Assert.Equal(!finished, play);
		Assert.Equal(finished, EndModal());
		Assert.Empty(EngineHost.Exceptions);
	}

	//---------------------------------------------------------------------------------------------------------
	// The rules the jobs rest on

	[Fact]
	public void EveryLevelEndsInOneChallengeWinAndEveryMilestoneIsABoss()
	{
		// Init alone builds the level table; no scene is needed for these checks.
		Challenge.Init();
		Assert.Equal(500, Challenge.Levels.Length);
		for (int i = 0; i < Challenge.Levels.Length; i++)
		{
			CC[] chunks = Challenge.Levels[i].Chunks;
			// Index i is level i + 1, so the milestone flag must fall on every multiple of
			// Challenge.Milestone counted from level 1.
			Assert.Equal((i + 1) % Challenge.Milestone == 0, Challenge.Levels[i].Milestone);
			Assert.True(chunks.Length >= 2, "level " + i);
			Assert.Equal(ChunkRsc.ChallengeWin, chunks[chunks.Length - 1].Rsc);
			Assert.Equal(Diff.Easy, chunks[chunks.Length - 1].Dif);
			// Only the last chunk may be ChallengeWin, and no level uses chunk kinds at or below
			// Background.
			Assert.DoesNotContain(chunks.Take(chunks.Length - 1), c => c.Rsc == ChunkRsc.ChallengeWin || c.Rsc <= ChunkRsc.Background);
		}
	}

	[Theory]
	[InlineData(false, ChunkRsc.SweeperRush, "8/500")]
	[InlineData(true, ChunkRsc.PendulumRun, "9/500")]
	public void ARestartPutsTheStreamBackOnTheSavedLevel(bool completed, ChunkRsc first, string progress)
	{
		PlayerPrefs.SetInt("ffc41000", (int)GameMode.Challenge);
		PlayerPrefs.SetString("ffc15000", Crypto.EncryptInt32(7));
		Settings.Init();
		// Building a ChunkEventArgs for stream 0 draws the next chunk. These four draws move into
		// the level before the restart, and the level is still 8 afterwards.
		for (int i = 0; i < 4; i++) { new ChunkEventArgs(0); }
		Assert.Equal(8, Challenge.LevelId);
		if (completed) { Challenge.LevelCompleted(); }
		EventManager.FireRestart();

		// After a restart stream 1 is not overridden, and stream 0 begins again at the first chunk
		// of the current level. That is SweeperRush for level 8, or PendulumRun for level 9 once
		// LevelCompleted has run.
		Assert.False(new ChunkEventArgs(1).Override);
		Assert.Equal(first, new ChunkEventArgs(0).Chunk);
		Assert.Equal(progress, Challenge.GetProgress());
	}

	[Theory]
	[InlineData(8, PickupRsc.Coin)]
	[InlineData(9, PickupRsc.MegaCoin)]
	[InlineData(49, PickupRsc.Shield)]
	public void TheWinChunkRewardsBossLevelsWithMegaCoinsAndEveryFiftiethWithShields(int saved, PickupRsc reward)
	{
		Build(saved);
		RunScene.Start();
		// Firing one chunk event for every chunk but the last brings the level's ChallengeWin
		// chunk into the stream.
		for (int i = 0; i < Challenge.Levels[saved].Chunks.Length - 1; i++) { EventManager.FireChunk(new ChunkEventArgs(0)); }
		EngineHost.Frames(10);

		Pickup[] pickups = RunScene.Stream.GetComponentInChildren<ChallengeWin>().GetComponentInChildren<SpawnPickup>().ObjPool.GetAll().Select(go => go.GetComponent<Pickup>()).ToArray();
		// Level 9 (a save of 8) pays Coins, level 10 pays MegaCoins and level 50 pays Shields.
		// Each reward is five pickups of a single kind.
		Assert.Equal(5, pickups.Length);
		Assert.All(pickups, p => Assert.Equal(reward, (PickupRsc)Host.Get(p, "RscMesh")));
		Assert.Empty(EngineHost.Exceptions);
	}
}
