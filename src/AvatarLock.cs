/// <summary>
/// How an avatar is unlocked: Gift is only won (index 1 is the first prize), Purchase is only sold,
/// PurchaseOrPrize is sold and can be won.
/// </summary>
public enum AvatarLock
{
	Gift,
	Purchase,
	PurchaseOrPrize
}
