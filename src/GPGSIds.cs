/// <summary>
/// Play Games achievement ids. SocialManager reads every public static field named
/// "achievement_*" to know which achievements exist.
/// </summary>
public static class GPGSIds
{
	/// <summary>
	/// Each id is a const, so reflection lists it as a public static field with IsLiteral set, and
	/// its text is copied into compiled callers; code in another assembly keeps the old text until
	/// that assembly is rebuilt.
	/// </summary>
	public const string achievement_avatars_1 = "ACHIEVEMENT_ID_AVATARS_1";
	public const string achievement_avatars_2 = "ACHIEVEMENT_ID_AVATARS_2";
	public const string achievement_big_ball = "ACHIEVEMENT_ID_BIG_BALL";
	public const string achievement_cat_goat_gif_maker = "YOUR_ACHIEVEMENT_ID_CAT_GOAT_GIF_MAKER";
	/// <summary>
	/// Fields run in plain name order, so challenge_250 sits ahead of challenge_50 and runs_10k
	/// ahead of runs_1k; GetFields does not promise any order, so no code should rely on a field's
	/// position.
	/// </summary>
	public const string achievement_challenge_250 = "ACHIEVEMENT_ID_CHALLENGE_250";
	public const string achievement_challenge_50 = "ACHIEVEMENT_ID_CHALLENGE_50";
	public const string achievement_crusher = "ACHIEVEMENT_ID_CRUSHER";
	/// <summary>
	/// KeyGPGS aliases this id and six more below (achievement_pr, achievement_quest_1 and _2,
	/// achievement_reward, achievement_video_ad_1 and _2); the other ids here have no alias there.
	/// </summary>
	public const string achievement_free_gift = "achievement_free_gift";
	public const string achievement_mega_coin = "ACHIEVEMENT_ID";
	public const string achievement_pr = "achievement_pr";
	public const string achievement_prize = "ACHIEVEMENT_ID_PLACEHOLDER";
	public const string achievement_prize_shield = "YOUR_ACHIEVEMENT_ID";
	public const string achievement_quest_1 = "achievement_quest_1";
	public const string achievement_quest_2 = "achievement_quest_2";
	public const string achievement_reward = "achievement_reward";
	public const string achievement_runs_10k = "ACHIEVEMENT_ID_RUNS_10K";
	public const string achievement_runs_1k = "ACHIEVEMENT_ID_RUNS_1K";
	public const string achievement_runs_5k = "ACHIEVEMENT_ID_RUNS_5K";
	public const string achievement_save_the_world = "YOUR_ACHIEVEMENT_ID_SAVE_THE_WORLD";
	public const string achievement_score_100 = "ACHIEVEMENT_ID_SCORE_100";
	public const string achievement_score_200 = "ACHIEVEMENT_ID_SCORE_200";
	public const string achievement_score_25 = "ACHIEVEMENT_ID_SCORE_25";
	public const string achievement_score_exact_10 = "ACHIEVEMENT_ID_SCORE_EXACT_10";
	public const string achievement_score_exact_100 = "ACHIEVEMENT_ID_SCORE_EXACT_100";
	public const string achievement_time_10k = "ACHIEVEMENT_ID_TIME_10K";
	public const string achievement_time_1k = "ACHIEVEMENT_ID_TIME_1K";
	public const string achievement_time_5k = "ACHIEVEMENT_ID_TIME_5K";
	public const string achievement_untouchable = "UNTOUCHABLE_ACHIEVEMENT_ID";
	public const string achievement_victories_10 = "ACHIEVEMENT_ID_VICTORIES_10";
	public const string achievement_victories_100 = "ACHIEVEMENT_ID_VICTORIES_100";
	public const string achievement_victories_1k = "ACHIEVEMENT_ID_VICTORIES_1K";
	public const string achievement_video_ad_1 = "achievement_video_ad_1";
	public const string achievement_video_ad_2 = "achievement_video_ad_2";
}
