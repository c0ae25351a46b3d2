/*
 * Carries a shield award: the amount, an IconRep value, and whether a multiplier applies; Shop
 * passes useMult false for purchases.
 */
using System;

public class ShieldShowerEventArgs : EventArgs
{
	public int Amount { get; private set; }

	public int IconRep { get; private set; }

	public bool UseMult { get; private set; }

	public ShieldShowerEventArgs(int amount, int iconRep = 0, bool useMult = true)
	{
		Amount = amount;
		IconRep = iconRep;
		UseMult = useMult;
	}
}
