/// <summary>
/// Pickup resources; the name is the path under "Pickups/".
/// </summary>
public enum PickupRsc
{
	None,
	Coin,
	CoinMed,
	CoinMedBonus,
	MegaCoin,
	Shield
}
