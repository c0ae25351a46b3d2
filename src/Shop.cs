/*
 * Runs the in-app store through Unity IAP. It registers purchasable avatars, three avatar packs
 * and three shield bundles, then turns completed purchases into avatar unlocks or shield awards.
 * When Settings.Xiaomi is set, initialization waits for the Unity Channel service to initialize.
 * OnInitialized stores the controller and extensions that every price, product and purchase lookup
 * needs, and IsInit gates all of those lookups. Each purchase raises a wait event keyed by product
 * ID, which later handlers clear. Purchases processed during an iOS restore, or just after
 * initialization, skip analytics.
 */
using Crystal;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Store;

public class Shop : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Static, so initialization survives across Shop instances, and Start skips Init once it is
	/// set.
	/// </summary>
	private static IStoreController StoreController;

	private static IExtensionProvider StoreExtensions;

	private static IUnityChannelExtensions ChannelExtensions;
	/// <summary>
	/// Set only by the channel login callbacks assigned in OnInitialized.
	/// </summary>
	private static bool IsUcLoggedIn;
    
	private static UnityChannelLoginHandler UcLoginHandler;

	public const string PrefixAvatar = "avatar";

	public const string PrefixPack = "pack";

	public const string PrefixShield = "shield";

	/// <summary>
	/// Number of avatars in each pack, matching the length of each index array below.
	/// </summary>
	private const int PackCount = 8;

	/// <summary>
	/// Avatar indices for the animal pack; ProcessPurchase unlocks them and IsAvatarPackUnlocked
	/// checks them.
	/// </summary>
	private static int[] IdxAnimals1 = new int[8]
	{
		4,
		5,
		8,
		15,
		25,
		27,
		28,
		29
	};

	private static int[] IdxHeroes1 = new int[8]
	{
		2,
		3,
		10,
		12,
		14,
		17,
		18,
		19
	};

	private static int[] IdxVillains1 = new int[8]
	{
		13,
		16,
		20,
		21,
		22,
		23,
		24,
		31
	};

	/// <summary>
	/// Time the store finished initializing, which marks the start of the restored-purchase window.
	/// </summary>
	private float InitTime;

	/// <summary>
	/// Same 0.1-second window that IsRestoredPurchase compares against.
	/// </summary>
	private const float RestoreThreshold = 0.1f;

	/// <summary>
	/// True from the start of an iOS restore until its callback runs, so purchases processed in
	/// between skip analytics.
	/// </summary>
	private bool IsRestoringPurchasesIos;

	public const string RestoreIosId = "Restore Purchases iOS";

	/// <summary>
	/// Before initialization, or in the editor, fixed labels are returned. Otherwise each bundle's
	/// price is compared with the price of buying its parts separately: packs against eight times
	/// avatar 2's price, shield bundles against 10 or 100 Shield10 purchases. Unhandled items log
	/// an error and return empty.
	/// </summary>
	public static string GetDiscount(ShopItem item)
	{
		string result = string.Empty;
		switch (item)
		{
		case ShopItem.PackAnimal1:
		case ShopItem.PackHero1:
		case ShopItem.PackVillain1:
			// Example: if avatar 2 costs 0.99, eight cost 7.92, and a pack at 3.99 gives (1 -
			// 3.99/7.92) x 100 ≈ 49.6, shown as -50%.
			result = ((!IsInit() || UnityEngine.Application.isEditor) ? "-50%" : GetDiscount(GetPrice(item), GetPrice(2) * PackCount));
			break;
		case ShopItem.Shield10:
			result = string.Empty;
			break;
		case ShopItem.Shield100:
			result = ((!IsInit() || UnityEngine.Application.isEditor) ? "-33%" : GetDiscount(GetPrice(item), GetPrice(ShopItem.Shield10) * 10m));
			break;
		case ShopItem.Shield1000:
			result = ((!IsInit() || UnityEngine.Application.isEditor) ? "-50%" : GetDiscount(GetPrice(item), GetPrice(ShopItem.Shield10) * 100m));
			break;
		default:
			LogWrap.LogError("Could not determine discount for unhandled shop item " + item);
			break;
		}
		return result;
	}

	private static string GetDiscount(decimal discounted, decimal normal)
	{
		// A zero normal price, as when avatar 2 is not purchasable, or a bundle dearer than its
		// parts produces an empty label instead of a negative rate or a division by zero.
		return (!(normal == 0m || normal < discounted)) ? GetDiscount((1m - discounted / normal) * 100m) : GetDiscount(0m);
	}

	private static string GetDiscount(decimal rate)
	{
		// Math.Round on a decimal rounds half to even, so a rate of 12.5 shows as -12%.
		return (rate == 0m) ? string.Empty : string.Format("-{0}%", (int)Math.Round(rate));
	}

	private static string GetPid(ShopItem item)
	{
		// Product IDs are the enum name in lower case; for example, Shield100 becomes shield100.
		return item.ToString().ToLower();
	}

	private static string GetPid(int avatarIdx)
	{
		// Zero-padded to three digits, so index 7 becomes avatar007; ProcessPurchase parses the
		// digits back.
		return "avatar" + avatarIdx.ToString("D3");
	}

	private static decimal GetPrice(ShopItem item)
	{
		return GetPrice(GetPid(item));
	}

	private static decimal GetPrice(int avatarIdx)
	{
		// Non-purchasable avatars are priced at zero, which GetDiscount turns into an empty label.
		return (!Avatars.IsPurchasable(avatarIdx)) ? 0m : GetPrice(GetPid(avatarIdx));
	}

	private static decimal GetPrice(string productId)
	{
		// Returns zero until the store is initialized.
		return (!IsInit()) ? 0m : StoreController.products.WithID(productId).metadata.localizedPrice;
	}

	public static string GetPriceString(ShopItem item)
	{
		return GetPriceString(GetPid(item));
	}

	public static string GetPriceString(int avatarIdx)
	{
		return Avatars.IsPurchasable(avatarIdx) ? GetPriceString(GetPid(avatarIdx)) : string.Empty;
	}

	private static string GetPriceString(string productId)
	{
		return IsInit() ? StoreController.products.WithID(productId).metadata.localizedPriceString : string.Empty;
	}

	public static Product GetProduct(ShopItem item)
	{
		return GetProduct(GetPid(item));
	}

	public static Product GetProduct(int avatarIdx)
	{
		return GetProduct(GetPid(avatarIdx));
	}

	private static Product GetProduct(string productId)
	{
		// Returns null before initialization, so callers must check the result.
		return IsInit() ? StoreController.products.WithID(productId) : null;
	}

	public static bool IsAvatarPackUnlocked(ShopItem item)
	{
		bool result = false;
		// Only pack IDs are checked; any other item returns false.
		if (GetPid(item).StartsWith("pack"))
		{
			if (item == ShopItem.PackAnimal1)
			{
				result = Avatars.IsUnlocksOwned(IdxAnimals1);
			}
			else if (item == ShopItem.PackHero1)
			{
				result = Avatars.IsUnlocksOwned(IdxHeroes1);
			}
			else if (item == ShopItem.PackVillain1)
			{
				result = Avatars.IsUnlocksOwned(IdxVillains1);
			}
			else
			{
				LogWrap.LogError("Unhandled avatar pack cannot be checked for avatar unlocks - " + item);
			}
		}
		return result;
	}

	private void Start()
	{
		if (StoreController == null)
		{
			Init();
		}
	}

	public void Init()
	{
		if (!IsInit())
		{
			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			HashSet<ProductDefinition> avatarProducts = new HashSet<ProductDefinition>();
			// Indices below 2 are never registered; each purchasable avatar from index 2 upward
			// becomes a non-consumable product.
			for (int i = 2; i < Avatars.GetTotal(); i++)
			{
				if (Avatars.IsPurchasable(i))
				{
					avatarProducts.Add(new ProductDefinition(GetPid(i), ProductType.NonConsumable));
				}
			}
			builder.AddProducts(avatarProducts);
			builder.AddProduct(GetPid(ShopItem.PackAnimal1), ProductType.NonConsumable);
			builder.AddProduct(GetPid(ShopItem.PackHero1), ProductType.NonConsumable);
			builder.AddProduct(GetPid(ShopItem.PackVillain1), ProductType.NonConsumable);
			// Shield bundles are consumable so they can be bought repeatedly, while avatars and
			// packs are owned once.
			builder.AddProduct(GetPid(ShopItem.Shield10), ProductType.Consumable);
			builder.AddProduct(GetPid(ShopItem.Shield100), ProductType.Consumable);
			builder.AddProduct(GetPid(ShopItem.Shield1000), ProductType.Consumable);

			// On this path, IAP initialization runs only after the channel store service reports
			// success; on failure it only logs, and the store stays uninitialized.
			if (Settings.Xiaomi)
			{
				Action initializeUnityIap = delegate
				{
					UnityPurchasing.Initialize(this, builder);
				};
				AppInfo appInfo = new AppInfo();
				appInfo.appId = "YOUR_APP_ID";
				appInfo.appKey = "YOUR_APP_KEY";
				appInfo.clientId = "YOUR_CLIENT_ID";
				appInfo.clientKey = "YOUR_CLIENT_KEY";
				UcLoginHandler = new UnityChannelLoginHandler();
				UcLoginHandler.initializeFailedAction = delegate (string message)
				{
					Debug.LogError("Failed to initialize and login to Unity Channel: " + message);
				};
				UcLoginHandler.initializeSucceededAction = delegate
				{
					initializeUnityIap();
				};
				StoreService.Initialize(appInfo, UcLoginHandler);
			}
			else
			{
				UnityPurchasing.Initialize(this, builder);
			}
		}
	}

	public static bool IsInit()
	{
		// Both values are assigned together in OnInitialized, so either being null means
		// initialization has not completed.
		return StoreController != null && StoreExtensions != null;
	}

	public void BuyProduct(ShopItem item)
	{
		BuyProductId(GetPid(item));
	}

	public void BuyProduct(int avatarIdx)
	{
		BuyProductId(GetPid(avatarIdx));
	}

	private void BuyProductId(string productId)
	{
		if (IsInit())
		{
			Product product = StoreController.products.WithID(productId);
			if (product != null && product.availableToPurchase)
			{
				// Starts a wait state keyed by product ID; ProcessPurchase or OnPurchaseFailed
				// ends it with the same ID.
				EventManager.FireWait(new WaitEventArgs(enable: true, productId));
				StoreController.InitiatePurchase(product);
				LogWrap.Log(LogCat.Game, string.Format("Purchasing product {0} asychronously at {1}", product.definition.id, UnityEngine.Time.time));
			}
			else
			{
				LogWrap.LogError("Store purchase failed - it was either not found or is not available for purchase - " + productId);
			}
		}
		else
		{
			EventManager.FireModalMsg(new ModalMsgEventArgs(true, "Err", "ErrStore"));
			LogWrap.LogError("Store has not been initialised - purchase failed for " + productId);
			// After reporting the error, initialization is retried so a later purchase can
			// succeed.
			Init();
		}
	}

	public void RestorePurchases()
	{
		if (IsInit())
		{
            // Restoring runs only on iPhone and macOS players; on other platforms this call does
            // nothing.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
			{
				IAppleExtensions extension = StoreExtensions.GetExtension<IAppleExtensions>();
				IsRestoringPurchasesIos = true;
				EventManager.FireWait(new WaitEventArgs(enable: true, "Restore Purchases iOS"));
				LogWrap.Log(LogCat.Game, "Request to restore purchases is starting at " + UnityEngine.Time.time);
				// The flag stays set until this callback runs, so every purchase processed in the
				// meantime counts as restored.
				extension.RestoreTransactions(delegate (bool success)
				{
					IsRestoringPurchasesIos = false;
					EventManager.FireWait(new WaitEventArgs(enable: false, "Restore Purchases iOS"));
					EventManager.FireModalMsg(new ModalMsgEventArgs(true, success ? "Store" : "Err", success ? "RestoreT" : "RestoreF"));
					LogWrap.LogFormat(LogCat.Game, "Restore purchases result was {0} at {1}", success, UnityEngine.Time.time);
				});
			}
		}
		else
		{
			EventManager.FireModalMsg(new ModalMsgEventArgs(true, "Err", "ErrStore"));
			Init();
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		StoreController = controller;
		StoreExtensions = extensions;
		InitTime = UnityEngine.Time.time;
		LogWrap.Log(LogCat.Game, "Store initialised at " + InitTime);

		// Channel login starts only once the store is ready; its callbacks set IsUcLoggedIn.
		if (Settings.Xiaomi)
		{
			ChannelExtensions = extensions.GetExtension<IUnityChannelExtensions>();
			UcLoginHandler.loginSucceededAction = delegate (UserInfo userInfo)
			{
				IsUcLoggedIn = true;
				LogWrap.LogFormat(LogCat.Game, "Successfully logged into channel {0} with userId {1}", userInfo.channel, userInfo.userId);
			};
			UcLoginHandler.loginFailedAction = delegate (string message)
			{
				IsUcLoggedIn = false;
				LogWrap.LogError("Failed to log into Unity Channel: " + message);
			};
			StoreService.Login(UcLoginHandler);
		}
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		LogWrap.LogError("Store initialisation failed: " + error);
	}

	/// <summary>
	/// Grants the item, clears the wait state, announces the purchase, and records analytics only
	/// for purchases that are not restored. Returning Complete tells Unity IAP that the purchase
	/// has been handled.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		string id = args.purchasedProduct.definition.id;
		LogWrap.LogFormat(LogCat.Game, "Purchase is processing for product ID {0}, hasReceipt {1}, transactionID {2}", id, args.purchasedProduct.hasReceipt, args.purchasedProduct.transactionID);
		ProcessPurchase(id);
		EventManager.FireWait(new WaitEventArgs(enable: false, id));
		EventManager.FirePurchased(new PurchasedEventArgs(id));
		if (!IsRestoredPurchase())
		{
			AnalyticsManager.Purchase(id);
		}
		else
		{
			LogWrap.LogFormat(LogCat.Game, "Product {0} purchased at {1}, init time {2}, diff {3}, IsRPiOS {4} - this is a restored purchase, analytics were not recorded", id, UnityEngine.Time.time, InitTime, UnityEngine.Time.time - InitTime, IsRestoringPurchasesIos);
		}
		return PurchaseProcessingResult.Complete;
	}

	private void ProcessPurchase(string productId)
	{
		if (productId.StartsWith("avatar"))
		{
			// Parses the digits after the prefix; for example, avatar007 gives 7.
			int num = Convert.ToInt32(productId.Substring("avatar".Length));
			Avatars.SetUnlocks(num);
			if (num == Avatars.Idx)
			{
				Avatars.FireNewSelection();
			}
		}
		else if (productId.StartsWith("pack"))
		{
			if (string.Equals(productId, GetPid(ShopItem.PackAnimal1), StringComparison.Ordinal))
			{
				Avatars.SetUnlocks(IdxAnimals1);
			}
			else if (string.Equals(productId, GetPid(ShopItem.PackHero1), StringComparison.Ordinal))
			{
				Avatars.SetUnlocks(IdxHeroes1);
			}
			else if (string.Equals(productId, GetPid(ShopItem.PackVillain1), StringComparison.Ordinal))
			{
				Avatars.SetUnlocks(IdxVillains1);
			}
			else
			{
				LogWrap.LogError("Purchased an unhandled avatar pack " + productId);
			}
		}
		else if (productId.StartsWith("shield"))
		{
			if (string.Equals(productId, GetPid(ShopItem.Shield10), StringComparison.Ordinal))
			{
				// All three bundles pass useMult false, and IconRep grows with bundle size: 0,
				// then 5, then 25.
				EventManager.FireShieldShower(new ShieldShowerEventArgs(10, 0, useMult: false));
			}
			else if (string.Equals(productId, GetPid(ShopItem.Shield100), StringComparison.Ordinal))
			{
				EventManager.FireShieldShower(new ShieldShowerEventArgs(100, 5, useMult: false));
			}
			else if (string.Equals(productId, GetPid(ShopItem.Shield1000), StringComparison.Ordinal))
			{
				EventManager.FireShieldShower(new ShieldShowerEventArgs(1000, 25, useMult: false));
			}
			else
			{
				LogWrap.LogError("Purchased an unhandled shield pack " + productId);
			}
		}
		else
		{
			LogWrap.LogError("Purchase failed - unrecognised product " + productId);
		}
	}

	private bool IsRestoredPurchase()
	{
		// Example: with InitTime 2.00, a purchase processed at 2.05 counts as restored, while one
		// at 2.20 does not.
		return IsRestoringPurchasesIos || UnityEngine.Time.time - InitTime < 0.1f;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		string id = product.definition.id;
		EventManager.FireWait(new WaitEventArgs(enable: false, id));
		// Unknown and unavailable failures show an error modal, and a duplicate transaction grants
		// the item again. Any other reason, such as user cancellation, only clears the wait state
		// and logs.
		if (failureReason == PurchaseFailureReason.Unknown)
		{
			EventManager.FireModalMsg(new ModalMsgEventArgs(true, "Err", "ErrStore"));
		}
		else if (failureReason == PurchaseFailureReason.PurchasingUnavailable)
		{
			EventManager.FireModalMsg(new ModalMsgEventArgs(true, "Err", "ErrPurchUn"));
		}
		else if (failureReason == PurchaseFailureReason.DuplicateTransaction)
		{
			LogWrap.LogFormat(LogCat.Game, "Duplicate transaction for product {0}. Restoring purchase now.", id);
			// This path fires no purchased event and records no analytics; the wait state was
			// already cleared above.
			ProcessPurchase(id);
		}
		LogWrap.LogErrorFormat("Purchase failed for product {0}. Reason: {1}.", product.definition.storeSpecificId, failureReason);
	}

	/// <summary>
	/// Forwards the Unity Channel listener callbacks to delegates that Init and OnInitialized
	/// assign. Each callback invokes its delegate directly, so the delegate must be set before the
	/// service calls back.
	/// </summary>
	private class UnityChannelLoginHandler : ILoginListener
	{
		internal Action initializeSucceededAction;

		internal Action<string> initializeFailedAction;

		internal Action<UserInfo> loginSucceededAction;

		internal Action<string> loginFailedAction;

		public void OnInitialized()
		{
			initializeSucceededAction();
		}

		public void OnInitializeFailed(string message)
		{
			initializeFailedAction(message);
		}

		public void OnLogin(UserInfo userInfo)
		{
			loginSucceededAction(userInfo);
		}

		public void OnLoginFailed(string message)
		{
			loginFailedAction(message);
		}
	}
}
