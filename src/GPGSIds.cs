/// <summary>
/// Play Games achievement ids. SocialManager reads every public static field named
/// "achievement_*" to know which achievements exist.
/// </summary>
public static class GPGSIds
{
	public const string achievement_free_gift = "achievement_free_gift";
	public const string achievement_pr = "achievement_pr";
	public const string achievement_quest_1 = "achievement_quest_1";
	public const string achievement_quest_2 = "achievement_quest_2";
	public const string achievement_reward = "achievement_reward";
	public const string achievement_video_ad_1 = "achievement_video_ad_1";
	public const string achievement_video_ad_2 = "achievement_video_ad_2";
}
