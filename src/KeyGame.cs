/// <summary>
/// PlayerPrefs keys of the game's stats and tutorials.
/// </summary>
public static class KeyGame
{
	// Stats (DebugPrefs resets ffc70000 to ffc70900)
	public const string StatDailyGift = "ffc70000";
	public const string StatFreeGift = "ffc70100";
	public const string StatJump = "ffc70200";
	public const string StatKO = "ffc70300";
	public const string StatLikeUs = "ffc70400";
	public const string StatQuest = "ffc70500";
	public const string StatRun = "ffc70600";
	public const string StatTime = "ffc70700";
	public const string StatVictory = "ffc70800";
	public const string StatVideoAd = "ffc70900";
	public const string StatLaunch = "ffc71000";
	public const string StatRevive = "ffc71100";
	public const string StatShare = "ffc71200";

	// Tutorials
	public const string TuteMove = "ffc75000";
	public const string TuteMoveSc = "ffc75010";
}
