/// <summary>
/// Currency a reward or price is in.
/// </summary>
public enum Currency
{
	Coin,
	Shield
}
