/// <summary>
/// Kind of incentive offered to the player.
/// </summary>
public enum Incent
{
	DailyGift,
	EarnCoins,
	FreeGift,
	LikeUs,
	Quest,
	WinPrize
}
