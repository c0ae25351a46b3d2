/*
 * Delivers a product id string to OnPurchased handlers through EventManager.FirePurchased; the id
 * is stored exactly as given, with no null or format check.
 */
using System;

// ----------------------------------------------------------------------------

// Captures which productId was just purchased

public class PurchasedEventArgs : EventArgs
{
	// ------------------------------------------------------------------------

	public PurchasedEventArgs(string productId)
	{
		ProductId = productId;
	}
	
	// ------------------------------------------------------------------------

	public string ProductId { get; private set; }
	
	// ------------------------------------------------------------------------
}
