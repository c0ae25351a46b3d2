/*
 * Keeps play statistics in static properties: all-time totals loaded from PlayerPrefs as encrypted
 * strings, and per-session counts fed by EventManager events that the instance subscribes to while
 * enabled. OnPlay clears the session counters, OnGame starts the session timer, and OnGameOver
 * adds the session values to the gameplay totals, saves them and fires the totals event. Reward,
 * share and launch counts are saved and reported as achievement progress as soon as they change.
 * Init must be called for TotalLaunch to be loaded and incremented, because Awake does not read
 * it.
 */
using System;
using Crystal;
using UnityEngine;

public class Stats : MonoBehaviour
{
	#region Fields
	/// <summary>
	/// Gates the timer in Update; game start, a gameplay unpause and a revive set it, and pause and
	/// knockout clear it.
	/// </summary>
	private static bool IsCountingTime;
	#endregion

	#region Properties
	public static int TotalJump { get; private set; }
	public static int TotalKO { get; private set; }
	public static int TotalRun { get; private set; }
	public static float TotalTime { get; private set; }
	public static int TotalVictory { get; private set; }

	public static int TotalDailyGift { get; private set; }
	public static int TotalFreeGift { get; private set; }
	public static int TotalLikeUs { get; private set; }
	public static int TotalQuest { get; private set; }
	public static int TotalRevive { get; private set; }
	public static int TotalVideoAd { get; private set; }
	/// <summary>
	/// Revives are counted separately and are not part of this sum.
	/// </summary>
	public static int TotalReward { get { return TotalDailyGift + TotalFreeGift + TotalLikeUs + TotalQuest + TotalVideoAd; } }

	public static int TotalLaunch { get; private set; }
	public static int TotalShare { get; private set; }

	public static int LastJump { get; private set; }
	public static int LastKO { get; private set; }
	public static int LastRun { get; private set; }
	/// <summary>
	/// Recovers elapsed seconds from the scaled counter, and gives zero before the first game
	/// start, which also avoids dividing by zero. Example: multiplier 2, offset 100, counter 106
	/// gives (106 - 100) / 2 = 3 seconds.
	/// </summary>
	public static float LastTime { get { return (LastTimeMult == 0) ? 0 : (LastTimeEnc - LastTimeOffset) / LastTimeMult; } }
	public static int LastVictory { get; private set; }
	#endregion

	#region Unity methods
	private void Awake()
	{
		GetFromDisk();
	}

	/// <summary>
	/// The handlers are static, so each enabled instance routes events into the same shared
	/// counters.
	/// </summary>
	private void OnEnable()
	{
		EventManager.OnPlay		+= OnPlay;
		EventManager.OnGame		+= OnGame;
		EventManager.OnPause	+= OnPause;
		EventManager.OnUnpause	+= OnUnpause;

		EventManager.OnJump		+= OnJump;
		EventManager.OnKnockout	+= OnKnockout;
		EventManager.OnRevive	+= OnRevive;
		EventManager.OnReward	+= OnReward;
		EventManager.OnScore	+= OnScore;
		EventManager.OnVictory	+= OnVictory;

		EventManager.OnGameOver	+= OnGameOver;

		EventManager.OnShareSocial	+= OnShare;
	}

	private void OnDisable()
	{
		EventManager.OnPlay		-= OnPlay;
		EventManager.OnGame		-= OnGame;
		EventManager.OnPause	-= OnPause;
		EventManager.OnUnpause	-= OnUnpause;

		EventManager.OnJump		-= OnJump;
		EventManager.OnKnockout	-= OnKnockout;
		EventManager.OnRevive	-= OnRevive;
		EventManager.OnReward	-= OnReward;
		EventManager.OnScore	-= OnScore;
		EventManager.OnVictory	-= OnVictory;

		EventManager.OnGameOver	-= OnGameOver;

		EventManager.OnShareSocial	-= OnShare;
	}

	private void Update()
	{
		// Adds frame time scaled by the session multiplier, so the stored counter holds offset
		// plus elapsed time times multiplier rather than raw seconds.
		if (IsCountingTime)
			LastTimeEnc += Time.deltaTime * LastTimeMult;
	}
	#endregion

	#region Methods
	/// <summary>
	/// Counts one application launch; TutorialMove.Init reads TotalLaunch, so this has to run first
	/// for that check to see the current count.
	/// </summary>
	public static void Init()
	{
		OnLaunch();
	}

	/// <summary>
	/// Each total reads its own key and falls back to zero when the key is absent; the launch count
	/// is read in OnLaunch, not here.
	/// </summary>
	private static void GetFromDisk()
	{
		// Gameplay
		TotalJump = (PlayerPrefs.HasKey(KeyGame.StatJump)) ? Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatJump)) : 0;
		TotalKO = (PlayerPrefs.HasKey(KeyGame.StatKO)) ? Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatKO)) : 0;
		TotalRun = (PlayerPrefs.HasKey(KeyGame.StatRun)) ? Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatRun)) : 0;
		TotalTime = (PlayerPrefs.HasKey(KeyGame.StatTime)) ? Crypto.DecryptFloat(PlayerPrefs.GetString(KeyGame.StatTime)) : 0;
		TotalVictory = (PlayerPrefs.HasKey(KeyGame.StatVictory)) ? Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatVictory)) : 0;

		// Rewards
		TotalDailyGift = (PlayerPrefs.HasKey(KeyGame.StatDailyGift)) ? Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatDailyGift)) : 0;
		TotalFreeGift = (PlayerPrefs.HasKey(KeyGame.StatFreeGift)) ? Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatFreeGift)) : 0;
		TotalLikeUs = (PlayerPrefs.HasKey(KeyGame.StatLikeUs)) ? Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatLikeUs)) : 0;
		TotalQuest = (PlayerPrefs.HasKey(KeyGame.StatQuest)) ? Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatQuest)) : 0;
		TotalRevive = (PlayerPrefs.HasKey(KeyGame.StatRevive)) ? Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatRevive)) : 0;
		TotalVideoAd = (PlayerPrefs.HasKey(KeyGame.StatVideoAd)) ? Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatVideoAd)) : 0;

		// PR
		TotalShare = (PlayerPrefs.HasKey(KeyGame.StatShare)) ? Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatShare)) : 0;

		// Log
		Log();
	}

	/// <summary>
	/// Writes only the five gameplay totals; reward and share totals are saved where they are
	/// incremented.
	/// </summary>
	private static void StoreToDisk()
	{
		PlayerPrefs.SetString(KeyGame.StatJump, Crypto.EncryptInt32(TotalJump));
		PlayerPrefs.SetString(KeyGame.StatKO, Crypto.EncryptInt32(TotalKO));
		PlayerPrefs.SetString(KeyGame.StatRun, Crypto.EncryptInt32(TotalRun));
		PlayerPrefs.SetString(KeyGame.StatTime, Crypto.EncryptFloat(TotalTime));
		PlayerPrefs.SetString(KeyGame.StatVictory, Crypto.EncryptInt32(TotalVictory));
	}

	private static void Log()
	{
		LogWrap.LogFormat(LogCat.Game, "All-time stats: Jump {0}, KO {1}, Run {2}, Time {3}, Victory {4}\nLast session: Jump {5}, KO {6}, Run {7}, Time {8}, Victory {9}",
			TotalJump, TotalKO, TotalRun, TotalTime, TotalVictory, LastJump, LastKO, LastRun, LastTime, LastVictory);
	}

	/// <summary>
	/// Session time is not reset here; OnGame resets it.
	/// </summary>
	private static void OnPlay()
	{
		LastJump = 0;
		LastKO = 0;
		LastRun = 0;
		LastVictory = 0;
	}
	#endregion

	#region Obscured time
	private static float LastTimeOffset;
	private static float LastTimeMult;
	private static float LastTimeEnc;

	/// <summary>
	/// Picks a fresh random multiplier and offset for each game and starts the counter at the
	/// offset, so LastTime reads zero until frames are added.
	/// </summary>
	private static void OnGame()
	{
		LastTimeMult = UnityEngine.Random.Range(0.1f, 2000f);
		LastTimeOffset = UnityEngine.Random.Range(10f, 1000f);
		LastTimeEnc = LastTimeOffset;
		IsCountingTime = true;
	}

	private static void OnPause()
	{
		IsCountingTime = false;
	}

	/// <summary>
	/// Resumes counting only for a gameplay unpause, so any other unpause leaves the timer stopped.
	/// </summary>
	private static void OnUnpause(UnpauseEventArgs e)
	{
		if (e.IsGameplay)
			IsCountingTime = true;
	}
	#endregion

	#region Ko
	private static void OnJump()
	{
		LastJump++;
	}

	/// <summary>
	/// Stops the session timer until a revive restarts it.
	/// </summary>
	private static void OnKnockout()
	{
		LastKO++;
		IsCountingTime = false;
	}
	#endregion

	#region Rewards
	#region Launch
	/// <summary>
	/// Reads, increments and writes back the launch count in one step, so each call adds exactly
	/// one launch.
	/// </summary>
	private static void OnLaunch()
	{
		TotalLaunch = (PlayerPrefs.HasKey(KeyGame.StatLaunch)) ? Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatLaunch)) : 0;
		TotalLaunch++;
		PlayerPrefs.SetString(KeyGame.StatLaunch, Crypto.EncryptInt32(TotalLaunch));
	}
	#endregion

	#region Revive
	private static void OnRevive()
	{
		IsCountingTime = true;
	}
	#endregion

	#region Rewards
	/// <summary>
	/// Matches the source case-insensitively against the reward type names; a source that matches
	/// none changes no counter but still reports the overall reward achievement below.
	/// </summary>
	private static void OnReward(RewardEventArgs e)
	{
		if (string.Equals(e.Source, typeof(DailyGift).Name, StringComparison.OrdinalIgnoreCase))
		{
			TotalDailyGift++;
			PlayerPrefs.SetString(KeyGame.StatDailyGift, Crypto.EncryptInt32(TotalDailyGift));
		}
		else if (string.Equals(e.Source, typeof(FreeGift).Name, StringComparison.OrdinalIgnoreCase))
		{
			TotalFreeGift++;
			PlayerPrefs.SetString(KeyGame.StatFreeGift, Crypto.EncryptInt32(TotalFreeGift));
			// Progress is the fraction of ten gifts; for example, 3 gifts reports 0.3.
			SocialManager.ReportAchievement(KeyGPGS.AchFreeGift, TotalFreeGift / 10d, true);
		}
		else if (string.Equals(e.Source, typeof(LikeUs).Name, StringComparison.OrdinalIgnoreCase))
		{
			TotalLikeUs++;
			PlayerPrefs.SetString(KeyGame.StatLikeUs, Crypto.EncryptInt32(TotalLikeUs));
		}
		else if (string.Equals(e.Source, typeof(Quest).Name, StringComparison.OrdinalIgnoreCase))
		{
			TotalQuest++;
			PlayerPrefs.SetString(KeyGame.StatQuest, Crypto.EncryptInt32(TotalQuest));
			SocialManager.ReportAchievement(KeyGPGS.AchQuest1, SocialManager.ProgressComplete);
			SocialManager.ReportAchievement(KeyGPGS.AchQuest2, TotalQuest / 10d, true);
		}
		else if (string.Equals(e.Source, typeof(ReviveMenu).Name, StringComparison.OrdinalIgnoreCase))
		{
			TotalRevive++;
			PlayerPrefs.SetString(KeyGame.StatRevive, Crypto.EncryptInt32(TotalRevive));
		}
		else if (string.Equals(e.Source, typeof(EarnCoins).Name, StringComparison.OrdinalIgnoreCase))
		{
			TotalVideoAd++;
			PlayerPrefs.SetString(KeyGame.StatVideoAd, Crypto.EncryptInt32(TotalVideoAd));
			SocialManager.ReportAchievement(KeyGPGS.AchVideoAd1, SocialManager.ProgressComplete);
			SocialManager.ReportAchievement(KeyGPGS.AchVideoAd2, TotalVideoAd / 10d, true);
		}

		// Overall progress counts toward 50 rewards; for example, 25 rewards reports 0.5.
		SocialManager.ReportAchievement(KeyGPGS.AchReward, TotalReward / 50d, true);
	}
	#endregion

	#region Scores
	private static void OnScore(ScoreEventArgs e)
	{
		// Replaces rather than adds, so the session run value is the latest reported score.
		LastRun = e.Score;
	}
	#endregion
	#endregion

	#region PR
	#region Share
	private static void OnShare()
	{
		TotalShare++;
		PlayerPrefs.SetString(KeyGame.StatShare, Crypto.EncryptInt32(TotalShare));
		// Progress counts toward three shares; for example, 1 share reports about 0.33.
		SocialManager.ReportAchievement(KeyGPGS.AchPr, TotalShare / 3d, true);
	}
	#endregion

	#region Victories
	private static void OnVictory()
	{
		LastVictory++;
	}
	#endregion
	#endregion

	#region Game Over
	/// <summary>
	/// Adds each session value to its total before saving, then fires the totals event after the
	/// new totals are stored.
	/// </summary>
	private static void OnGameOver()
	{
		TotalJump += LastJump;
		TotalKO += LastKO;
		TotalRun += LastRun;
		TotalTime += LastTime;
		TotalVictory += LastVictory;

		StoreToDisk();
		Log();

		EventManager.FireStatsTotal();
	}
	#endregion
}
