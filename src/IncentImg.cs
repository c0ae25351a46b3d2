/// <summary>
/// Image shown for an incentive.
/// </summary>
public enum IncentImg
{
	Coin,
	Gift,
	Video
}
