// Stand-in for Unity's UnityEngine.Social: a sign-in that refuses unless a test arms it; once signed in it keeps the scores and progress it is sent.
using System;
using System.Collections.Generic;

using UnityEngine.SocialPlatforms;

using Range = UnityEngine.SocialPlatforms.Range;

namespace UnityEngine
{
	/// <summary>
	/// Authenticate answers false unless ArmSignIn(true) was called. Signed in, ReportScore and
	/// ReportProgress keep what they are sent (ReportedScores, ReportedProgress) and answer true;
	/// leaderboards load the kept scores of their id. Signed out, every call is refused.
	/// </summary>
	public static class Social
	{
		private static readonly SocialLocalUser user = new SocialLocalUser();

		/// <summary>Every score sent while signed in, in order.</summary>
		public static readonly List<IScore> ReportedScores = new List<IScore>();

		/// <summary>Every achievement progress sent while signed in, in order.</summary>
		public static readonly List<IAchievement> ReportedProgress = new List<IAchievement>();

		/// <summary>Number of times a platform UI was asked for (none is shown).</summary>
		public static int AchievementsUIShown { get; private set; }
		public static int LeaderboardUIShown { get; private set; }

		internal static bool SignInArmed;
		internal static string ArmedUserName;
		internal static string ArmedUserId;

		public static ILocalUser localUser
		{
			get { return user; }
		}

		/// <summary>Test-side: the next Authenticate calls succeed (true) as this user, or fail (false).</summary>
		public static void ArmSignIn(bool succeed, string userName = "Player", string userId = "local")
		{
			SignInArmed = succeed;
			ArmedUserName = userName;
			ArmedUserId = userId;
		}

		/// <summary>Test-side: signed out, disarmed, nothing kept.</summary>
		public static void Reset()
		{
			SignInArmed = false;
			user.SignOut();
			ReportedScores.Clear();
			ReportedProgress.Clear();
			AchievementsUIShown = 0;
			LeaderboardUIShown = 0;
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok)
			{
				SocialAchievement kept = new SocialAchievement();
				kept.id = achievementID;
				kept.percentCompleted = progress;
				kept.lastReportedDate = DateTime.Now;
				ReportedProgress.Add(kept);
			}
			if (callback != null)
			{
				callback(ok);
			}
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok)
			{
				ReportedScores.Add(new SocialScore(board, score, user.id, DateTime.Now, 0));
			}
			if (callback != null)
			{
				callback(ok);
			}
		}

		/// <summary>Signed in: the latest progress kept for each achievement. Signed out: none.</summary>
		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			Dictionary<string, SocialAchievement> latest = new Dictionary<string, SocialAchievement>();
			List<string> order = new List<string>();
			if (user.authenticated)
			{
				foreach (IAchievement reported in ReportedProgress)
				{
					if (!latest.ContainsKey(reported.id))
					{
						order.Add(reported.id);
					}
					SocialAchievement copy = new SocialAchievement();
					copy.id = reported.id;
					copy.percentCompleted = reported.percentCompleted;
					copy.lastReportedDate = reported.lastReportedDate;
					latest[reported.id] = copy;
				}
			}
			IAchievement[] result = new IAchievement[order.Count];
			for (int i = 0; i < order.Count; i++)
			{
				result[i] = latest[order[i]];
			}
			if (callback != null)
			{
				callback(result);
			}
		}

		/// <summary>Signed in: the profiles among userIDs that are known (only the local user is). Signed out: none.</summary>
		public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			List<IUserProfile> found = new List<IUserProfile>();
			if (user.authenticated && userIDs != null)
			{
				foreach (string userId in userIDs)
				{
					if (userId == user.id)
					{
						found.Add(user);
					}
				}
			}
			if (callback != null)
			{
				callback(found.ToArray());
			}
		}

		public static IAchievement CreateAchievement()
		{
			return new SocialAchievement();
		}

		public static ILeaderboard CreateLeaderboard()
		{
			return new SocialLeaderboard();
		}

		public static void ShowAchievementsUI()
		{
			AchievementsUIShown++;
			Debug.Log("Social: no achievements UI on this platform.");
		}

		public static void ShowLeaderboardUI()
		{
			LeaderboardUIShown++;
			Debug.Log("Social: no leaderboard UI on this platform.");
		}
	}

	internal class SocialLocalUser : ILocalUser
	{
		public string userName { get; private set; } = string.Empty;

		public string id { get; private set; } = string.Empty;

		public bool authenticated { get; private set; }

		public bool underage
		{
			get { return false; }
		}

		public IUserProfile[] friends { get; private set; } = new IUserProfile[0];

		public void Authenticate(Action<bool> callback)
		{
			if (Social.SignInArmed)
			{
				authenticated = true;
				userName = Social.ArmedUserName;
				id = Social.ArmedUserId;
			}
			else
			{
				SignOut();
			}
			if (callback != null)
			{
				callback(authenticated);
			}
		}

		/// <summary>Signed in: succeeds with no friends. Signed out: refused.</summary>
		public void LoadFriends(Action<bool> callback)
		{
			if (callback != null)
			{
				callback(authenticated);
			}
		}

		internal void SignOut()
		{
			authenticated = false;
			userName = string.Empty;
			id = string.Empty;
			friends = new IUserProfile[0];
		}
	}

	internal class SocialAchievement : IAchievement
	{
		public string id { get; set; }

		public double percentCompleted { get; set; }

		public bool completed
		{
			get { return percentCompleted >= 100.0; }
		}

		public DateTime lastReportedDate { get; set; }
	}

	internal class SocialScore : IScore
	{
		public string leaderboardID { get; set; }

		public long value { get; set; }

		public string userID { get; private set; }

		public DateTime date { get; private set; }

		public int rank { get; private set; }

		public string formattedValue
		{
			get { return value.ToString(); }
		}

		public SocialScore(string board, long value, string userId, DateTime date, int rank)
		{
			leaderboardID = board;
			this.value = value;
			userID = userId;
			this.date = date;
			this.rank = rank;
		}
	}

	/// <summary>Loads from the kept scores: each user's best on this board, ranked highest first, then the user filter and range applied.</summary>
	internal class SocialLeaderboard : ILeaderboard
	{
		private string[] userFilter;

		public string id { get; set; }

		public UserScope userScope { get; set; }

		public Range range { get; set; } = new Range(1, 10);

		public IScore[] scores { get; private set; } = new IScore[0];

		public string title { get; private set; }

		public void SetUserFilter(string[] userIDs)
		{
			userFilter = userIDs;
		}

		public void LoadScores(Action<bool> callback)
		{
			bool ok = Social.localUser.authenticated;
			if (ok)
			{
				title = id;
				Dictionary<string, IScore> best = new Dictionary<string, IScore>();
				foreach (IScore kept in Social.ReportedScores)
				{
					IScore prev;
					if (kept.leaderboardID == id && (!best.TryGetValue(kept.userID, out prev) || kept.value > prev.value))
					{
						best[kept.userID] = kept;
					}
				}
				List<IScore> ranked = new List<IScore>(best.Values);
				ranked.Sort((a, b) => b.value.CompareTo(a.value));
				List<IScore> result = new List<IScore>();
				for (int i = 0; i < ranked.Count; i++)
				{
					IScore s = ranked[i];
					int rank = i + 1;
					if (userFilter != null)
					{
						if (Array.IndexOf(userFilter, s.userID) < 0)
						{
							continue;
						}
					}
					else if (rank < range.from || (range.count > 0 && rank >= range.from + range.count))
					{
						continue;
					}
					result.Add(new SocialScore(s.leaderboardID, s.value, s.userID, s.date, rank));
				}
				scores = result.ToArray();
			}
			if (callback != null)
			{
				callback(ok);
			}
		}
	}
}
