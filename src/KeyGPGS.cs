/// <summary>
/// Achievement ids the game reports; each must be one of the GPGSIds values.
/// </summary>
public static class KeyGPGS
{
	public const string AchFreeGift = GPGSIds.achievement_free_gift;
	public const string AchPr = GPGSIds.achievement_pr;
	public const string AchQuest1 = GPGSIds.achievement_quest_1;
	public const string AchQuest2 = GPGSIds.achievement_quest_2;
	public const string AchReward = GPGSIds.achievement_reward;
	public const string AchVideoAd1 = GPGSIds.achievement_video_ad_1;
	public const string AchVideoAd2 = GPGSIds.achievement_video_ad_2;
}
