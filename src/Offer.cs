/*
 * Picks a random shop item that Shop.IsAvatarPackUnlocked reports as still locked and raises a
 * shop event showing only that item. IsAvailable gates this on an initialised shop and a
 * one-in-ten roll.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Offer
{
    /// <summary>
    /// Trigger shop via event manager to decouple menu from non-persistent game controller
    /// </summary>
    public static void Activate()
    {
        List<ShopItem> items = new List<ShopItem>();
        // Every ShopItem value is tested, so new enum members join the pool without further
        // changes.
        foreach (ShopItem item in System.Enum.GetValues(typeof(ShopItem)))
        {
            if (!Shop.IsAvatarPackUnlocked(item))
            { items.Add(item); }
        }
        // Shield1000 is never offered, even when it is locked.
        items.Remove(ShopItem.Shield1000);

        // Picks uniformly from the remaining items and wraps the choice in a one-element array for
        // ShopEventArgs.
        ShopItem[] specifiedItem = new ShopItem[] { items[Random.Range(0, items.Count)] };
        EventManager.FireShop(new ShopEventArgs(specifiedItem, null));
    }

    /// <summary>
    /// Returns true 10% of time when shop is loaded.
    /// </summary>
    public static bool IsAvailable()
    {
        // True about one time in ten, and never before the shop is initialised.
        return Shop.IsInit() && Random.Range(0f, 1f) <= 0.1f;
    }
}
