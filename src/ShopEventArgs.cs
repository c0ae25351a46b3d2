/*
 * Carries the shop items to present, plus an optional offerwall product ID that defaults to null.
 */
using System;

public class ShopEventArgs : EventArgs
{
	public ShopItem[] Items;

	public string OfferwallPid;

	public ShopEventArgs(ShopItem[] items, string offerwallPid = null)
	{
		Items = items;
		OfferwallPid = offerwallPid;
	}
}
