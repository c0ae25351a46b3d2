/*
 * Checks the game-over incentives: the free gift, quests, rewarded videos and the rating offer.
 * MainScene assembles the Main canvas from its prefabs. GameOver fires game over and collects the
 * incentives the menu shows, and Restart closes that menu. Play steps 0.1 s frames so the coin
 * shower can finish and pay, while Later moves the clock by hours in a single frame to cross
 * cooldowns. Zone and LocalHour set the process time zone through TZ, and Dispose restores it. A
 * small loopback NTP server tests ServerTime's answer and its retry timeout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Assets.SimpleAndroidNotifications;
using Crystal;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class GiftTests : IDisposable
{
	/// <summary>
	/// Holds the TZ value from before the test so Dispose can put it back; Zone and LocalHour
	/// change it for the whole process.
	/// </summary>
	private readonly string Tz = Environment.GetEnvironmentVariable("TZ");

	/// <summary>
	/// Each test gets a new instance, so the host is reset before each one.
	/// </summary>
	public GiftTests() { Host.Fresh(); }

	public void Dispose() { Zone(Tz); }

	//---------------------------------------------------------------------------------------------------------
	// The Main scene as the editor holds it, and the player's clock

	private static T Child<T>(GameObject parent, string name) where T : Component
	{
		// The child is created as a prefab, then parented, so its component is ready when the
		// caller wires it in.
		GameObject go = EngineHost.Prefab(name, null, typeof(RectTransform), typeof(T));
		go.transform.SetParent(parent.transform);
		return go.GetComponent<T>();
	}

	// A prefab whose TweenCollection's out event destroys it, as the menus are wired.
	private static GameObject Tweened(string name, params Type[] types)
	{
		GameObject go = EngineHost.Prefab(name, null, new[] { typeof(RectTransform), typeof(TweenCollection) }.Concat(types).ToArray());
		TweenCollection tc = go.GetComponent<TweenCollection>();
		// A persistent listener is stored like one wired in the editor, so it stays attached when
		// the prefab is instantiated.
		UnityEventTools.AddPersistentListener(tc.OutEvent, tc.Deactivate);
		return go;
	}

	/// <summary>Canvas with the main, game-over (its incentive button) and quest menus and the coin shower; coins and stats.</summary>
	private static GameObject MainScene()
	{
		// The camera is tagged MainCamera so it can be found by that tag.
		new GameObject("MainCamera", typeof(Camera)).tag = "MainCamera";
		GameObject main = EngineHost.Prefab("MainMenu", null, typeof(RectTransform), typeof(Image), typeof(MainMenu));
		Host.Set(main.GetComponent<MainMenu>(), "TfmTitle", main.transform);
		Host.Set(main.GetComponent<MainMenu>(), "ImgMode", main.GetComponent<Image>());
		Host.Set(main.GetComponent<MainMenu>(), "LocMode", Child<Text>(main, "TxtMode").gameObject.AddComponent<LocText>());

		GameObject modal = EngineHost.Prefab("ModalMsgMenu", null, typeof(RectTransform), typeof(ModalMsgMenu));
		Host.Set(modal.GetComponent<ModalMsgMenu>(), "TxtTitle", Child<Text>(modal, "TxtTitle"));
		Host.Set(modal.GetComponent<ModalMsgMenu>(), "TxtBody", Child<Text>(modal, "TxtBody"));

		GameObject incentive = Tweened("Incentive");
		// The incentive text carries its own TweenCollection and LocText, and Label reads that
		// text through the incentive's parent.
		Child<Text>(incentive, "TxtIncentive").gameObject.AddComponent<TweenCollection>().gameObject.AddComponent<LocText>();
		Image img = Child<Image>(Child<Button>(incentive, "BtnIncentive").gameObject, "ImgIncentive");
		Host.Set(img.gameObject.AddComponent<IncentiveImg>(), "Img", img);
		GameObject over = EngineHost.Prefab("GameOverMenu", null, typeof(RectTransform), typeof(CanvasGroup), typeof(GameOverMenu));
		Host.Set(over.GetComponent<GameOverMenu>(), "PnlMiddle", Child<RectTransform>(over, "PnlMiddle").gameObject);
		Host.Set(over.GetComponent<GameOverMenu>(), "PfbIncentive", incentive);

		GameObject quest = EngineHost.Prefab("QuestMenu", null, typeof(RectTransform), typeof(QuestMenu));
		Host.Set(quest.GetComponent<QuestMenu>(), "TxtQuest", Child<Text>(quest, "TxtQuest").gameObject.AddComponent<LocText>());

		GameObject icon = EngineHost.Prefab("CurrencyIcon", null, typeof(RectTransform), typeof(CurrencyIcon));
		CurrencyIcon ci = icon.GetComponent<CurrencyIcon>();
		// CurrencyIcon's fields are public and are set directly; the private fields elsewhere go
		// through Host.Set.
		ci.Rct = (RectTransform)icon.transform;
		ci.ImgFx = Child<Image>(icon, "ImgFx");
		ci.ImgIcon = Child<Image>(icon, "ImgIcon");
		ci.TwnFx = ci.ImgFx.gameObject.AddComponent<TweenCollection>();
		ci.TwnIcon = ci.ImgIcon.gameObject.AddComponent<TweenCollection>();
		GameObject shower = Tweened("CoinShower", typeof(CurrencyShower));
		Host.Set(shower.GetComponent<CurrencyShower>(), "PfbCurrency", ci);
		Host.Set(shower.GetComponent<CurrencyShower>(), "PfbCurrencyAmt", EngineHost.Prefab("TxtAmt", null, typeof(RectTransform), typeof(Text)));
		Host.Set(shower.GetComponent<CurrencyShower>(), "ClpSpawn", new[] { Resources.Load<AudioClip>("Audio/CoinSpawn") });
		Host.Set(shower.GetComponent<CurrencyShower>(), "ClpCollect", new[] { Resources.Load<AudioClip>("Audio/CoinCollect") });

		GameObject canvas = new GameObject("MainCanvas", typeof(RectTransform));
		// The canvas stays inactive while its prefab fields are filled. Unity defers a component's
		// Awake on an inactive object, so MainCanvas wakes with every field already set once the
		// canvas is activated.
		canvas.SetActive(false);
		canvas.tag = "MainCanvas";
		canvas.AddComponent<CanvasScaler>();
		MainCanvas mc = canvas.AddComponent<MainCanvas>();
		Host.Set(mc, "PfbMainMenu", main.GetComponent<MainMenu>());
		Host.Set(mc, "PfbModalMsgMenu", modal.GetComponent<ModalMsgMenu>());
		Host.Set(mc, "PfbGameOverMenu", over.GetComponent<GameOverMenu>());
		Host.Set(mc, "PfbQuestMenu", quest.GetComponent<QuestMenu>());
		Host.Set(mc, "PfbCoinShower", shower.GetComponent<CurrencyShower>());
		canvas.SetActive(true);

		GameObject coins = new GameObject("TxtCoins", typeof(RectTransform));
		// The same deferral applies to Coins: its tween link is set before the object is
		// activated.
		coins.SetActive(false);
		coins.transform.SetParent(canvas.transform);
		Host.Set(coins.AddComponent<Coins>(), "TwnCoinsLink", coins.AddComponent<TweenCollection>());
		coins.AddComponent<Text>();
		coins.SetActive(true);
		new GameObject("Stats").AddComponent<Stats>();
		// One frame lets the new components run their start-up callbacks before a test fires any
		// event.
		EngineHost.Frame();
		return canvas;
	}

	/// <summary>Game over as the knockout camera ends a run; the incentives the menu shows.</summary>
	private static List<Incentive> GameOver(GameObject canvas)
	{
		EventManager.FireGameOver();
		EngineHost.Frame();
		// Only incentives under the current GameOverMenu are returned, so each call sees just the
		// offers of that game over.
		return canvas.GetComponentInChildren<GameOverMenu>().GetComponentsInChildren<Incentive>().ToList();
	}

	private static void Restart(GameObject canvas)
	{
		canvas.GetComponentInChildren<GameOverMenu>().ClkRestart();
		EngineHost.Frame();
	}

	private static T Offered<T>(List<Incentive> shown) where T : Incentive
	{
		// SingleOrDefault returns null when the type is not offered, and throws if it is offered
		// twice.
		return shown.OfType<T>().SingleOrDefault();
	}

	private static bool Claimable(List<Incentive> shown, Type type)
	{
		// An offer counts only when its button is interactable; a gift on cooldown can show but
		// not be claimed.
		return shown.Any(i => i.GetType() == type && i.GetComponent<Button>().interactable);
	}

	private static string Label(Incentive i)
	{
		return i.transform.parent.GetComponentInChildren<Text>().text;
	}

	private static void Click(Incentive i)
	{
		i.GetComponent<Button>().onClick.Invoke();
	}

	/// <summary>Plays on for a while, in tenths of a second (the shower, the notification delay).</summary>
	private static void Play(float seconds)
	{
		// 15 s becomes 150 frames of 0.1 s, and 1.5 s becomes 15 frames.
		EngineHost.Frames((int)(seconds * 10), 0.1f);
	}

	/// <summary>The clock moves on by hours while the game sits open, in one long frame.</summary>
	private static void Later(float seconds)
	{
		// fixedDeltaTime matches the long frame only while it runs and is reset to 0.02
		// afterwards, so later frames step as before.
		Time.fixedDeltaTime = seconds;
		EngineHost.Frame(seconds);
		Time.fixedDeltaTime = 0.02f;
	}

	/// <summary>The device's time zone, as TZ sets it; .NET caches the local zone, so the cache is cleared.</summary>
	private static void Zone(string tz)
	{
		Environment.SetEnvironmentVariable("TZ", tz);
		// ClearCachedData is needed because TimeZoneInfo.Local keeps the zone it first read, so a
		// changed TZ would otherwise go unnoticed.
		TimeZoneInfo.ClearCachedData();
	}

	/// <summary>A whole-hour zone where the local time now falls in the given hour.</summary>
	private static void LocalHour(int hour)
	{
		// The result is the offset in whole hours, from -12 to 11. For a noon target at 20:00 UTC:
		// (12 − 20) % 24 = −8, then (−8 + 36) % 24 − 12 = −8. The Etc zones reverse the sign, so
		// −8 becomes "Etc/GMT+8", which is 8 hours behind UTC.
		int east = ((hour - DateTime.UtcNow.Hour) % 24 + 36) % 24 - 12;
		Zone(east == 0 ? "Etc/GMT" : "Etc/GMT" + (east > 0 ? "-" : "+") + Math.Abs(east));
	}

	private static void SaveQuest(int goal, int progress, int target, int reward)
	{
		// The reward key is written before the target key, so the argument order differs from the
		// key order.
		PlayerPrefs.SetString("ffc50000", Crypto.EncryptInt32(goal));
		PlayerPrefs.SetString("ffc50100", Crypto.EncryptInt32(progress));
		PlayerPrefs.SetString("ffc50200", Crypto.EncryptInt32(reward));
		PlayerPrefs.SetString("ffc50300", Crypto.EncryptInt32(target));
	}

	private static int Saved(string key)
	{
		// A missing key reads as 0, the same as a counter that was never saved.
		return PlayerPrefs.HasKey(key) ? Crypto.DecryptInt32(PlayerPrefs.GetString(key)) : 0;
	}

	//---------------------------------------------------------------------------------------------------------
	// The jobs, each from its start

	[Fact]
	public void FreeGiftPaysAfterTheShowerThenWaitsADay()
	{
		GameObject canvas = MainScene();
		FreeGift gift = Offered<FreeGift>(GameOver(canvas));
		Assert.True(gift.GetComponent<Button>().interactable);
		Assert.Equal("Free gift!", Label(gift));

		Click(gift);
		// A key is written as soon as the gift is clicked, but the coins wait for the shower to
		// finish.
		Assert.True(PlayerPrefs.HasKey("ffc40100"));
		Assert.Equal(0, Coins.Total);
		Play(1.5f);
		Assert.Equal(0, Coins.Total);
		// The countdown starts at the click, so 1.5 s later it still shows 23h 59m.
		Assert.StartsWith("Next gift in 23h 59m ", Label(gift));
		Play(15f);
		Assert.Equal(500, Coins.Total);
		Assert.Equal(500, Saved("ffc20000"));
		Assert.Equal(1, Saved("ffc70100"));
		ScheduledNotification n = Assert.Single(NotificationManager.Scheduled);
		Assert.Equal(TimeSpan.FromSeconds(86399), n.Delay);
		Assert.Equal("Your free gift is ready!", n.Message);

		Restart(canvas);
		Assert.False(Claimable(GameOver(canvas), typeof(FreeGift)));
		Restart(canvas);
		// A full day of 86400 s makes the gift claimable again.
		Later(86400f);
		gift = Offered<FreeGift>(GameOver(canvas));
		Assert.True(gift.GetComponent<Button>().interactable);
		Click(gift);
		Play(15f);
		// The second gift pays between 200 and 300 coins in steps of 10, unlike the first gift's
		// fixed 500.
		Assert.InRange(Coins.Total - 500, 200, 300);
		Assert.Equal(0, Coins.Total % 10);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void QuestOfThreeJumpsCompletesAndPaysItsReward()
	{
		// Fixes the local hour at noon, so the result does not depend on when the test runs.
		LocalHour(12);
		SaveQuest(0, 0, 3, 50);
		GameObject canvas = MainScene();
		// The restart event makes the quest menu show the saved goal, as "Jumps: 0/3".
		EventManager.FireRestart();
		EngineHost.Frame();
		Assert.Equal("Jumps: 0/3", canvas.GetComponentInChildren<QuestMenu>().GetComponentInChildren<Text>().text);

		EventManager.FireJump();
		EventManager.FireJump();
		// Two of three jumps do not complete the quest, so it is not offered at game over.
		Assert.Null(Offered<Quest>(GameOver(canvas)));
		Restart(canvas);
		// Progress is saved at a restart; the jumps before it are counted.
		Assert.Equal(2, Saved("ffc50100"));
		EventManager.FireJump();
		EventManager.FireRestart();
		Assert.Equal(3, Saved("ffc50100"));

		Quest quest = Offered<Quest>(GameOver(canvas));
		Assert.True(quest.GetComponent<Button>().interactable);
		Click(quest);
		// Claiming clears the saved target at once, before the shower pays.
		Assert.Equal(0, Saved("ffc50300"));
		Play(15f);
		Assert.Equal(50, Coins.Total);
		Assert.Equal(1, Saved("ffc70500"));
		Assert.Equal("A new quest is ready!", Assert.Single(NotificationManager.Scheduled).Message);
		// The next quest is announced 10800 s later, that is, after three hours.
		Assert.Equal(TimeSpan.FromSeconds(10800), NotificationManager.Scheduled[0].Delay);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(ShowResult.Finished, true)]
	[InlineData(ShowResult.Skipped, false)]
	[InlineData(ShowResult.Failed, false)]
	public void RewardedVideoPaysOnlyWhenWatchedToTheEnd(ShowResult result, bool paid)
	{
		GameObject canvas = MainScene();
		// Arm sets the result that the next advertisement shown will report.
		Advertisement.Arm(result);
		// 121 s is past the two-minute wait before a video can be offered.
		Later(121f);
		EarnCoins video = Offered<EarnCoins>(GameOver(canvas));
		Assert.Equal("Watch a video for coins", Label(video));

		Click(video);
		Play(15f);
		// Only ShowResult.Finished pays and counts; Skipped and Failed leave both the coins and
		// the counter at 0.
		Assert.Equal(paid ? 1 : 0, Saved("ffc70900"));
		if (paid)
		{
			Assert.InRange(Coins.Total, 200, 300);
			Assert.Equal(0, Coins.Total % 10);
		}
		else
		{
			Assert.Equal(0, Coins.Total);
		}
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void LikeUsOpensTheStorePageThenPays()
	{
		PlayerPrefs.SetString("ffc70300", Crypto.EncryptInt32(31));
		GameObject canvas = MainScene();
		// A fixed seed makes the sequence of random offers the same in every run.
		UnityEngine.Random.InitState(1);
		LikeUs like = null;
		// The rating offer appears only some of the time, so up to 300 game overs are tried.
		// DailyGift must never be offered in that time.
		for (int i = 0; i < 300 && like == null; i++)
		{
			List<Incentive> shown = GameOver(canvas);
			Assert.Null(Offered<DailyGift>(shown));
			like = Offered<LikeUs>(shown);
			if (like == null) { Restart(canvas); }
		}
		Assert.Equal("Rate us for coins", Label(like));

		// The click opens the store page, recorded in Application.LastUrl, and then the shower
		// pays.
		Click(like);
		Assert.Equal("http://app.mi.com/details?id=com.ixberex.oopstacles.mi", Application.LastUrl);
		Play(15f);
		Assert.InRange(Coins.Total, 50, 150);
		Assert.Equal(1, Saved("ffc70400"));
		Assert.Empty(EngineHost.Exceptions);
	}

	//---------------------------------------------------------------------------------------------------------
	// The rules the jobs rest on

	[Theory]
	[InlineData("Asia/Tokyo")]
	[InlineData("America/New_York")]
	public void FreeGiftCooldownIsADayInAnyTimeZone(string tz)
	{
		Zone(tz);
		GameObject canvas = MainScene();
		Click(Offered<FreeGift>(GameOver(canvas)));
		Play(15f);
		Assert.Equal(500, Coins.Total);
		Restart(canvas);

		// 23 hours after the claim the gift is still locked; one more hour makes 24, and then it
		// unlocks in either zone.
		Later(23 * 3600f);
		Assert.False(Claimable(GameOver(canvas), typeof(FreeGift)));
		Restart(canvas);
		Later(3600f);
		Assert.True(Claimable(GameOver(canvas), typeof(FreeGift)));
	}

	[Fact]
	public void QuestCountdownIsReadBackAfterARelaunch()
	{
		SaveQuest(0, 3, 3, 50);
		GameObject canvas = MainScene();
		Click(Offered<Quest>(GameOver(canvas)));
		Play(15f);

		// A second quest is saved, complete but not claimed, before the relaunch that reads back
		// the cooldown.
		SaveQuest(1, 3, 3, 75);
		Host.Relaunch();
		canvas = MainScene();
		Later(3700f);
		Quest quest = Offered<Quest>(GameOver(canvas));
		Play(1f);
		// The countdown is measured from the claim: 10800 − 3700 = 7100 s, minus the seconds
		// played, which leaves about 1h 58m.
		Assert.Matches(@"^Next quest in 1h 5\dm \d+s$", Label(quest));
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void EachQuestGoalCompletesAtItsTarget(int goal)
	{
		// Goal 2 counts score: each step adds 40, so two steps give 80 of 100, which is not
		// complete, and four give 160. The other goals count single events toward a target of 3.
		SaveQuest(goal, 0, goal == 2 ? 100 : 3, 50);
		Settings.Init();
		Action step = goal == 0 ? EventManager.FireJump
			: goal == 1 ? EventManager.FireKnockout
			: goal == 2 ? () => EventManager.FireScore(new ScoreEventArgs(40))
			: EventManager.FireVictory;
		step();
		step();
		Assert.False(QuestTracker.IsComplete());
		step();
		step();
		Assert.True(QuestTracker.IsComplete());
		EventManager.FireRestart();
		// Saved progress is capped at the target: four steps give 3 rather than 4, and 160 is
		// saved as 100.
		Assert.Equal(goal == 2 ? 100 : 3, Saved("ffc50100"));
	}

	[Fact]
	public void RewardedVideoWaitsTwoMinutesAfterAnOfferAndPaysFiveTimesASession()
	{
		GameObject canvas = MainScene();
		// Each round waits out the two minutes, watches one video, then checks that no video is
		// offered right after it.
		for (int i = 0; i < 5; i++)
		{
			Later(121f);
			Advertisement.Arm(ShowResult.Finished);
			Click(Offered<EarnCoins>(GameOver(canvas)));
			Play(15f);
			Restart(canvas);
			Advertisement.Arm(ShowResult.Finished);
			Assert.Null(Offered<EarnCoins>(GameOver(canvas)));
			Restart(canvas);
		}
		Later(121f);
		// After five paid videos, none is offered even once the wait has passed.
		Assert.Null(Offered<EarnCoins>(GameOver(canvas)));
		Assert.Equal(5, Saved("ffc70900"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(1, 1, true)]
	[InlineData(0, 1, false)]
	[InlineData(0, 0, true)]
	public void GiftNotificationFollowsTheOptionAfterTheFirstRequest(int notify, int requested, bool scheduled)
	{
		PlayerPrefs.SetInt("ffc46000", notify);
		PlayerPrefs.SetInt("ffc46100", requested);
		GameObject canvas = MainScene();
		Click(Offered<FreeGift>(GameOver(canvas)));
		Play(15f);
		// The option applies only after a first request: (1, 1) schedules, (0, 1) does not, and
		// (0, 0) schedules even though the option is off.
		Assert.Equal(scheduled, NotificationManager.Scheduled.Count == 1);

		Settings.SetNotify(false);
		// Turning the option off clears any notification already scheduled.
		Assert.Empty(NotificationManager.Scheduled);
	}

	//---------------------------------------------------------------------------------------------------------
	// Server time

	/// <summary>A small NTP server on 127.0.0.1:123: notes when each request came; answers with the time given, or not at all.</summary>
	private static Task<List<long>> Ntp(DateTime? answer, int requests, Stopwatch clock)
	{
		UdpClient udp = null;
		// The port is the machine's: wait (bounded) for another run's server to let it go.
		for (int i = 0; udp == null; i++)
		{
			try { udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 123)); }
			catch (SocketException e) when (e.SocketErrorCode == SocketError.AddressAlreadyInUse && i < 100) { Thread.Sleep(200); }
		}
		return Task.Run(() =>
		{
			List<long> seen = new List<long>();
			using (udp)
			{
				// If fewer requests arrive within 10 s, Receive throws, the task faults, and
				// reading Result fails the test.
				udp.Client.ReceiveTimeout = 10000;
				IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
				while (seen.Count < requests)
				{
					byte[] req = udp.Receive(ref from);
					// Every request's arrival time is recorded, including the ones that get no
					// reply, so tests can check the timing of the retries.
					seen.Add(clock.ElapsedMilliseconds);
					// Only 48-byte requests whose first byte is 0x1B get a reply.
					if (answer.HasValue && req.Length == 48 && req[0] == 0x1B)
					{
						TimeSpan t = answer.Value - ServerTime.NtpBase;
						byte[] reply = new byte[48];
						reply[0] = 0x1C;
						byte[] secs = BitConverter.GetBytes((uint)t.TotalSeconds);
						// The NTP fraction is milliseconds scaled by 2^32: 500 ms gives 0.5 ×
						// 4294967296 = 2147483648. Any precision below a millisecond is lost.
						byte[] frac = BitConverter.GetBytes((uint)(t.Milliseconds / 1000.0 * 4294967296.0));
						// BitConverter writes in host order. Reversing the bytes gives the
						// big-endian order NTP uses on a little-endian host.
						Array.Reverse(secs);
						Array.Reverse(frac);
						// Seconds then fraction go into the transmit timestamp at bytes 40 to 47
						// of the reply.
						secs.CopyTo(reply, 40);
						frac.CopyTo(reply, 44);
						udp.Send(reply, reply.Length, from);
					}
				}
			}
			return seen;
		});
	}

	[Fact]
	public void ServerTimeReadsTheNtpAnswer()
	{
		DateTime now = new DateTime(2024, 5, 9, 12, 38, 30, 500, DateTimeKind.Utc);
		Task<List<long>> server = Ntp(now, 1, Stopwatch.StartNew());
		TaskCompletionSource<DateTime> got = new TaskCompletionSource<DateTime>();
		ServerTime.Get(got.SetResult, "127.0.0.1", 2000, 3, 100);
		Assert.True(got.Task.Wait(10000));
		Assert.Equal(now, got.Task.Result);
		// One answered request is enough; the client makes no retry.
		Assert.Single(server.Result);
	}

	[Fact]
	public void ServerTimeWithoutAnAnswerGivesAnInvalidTimeAfterItsLastAttempt()
	{
		Stopwatch clock = Stopwatch.StartNew();
		Task<List<long>> server = Ntp(null, 3, clock);
		TaskCompletionSource<long> done = new TaskCompletionSource<long>();
		// The result starts as a valid-looking time, so the IsValid check can pass only if the
		// callback replaced it.
		DateTime result = DateTime.Now;
		ServerTime.Get(dt => { result = dt; done.SetResult(clock.ElapsedMilliseconds); }, "127.0.0.1", 200, 3, 1000);
		Assert.True(done.Task.Wait(15000));
		Assert.False(ServerTime.IsValid(result));
		Assert.Equal(3, server.Result.Count);
		// The callback must come within 700 ms of the third request, so it follows the last
		// attempt rather than waiting out a longer delay.
		Assert.InRange(done.Task.Result - server.Result[2], 0, 700);
	}
}
