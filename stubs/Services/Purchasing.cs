// Stand-in for Unity IAP (UnityEngine.Purchasing): a local store that knows the products it is given and answers purchases unpaid, unless a test sets UnityPurchasing.TestPays; no network is used.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule
	{
	}
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum FakeStoreUIMode { Default, StandardUser, DeveloperUser }
	public enum AndroidStore { GooglePlay, NotSpecified }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, UserCancelled, PaymentDeclined, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public static class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RegisterPurchaseDeferredListener(Action<Product> callback);
	}

	public interface IGooglePlayConfiguration
	{
		void SetPublicKey(string key);
	}

	public class ProductDefinition
	{
		public string id;
		public string storeSpecificId;
		public ProductType type;
		public bool enabled = true;
	}

	public class ProductMetadata
	{
		public string localizedTitle;
		public string localizedDescription;
		public string isoCurrencyCode = "USD";
		public decimal localizedPrice;
		public string localizedPriceString = "$0.00";
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase = true;
		public string transactionID;
		public string receipt;
	}

	public class ProductCollection
	{
		public Product[] all;
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	// Store ids by store name, filled by the collection initializer { { id, store }, ... }.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		Dictionary<string, string> ids = new Dictionary<string, string>();

		public void Add(string id, string store)
		{
			ids[store] = id;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return ids.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public FakeStoreUIMode useFakeStoreUIMode;
		public AndroidStore androidStore = AndroidStore.GooglePlay;

		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal Store store = new Store();
		internal List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(IPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public T Configure<T>()
		{
			return (T)(object)store;
		}

		// This store is its own store, so a product's store-specific id is its id.
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.Add(new Product
			{
				definition = new ProductDefinition { id = id, storeSpecificId = id, type = type },
				metadata = new ProductMetadata { localizedTitle = id, localizedDescription = id }
			});
			return this;
		}
	}

	public static class UnityPurchasing
	{
		// Test-only switch: when true the store pays for InitiatePurchase. Nothing in the game or the stand-ins sets it.
		public static bool TestPays;

		/// <summary>
		/// Calls OnInitialized before returning, with the one store object as both controller and
		/// extension provider, whereas Unity IAP reports initialization later; this stub never
		/// calls OnInitializeFailed.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			builder.store.listener = listener;
			builder.store.products.all = builder.products.ToArray();
			listener.OnInitialized(builder.store, builder.store);
		}
	}

	class Store : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayConfiguration
	{
		internal IStoreListener listener;

		public ProductCollection products { get; } = new ProductCollection();

		/// <summary>
		/// The listener is answered before InitiatePurchase returns. The PurchaseProcessingResult
		/// that ProcessPurchase gives back is dropped, and receipt stays null.
		/// </summary>
		public void InitiatePurchase(Product product)
		{
			if (!UnityPurchasing.TestPays)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
				return;
			}
			product.transactionID = Guid.NewGuid().ToString("N");
			listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
		}

		public T GetExtension<T>()
		{
			return (T)(object)this;
		}

		// A purchase is never deferred here.
		public void RegisterPurchaseDeferredListener(Action<Product> callback)
		{
		}

		public void SetPublicKey(string key)
		{
		}
	}
}
