// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing stand-in that registers the products and fails every purchase as unpaid unless a test arms the next one as paid; like a store, it answers a purchase on the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		UserCancelled,
		DuplicateTransaction,
		Unknown
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public enum InitializationFailureReason
	{
		NoProductsAvailable
	}

	public interface IPurchasingModule
	{
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IUnityChannelExtensions : IStoreExtension
	{
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreController
	{
		ProductCollection products { get; }

		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);

		void OnInitializeFailed(InitializationFailureReason error);

		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	/// <summary>
	/// A product's id and kind; two definitions with the same id are the same product.
	/// </summary>
	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}

		public string id { get; private set; }

		/// <summary>
		/// The stand-in store uses the product id as its own id.
		/// </summary>
		public string storeSpecificId { get { return id; } }

		public ProductType type { get; private set; }

		public override bool Equals(object obj)
		{
			ProductDefinition other = obj as ProductDefinition;
			return other != null && string.Equals(id, other.id, StringComparison.Ordinal);
		}

		public override int GetHashCode()
		{
			return id == null ? 0 : id.GetHashCode();
		}
	}

	/// <summary>
	/// Store prices: every product has the same plain default price.
	/// </summary>
	public class ProductMetadata
	{
		public const decimal DefaultPrice = 0.99m;

		public const string DefaultCurrency = "USD";

		public ProductMetadata(decimal price, string currency)
		{
			localizedPrice = price;
			isoCurrencyCode = currency;
			localizedPriceString = "$" + price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
		}

		public decimal localizedPrice { get; private set; }

		public string isoCurrencyCode { get; private set; }

		public string localizedPriceString { get; private set; }
	}

	public class Product
	{
		public Product(ProductDefinition definition)
		{
			this.definition = definition;
			metadata = new ProductMetadata(ProductMetadata.DefaultPrice, ProductMetadata.DefaultCurrency);
			availableToPurchase = true;
		}

		public ProductDefinition definition { get; private set; }

		public ProductMetadata metadata { get; private set; }

		public bool availableToPurchase { get; private set; }

		/// <summary>
		/// True once the product has been paid for.
		/// </summary>
		public bool hasReceipt { get { return transactionID != null; } }

		public string transactionID { get; internal set; }
	}

	public class ProductCollection
	{
		private readonly Dictionary<string, Product> ById = new Dictionary<string, Product>(StringComparer.Ordinal);

		internal ProductCollection(IEnumerable<ProductDefinition> definitions)
		{
			foreach (ProductDefinition definition in definitions)
			{
				ById[definition.id] = new Product(definition);
			}
		}

		internal IEnumerable<Product> all { get { return ById.Values; } }

		/// <summary>
		/// The product with this id, or null when none was registered.
		/// </summary>
		public Product WithID(string id)
		{
			Product product;
			return id != null && ById.TryGetValue(id, out product) ? product : null;
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule Module = new StandardPurchasingModule();

		private static bool NextPurchasePaid;

		public static StandardPurchasingModule Instance()
		{
			return Module;
		}

		/// <summary>
		/// Test hook: paid = true makes the next InitiatePurchase succeed (ProcessPurchase is called);
		/// false restores the default, where it fails as UserCancelled. Used up by one purchase.
		/// </summary>
		public static void ArmNextPurchase(bool paid)
		{
			NextPurchasePaid = paid;
		}

		internal static bool TakeNextPurchasePaid()
		{
			bool paid = NextPurchasePaid;
			NextPurchasePaid = false;
			return paid;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

		private ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			return AddProducts(new ProductDefinition[] { new ProductDefinition(id, type) });
		}

		public ConfigurationBuilder AddProducts(IEnumerable<ProductDefinition> products)
		{
			foreach (ProductDefinition definition in products)
			{
				if (!Products.Contains(definition))
				{
					Products.Add(definition);
				}
			}
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// Registers the builder's products and answers the listener at once: OnInitialized with a
		/// controller, or OnInitializeFailed(NoProductsAvailable) when no product was added.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.Products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			StoreController controller = new StoreController(listener, new ProductCollection(builder.Products));
			listener.OnInitialized(controller, controller);
		}
	}

	/// <summary>
	/// The stand-in store: the controller and its extensions in one.
	/// </summary>
	internal class StoreController : IStoreController, IExtensionProvider, IAppleExtensions, IUnityChannelExtensions
	{
		private static int TransactionCount;

		private readonly IStoreListener Listener;

		internal StoreController(IStoreListener listener, ProductCollection products)
		{
			Listener = listener;
			this.products = products;
		}

		public ProductCollection products { get; private set; }

		/// <summary>
		/// Answers on the next frame, as a store answers from outside the game.
		/// </summary>
		public void InitiatePurchase(Product product)
		{
			bool paid = StandardPurchasingModule.TakeNextPurchasePaid();
			new GameObject("StoreAnswer").AddComponent<StoreAnswer>().Answer = delegate
			{
				if (!paid)
				{
					Listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
					return;
				}
				TransactionCount++;
				product.transactionID = "T" + TransactionCount.ToString("D6");
				Listener.ProcessPurchase(new PurchaseEventArgs(product));
			};
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T ? (T)(object)this : default(T);
		}

		/// <summary>
		/// Delivers again every non-consumable paid for in this store, then reports success.
		/// </summary>
		public void RestoreTransactions(Action<bool> callback)
		{
			foreach (Product product in products.all)
			{
				if (product.hasReceipt && product.definition.type == ProductType.NonConsumable)
				{
					Listener.ProcessPurchase(new PurchaseEventArgs(product));
				}
			}
			callback(true);
		}
	}

	/// <summary>
	/// The store's answer to one purchase: given in its first Update, then gone.
	/// </summary>
	internal class StoreAnswer : MonoBehaviour
	{
		internal Action Answer;

		private void Update()
		{
			Destroy(gameObject);
			Answer();
		}
	}
}
