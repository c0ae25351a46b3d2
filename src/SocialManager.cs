/*
 * Wraps the Unity Social API for sign-in, achievements and leaderboards. Init runs once: it stores
 * a random numeric player ID, subscribes to game events, and signs in when the stored auto sign-in
 * flag is on. A successful sign-in loads achievements into a cache keyed by ID. The report methods
 * read that cache to skip finished or non-advancing progress, and update it after the platform
 * confirms. Event handlers turn challenge, knockout, score and lifetime-stat thresholds into
 * leaderboard scores and completed achievements.
 */
using UnityEngine;

public static class SocialManager
{
	/// <summary>
	/// FillAchievements treats only GPGSIds fields whose names start with this as achievement IDs.
	/// </summary>
	private const string PrefixAchievement = "achievement_";

	private const string PrefixLeaderboard = "leaderboard_";

	public const double ProgressReveal = 0.0;

	/// <summary>
	/// Progress is a percentage; IsComplete and IsIncomplete both split at this value.
	/// </summary>
	public const double ProgressComplete = 100.0;

	/// <summary>
	/// Guards Init so that repeat calls neither regenerate the ID nor subscribe the handlers twice.
	/// </summary>
	private static bool IsInit = false;

	public static bool IsAuth
	{
		get
		{
			// Requires the stored auto sign-in flag as well as the platform's authenticated state,
			// so if either is off, every report method does nothing.
			return UnityEngine.Social.localUser.authenticated && GetAutoSignIn();
		}
	}

	public static bool IsSupported
	{
		get
		{
			// True on iOS, and on Android unless either of the two Settings flags checked here is
			// set.
			return (UnityEngine.Application.platform == RuntimePlatform.Android && !Settings.Amazon && !Settings.Xiaomi) || UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer;
		}
	}

	/// <summary>
	/// Achievement state by ID, filled by LoadAchievements and FillAchievements and read by
	/// IsComplete, IsIncomplete and the report methods.
	/// </summary>
	private static System.Collections.Generic.Dictionary<string, UnityEngine.SocialPlatforms.IAchievement> Achievements = new System.Collections.Generic.Dictionary<string, UnityEngine.SocialPlatforms.IAchievement>();

	public static void Init()
	{
		if (!IsInit)
		{
			IsInit = true;
			// The ID is generated once and kept across sessions; GetUsername shows it when no one
			// is signed in.
			if (!UnityEngine.PlayerPrefs.HasKey("ffc85000"))
			{
				UnityEngine.PlayerPrefs.SetInt("ffc85000", GenUserId());
			}
			EventManager.OnChallenge += new EventManager.ChallengeAction(OnChallenge);
			EventManager.OnKnockoutDetailed += new EventManager.KnockoutAction(OnKnockoutDetailed);
			EventManager.OnScore += new EventManager.ScoreAction(OnScore);
			EventManager.OnStatsTotal += new EventManager.GenericAction(OnStatsTotal);
			if (GetAutoSignIn())
			{
				Authenticate();
			}
		}
	}

	private static bool GetAutoSignIn()
	{
		// A missing preference reads as 1, so a fresh install tries to sign in automatically.
		return System.Convert.ToBoolean(UnityEngine.PlayerPrefs.GetInt("ffc08000", 1));
	}

	private static void SetAutoSignIn(bool enable)
	{
		UnityEngine.PlayerPrefs.SetInt("ffc08000", System.Convert.ToInt32(enable));
	}

	private static void ValidateGpgs()
	{
	}

	public static void Authenticate()
	{
		// IsSupported is false in the editor, so this lets sign-in be attempted there too; on
		// failure the callback then only logs and leaves the flag alone.
		if (IsSupported || UnityEngine.Application.isEditor)
		{
			UnityEngine.Social.localUser.Authenticate(delegate(bool success)
			{
				if (success)
				{
					Crystal.LogWrap.LogFormat(Crystal.LogCat.Game, "Authenticated user {0} with ID {1} is underage {2}, auto sign-in is on", UnityEngine.Social.localUser.userName, UnityEngine.Social.localUser.id, UnityEngine.Social.localUser.underage);
					SetAutoSignIn(true);
					LoadAchievements();
					LoadFriends();
					EventManager.FireSignIn();
				}
				else if (IsSupported)
				{
					// Only a failure on a supported platform clears the flag, so the next Init
					// will not retry automatically.
					SetAutoSignIn(false);
					Crystal.LogWrap.LogError("Failed to authenticate user - social services will not be available, auto sign-in is off");
				}
				else
				{
					Crystal.LogWrap.Log(Crystal.LogCat.Game, "Social services not supported on this platform");
				}
			});
		}
	}

	public static int GenUserId()
	{
		// Int Range excludes its maximum, so IDs run from 100000 to 9999998.
		return UnityEngine.Random.Range(100000, 9999999);
	}

	public static string GetUsername()
	{
		// When not signed in, the stored ID is placed into the localized PlayerId format string as
		// argument {0}.
		return IsAuth ? UnityEngine.Social.localUser.userName : GetLocName(UnityEngine.PlayerPrefs.GetInt("ffc85000"));
	}

	public static string GetLocName(int userId)
	{
		return string.Format(Crystal.Loc.Get("PlayerId"), userId);
	}

	public static void Signout()
	{
		// The platform session is not ended here; turning the stored preference off is what makes
		// IsAuth read false.
		SetAutoSignIn(false);
		EventManager.FireSignOut();
	}

	public static void LoadAchievements()
	{
		// Clearing first means lookups see no achievements until the platform callback replaces
		// the dictionary.
		if (Achievements != null)
		{
			Achievements.Clear();
		}
		UnityEngine.Social.LoadAchievements(delegate(UnityEngine.SocialPlatforms.IAchievement[] achievements)
		{
			// A fresh dictionary replaces the cache; if the returned array holds an ID twice, its
			// last entry wins.
			Achievements = new System.Collections.Generic.Dictionary<string, UnityEngine.SocialPlatforms.IAchievement>();
			for (int i = 0; i < achievements.Length; i++)
			{
				UnityEngine.SocialPlatforms.IAchievement achievement = achievements[i];
				Achievements[achievement.id] = achievement;
			}
			// Adds locally known IDs that the platform did not return, at 0%, so IsIncomplete
			// accepts them for reporting.
			FillAchievements();
			LogAchievements();
		});
	}

	private static void FillAchievements()
	{
		// Reads every public static field of GPGSIds by reflection; each must hold a string for
		// the cast below to succeed.
		System.Reflection.FieldInfo[] fields = typeof(GPGSIds).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
		for (int i = 0; i < fields.Length; i++)
		{
			System.Reflection.FieldInfo fieldInfo = fields[i];
			string name = fieldInfo.Name;
			string id = (string)fieldInfo.GetValue(null);
			// IDs already loaded from the platform keep their reported progress and are not
			// overwritten.
			if (name.StartsWith(PrefixAchievement) && !Achievements.ContainsKey(id))
			{
				UnityEngine.SocialPlatforms.IAchievement achievement = UnityEngine.Social.CreateAchievement();
				achievement.id = id;
				achievement.percentCompleted = 0.0;
				Achievements[achievement.id] = achievement;
			}
		}
	}

	private static void LogAchievements()
	{
		// An empty or missing cache is logged as an error even when debug logging is off.
		if (Achievements != null && Achievements.Count > 0)
		{
			if (Crystal.LogWrap.DbgGame)
			{
				Crystal.LogWrap logWrap = new Crystal.LogWrap(Crystal.LogCat.Game);
				logWrap.AppendFormat("Found {0} achievements:", Achievements.Count);
				foreach (System.Collections.Generic.KeyValuePair<string, UnityEngine.SocialPlatforms.IAchievement> achievement in Achievements)
				{
					logWrap.AppendFormat("\n ID {0}, Completed {1}, {2}%, Last Reported Date {3}", achievement.Key, achievement.Value.completed, achievement.Value.percentCompleted, achievement.Value.lastReportedDate);
				}
				logWrap.Output();
			}
		}
		else
		{
			Crystal.LogWrap.LogError("No achievements found");
		}
	}

	private static void LoadFriends()
	{
		// The friend list is only written to the debug log here.
		UnityEngine.Social.localUser.LoadFriends(delegate(bool success)
		{
			if (success)
			{
				if (Crystal.LogWrap.DbgGame)
				{
					Crystal.LogWrap logWrap = new Crystal.LogWrap(Crystal.LogCat.Game);
					logWrap.AppendFormat("{0} has {1} friends: ", UnityEngine.Social.localUser.userName, UnityEngine.Social.localUser.friends.Length);
					UnityEngine.SocialPlatforms.IUserProfile[] friends = UnityEngine.Social.localUser.friends;
					foreach (UnityEngine.SocialPlatforms.IUserProfile userProfile in friends)
					{
						logWrap.Append(userProfile.userName + " ");
					}
					logWrap.Output();
				}
			}
			else
			{
				Crystal.LogWrap.LogError("Failed to load friends");
			}
		});
	}

	private static void LoadLeaders(string leaderboardID)
	{
		UnityEngine.SocialPlatforms.ILeaderboard lb = UnityEngine.Social.CreateLeaderboard();
		lb.id = leaderboardID;
		lb.userScope = UnityEngine.SocialPlatforms.UserScope.FriendsOnly;
		lb.LoadScores(delegate(bool success)
		{
			if (success)
			{
				if (Crystal.LogWrap.DbgGame)
				{
					Crystal.LogWrap logWrap = new Crystal.LogWrap(Crystal.LogCat.Game);
					logWrap.AppendFormat("Leaders of {0} ({1}): ", lb.title, lb.id);
					UnityEngine.SocialPlatforms.IScore[] scores = lb.scores;
					foreach (UnityEngine.SocialPlatforms.IScore score in scores)
					{
						logWrap.AppendFormat("({0} {1}) ", score.userID, score.value);
					}
					logWrap.Output();
				}
			}
			else
			{
				Crystal.LogWrap.LogError("Failed to load leaders");
			}
		});
	}

	public static void LoadCompetitors(UnityEngine.GameObject uiObj, System.Action<string> callback)
	{
		// Does nothing unless signed in; each handled mode queries its own leaderboard with two
		// places on either side of the player.
		if (IsAuth)
		{
			switch (Settings.Mode)
			{
			case GameMode.Endless:
				LoadCompetitors("LEADERBOARD_ID_ENDLESS", 2, uiObj, callback);
				break;
			case GameMode.Challenge:
				LoadCompetitors("LEADERBOARD_ID_CHALLENGE", 2, uiObj, callback);
				break;
			case GameMode.Scream:
				LoadCompetitors("LEADERBOARD_ID_SCREAM", 2, uiObj, callback);
				break;
			default:
				Crystal.LogWrap.LogError("Unhandled game mode - could not load competitors");
				break;
			}
		}
	}

	private static void LoadCompetitors(string leaderboardID, int numEitherSide, UnityEngine.GameObject uiObj, System.Action<string> callback)
	{
		// On Android the lookup is skipped entirely and the callback is never invoked.
		if (UnityEngine.Application.platform == RuntimePlatform.Android)
		{
			return;
		}
		UnityEngine.SocialPlatforms.ILeaderboard ulb = UnityEngine.Social.CreateLeaderboard();
		ulb.id = leaderboardID;
		// The first query fetches only the local user's own score, to learn their rank.
		ulb.SetUserFilter(new string[1] { UnityEngine.Social.localUser.id });
		ulb.LoadScores(delegate(bool usuccess)
		{
			if (usuccess)
			{
				if (ulb.scores.Length > 0)
				{
					UnityEngine.SocialPlatforms.IScore score = ulb.scores[0];
					// The window starts two ranks above the player, clamped to rank 1: rank 7
					// gives start 5, and rank 2 gives start 1.
					int start = ((score.rank - numEitherSide >= 1) ? (score.rank - numEitherSide) : 1);
					Crystal.LogWrap.LogFormat(Crystal.LogCat.Game, "{0}. {1} {2} ({3})", score.rank, score.formattedValue, UnityEngine.Social.localUser.userName, score.userID);
					UnityEngine.SocialPlatforms.ILeaderboard clb = UnityEngine.Social.CreateLeaderboard();
					clb.id = leaderboardID;
					// Five entries from start, so rank 7 covers 5 to 9, and near the top rank 2
					// covers 1 to 5.
					clb.range = new UnityEngine.SocialPlatforms.Range(start, numEitherSide * 2 + 1);
					clb.LoadScores(delegate(bool csuccess)
					{
						if (csuccess)
						{
							LoadCompetitors(clb.scores, uiObj, callback);
						}
						else
						{
							Crystal.LogWrap.LogFormat(Crystal.LogCat.Game, "Failed to load competitors");
						}
					});
				}
				else
				{
					Crystal.LogWrap.LogFormat(Crystal.LogCat.Game, "User {0} has not submitted a high score to leaderboard {1}", UnityEngine.Social.localUser.userName, leaderboardID);
				}
			}
			else
			{
				Crystal.LogWrap.LogError("Failed to load user score");
			}
		});
	}

	/// <summary>
	/// Resolves the score user IDs to profiles, then builds one text line per score.
	/// </summary>
	private static void LoadCompetitors(UnityEngine.SocialPlatforms.IScore[] scores, UnityEngine.GameObject uiObj, System.Action<string> callback)
	{
		if (scores != null && scores.Length > 0)
		{
			string[] userIds = new string[scores.Length];
			for (int i = 0; i < scores.Length; i++)
			{
				userIds[i] = scores[i].userID;
			}
			UnityEngine.Social.LoadUsers(userIds, delegate(UnityEngine.SocialPlatforms.IUserProfile[] users)
			{
				// Names are paired with scores by index, so the result is used only when the two
				// counts match.
				if (users != null && users.Length == scores.Length)
				{
					System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
					for (int j = 0; j < scores.Length; j++)
					{
						UnityEngine.SocialPlatforms.IScore score = scores[j];
						stringBuilder.AppendFormat("{0}. {1} {2}{3}", score.rank, score.formattedValue, users[j].userName, (j < scores.Length - 1) ? "\n" : string.Empty);
					}
					// The callback runs only while the UI object exists; Unity's overloaded null
					// check also treats a destroyed object as null.
					if (uiObj != null)
					{
						callback(stringBuilder.ToString());
					}
					Crystal.LogWrap.Log(Crystal.LogCat.Game, stringBuilder.ToString());
				}
				else
				{
					Crystal.LogWrap.Log(Crystal.LogCat.Game, "Invalid or no users found for competitors");
				}
			});
		}
		else
		{
			Crystal.LogWrap.Log(Crystal.LogCat.Game, "Invalid or no scores found for competitors");
		}
	}

	private static bool IsComplete(string achievementID)
	{
		// Unknown IDs are neither complete nor incomplete, so reports for IDs missing from the
		// cache are ignored.
		return Achievements.ContainsKey(achievementID) && Achievements[achievementID].percentCompleted >= ProgressComplete;
	}

	private static bool IsIncomplete(string achievementID)
	{
		return Achievements.ContainsKey(achievementID) && Achievements[achievementID].percentCompleted < ProgressComplete;
	}

	public static void IncrementAchievement(string achievementID, double increment, bool convertToPercent)
	{
		if (IsAuth && IsIncomplete(achievementID))
		{
			if (convertToPercent)
			{
				// A fraction becomes a percentage here, so 0.05 adds 5 points.
				increment *= 100.0;
			}
			// The target is cached progress plus the increment; ReportAchievement drops it unless
			// it rises, so a zero or negative increment does nothing.
			ReportAchievement(achievementID, Achievements[achievementID].percentCompleted + increment, false);
		}
	}

	public static void ReportAchievement(string achievementID, double progress, bool convertToPercent = false)
	{
		if (convertToPercent)
		{
			progress *= 100.0;
		}
		// Only rising progress on a cached, unfinished achievement is sent: at 40%, reporting 30
		// does nothing and 60 goes through.
		if (IsAuth && IsIncomplete(achievementID) && progress > Achievements[achievementID].percentCompleted)
		{
			// On unsupported platforms the cache is updated directly, without contacting the
			// platform.
			if (IsSupported)
			{
				UnityEngine.Social.ReportProgress(achievementID, progress, delegate(bool success)
				{
					if (success)
					{
						// The cache changes only after the platform confirms, so a failed report
						// keeps the old value and a later report can try again.
						UpdateAchievement(achievementID, progress);
					}
					else
					{
						Crystal.LogWrap.LogErrorFormat("Failed to set achievement ID {0} to progress {1}%", achievementID, progress);
					}
				});
			}
			else
			{
				UpdateAchievement(achievementID, progress);
			}
		}
	}

	private static void UpdateAchievement(string achievementID, double progress)
	{
		if (Achievements.ContainsKey(achievementID))
		{
			Achievements[achievementID].percentCompleted = progress;
			Crystal.LogWrap.LogFormat(Crystal.LogCat.Game, "Set achievement ID {0} to progress {1}% was successful", achievementID, progress);
		}
	}

	public static void ReportLeaderboard(string leaderboardID, long score)
	{
		if (IsAuth)
		{
			// On unsupported platforms the score is only logged.
			if (IsSupported)
			{
				UnityEngine.Social.ReportScore(score, leaderboardID, delegate(bool success)
				{
					if (success)
					{
						LogLeaderboard(leaderboardID, score);
					}
					else
					{
						Crystal.LogWrap.LogErrorFormat("Failed to send leaderboard ID {0} the score {1}", leaderboardID, score);
					}
				});
			}
			else
			{
				LogLeaderboard(leaderboardID, score);
			}
		}
	}

	private static void LogLeaderboard(string leaderboardID, long score)
	{
		Crystal.LogWrap.LogFormat(Crystal.LogCat.Game, "Send leaderboard ID {0} the score {1} was successful", leaderboardID, score);
	}

	public static void ShowAchievementsUI()
	{
		if (IsAuth)
		{
			UnityEngine.Social.ShowAchievementsUI();
		}
		else
		{
			// When not signed in, the request becomes a sign-in attempt, and the UI is not opened
			// afterwards.
			Authenticate();
		}
	}

	public static void ShowLeaderboardUI()
	{
		if (IsAuth)
		{
			UnityEngine.Social.ShowLeaderboardUI();
		}
		else
		{
			Authenticate();
		}
	}

	private static void OnChallenge(ChallengeEventArgs e)
	{
		if (e.Type == Chal.Complete)
		{
			// The logical level reached is submitted as the challenge leaderboard score.
			ReportLeaderboard("LEADERBOARD_ID_CHALLENGE", e.LogicalLevelId);
			// The thresholds are independent, so level 250 reports both the 50 and 250
			// achievements; ones already complete are filtered out by ReportAchievement.
			if (e.LogicalLevelId >= 50)
			{
				ReportAchievement("ACHIEVEMENT_ID_CHALLENGE_50", ProgressComplete, false);
			}
			if (e.LogicalLevelId >= 250)
			{
				ReportAchievement("ACHIEVEMENT_ID_CHALLENGE_250", ProgressComplete, false);
			}
		}
	}

	private static void OnKnockoutDetailed(KnockoutEventArgs e)
	{
		// The source is compared case-insensitively against the enum member names.
		if (string.Equals(e.Source, ObstacleRsc.Crusher.ToString(), System.StringComparison.OrdinalIgnoreCase))
		{
			ReportAchievement("ACHIEVEMENT_ID_CRUSHER", ProgressComplete, false);
		}
		else if (string.Equals(e.Source, ObstacleRsc.BigBall.ToString(), System.StringComparison.OrdinalIgnoreCase))
		{
			ReportAchievement("ACHIEVEMENT_ID_BIG_BALL", ProgressComplete, false);
		}
	}

	private static void OnScore(ScoreEventArgs e)
	{
		if (Score.ModeValid)
		{
			// The exact-score checks exclude each other, while every threshold check below
			// applies: a score of 100 reports the exact-100, 25 and 100 achievements.
			if (e.Score == 10)
			{
				ReportAchievement("ACHIEVEMENT_ID_SCORE_EXACT_10", ProgressComplete, false);
			}
			else if (e.Score == 100)
			{
				ReportAchievement("ACHIEVEMENT_ID_SCORE_EXACT_100", ProgressComplete, false);
			}
			if (e.Score >= 25)
			{
				ReportAchievement("ACHIEVEMENT_ID_SCORE_25", ProgressComplete, false);
			}
			if (e.Score >= 100)
			{
				ReportAchievement("ACHIEVEMENT_ID_SCORE_100", ProgressComplete, false);
			}
			if (e.Score >= 200)
			{
				ReportAchievement("ACHIEVEMENT_ID_SCORE_200", ProgressComplete, false);
			}
		}
	}

	private static void OnStatsTotal()
	{
		if (!IsAuth)
		{
			return;
		}
		// Every tier is checked on each stats total, so 6000 runs reports both the 1K and 5K run
		// achievements.
		if (Stats.TotalRun >= 1000)
		{
			ReportAchievement("ACHIEVEMENT_ID_RUNS_1K", ProgressComplete, false);
		}
		if (Stats.TotalRun >= 5000)
		{
			ReportAchievement("ACHIEVEMENT_ID_RUNS_5K", ProgressComplete, false);
		}
		if (Stats.TotalRun >= 10000)
		{
			ReportAchievement("ACHIEVEMENT_ID_RUNS_10K", ProgressComplete, false);
		}
		if (Stats.TotalVictory >= 10)
		{
			ReportAchievement("ACHIEVEMENT_ID_VICTORIES_10", ProgressComplete, false);
		}
		if (Stats.TotalVictory >= 100)
		{
			ReportAchievement("ACHIEVEMENT_ID_VICTORIES_100", ProgressComplete, false);
		}
		if (Stats.TotalVictory >= 1000)
		{
			ReportAchievement("ACHIEVEMENT_ID_VICTORIES_1K", ProgressComplete, false);
		}
		if (Stats.TotalTime >= 1000f)
		{
			ReportAchievement("ACHIEVEMENT_ID_TIME_1K", ProgressComplete, false);
		}
		if (Stats.TotalTime >= 5000f)
		{
			ReportAchievement("ACHIEVEMENT_ID_TIME_5K", ProgressComplete, false);
		}
		if (Stats.TotalTime >= 10000f)
		{
			ReportAchievement("ACHIEVEMENT_ID_TIME_10K", ProgressComplete, false);
		}
	}
}
