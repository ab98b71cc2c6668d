// Stand-in for Unity IAP (a billing service): the store knows the products it was configured with and answers every
// purchase as not paid (PurchasingUnavailable). Only a test may approve a purchase, through UnityStandIn.Store.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum FakeStoreUIMode { Default, StandardUser, DeveloperUser }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public enum PurchaseProcessingResult { Complete, Pending }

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
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance() => _instance;

		public bool useMockBillingSystem { get; set; }
		public FakeStoreUIMode useFakeStoreUIMode { get; set; }
	}

	/// <summary>Store ids of one product, by store name.</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> _ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (var store in stores)
				_ids[store] = id;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => _ids.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// Keeps only the first store-specific id, or the product id when storeIDs is null or
			// empty; Unity IAP keeps one id per store.
			products.Add(new ProductDefinition(id, storeIDs?.Select(x => x.Value).FirstOrDefault() ?? id, type));
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; }
		public string storeSpecificId { get; }
		public ProductType type { get; }

		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		/// <summary>The store gives no price here.</summary>
		public string localizedPriceString => "";
	}

	public class Product
	{
		internal Product(ProductDefinition definition) => this.definition = definition;

		public ProductDefinition definition { get; }
		/// <summary>
		/// Always true, while Unity IAP reports false for products the store did not offer.
		/// </summary>
		public bool availableToPurchase => true;
		public ProductMetadata metadata { get; } = new ProductMetadata();
	}

	public class ProductCollection
	{
		readonly List<Product> _products;

		internal ProductCollection(IEnumerable<Product> products) => _products = products.ToList();

		public Product WithID(string id) => _products.FirstOrDefault(x => x.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product product) => purchasedProduct = product;

		public Product purchasedProduct { get; }
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new UnityStandIn.Store(listener, builder.products.Select(x => new Product(x)));
			// The listener gets OnInitialized at once, inside Initialize; in Unity IAP
			// initializing is asynchronous and may end in OnInitializeFailed.
			listener.OnInitialized(store, store);
		}
	}
}

namespace UnityStandIn
{
	using UnityEngine.Purchasing;

	/// <summary>The stand-in store: refuses every purchase unless a test has approved the next one.</summary>
	public sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		static bool _approveNext;
		readonly IStoreListener _listener;

		internal Store(IStoreListener listener, IEnumerable<Product> products)
		{
			_listener = listener;
			this.products = new ProductCollection(products);
		}

		/// <summary>For tests only: the next purchase is paid.</summary>
		public static void ApproveNextPurchase() => _approveNext = true;

		public ProductCollection products { get; }

		public void InitiatePurchase(Product product)
		{
			if (_approveNext)
			{
				_approveNext = false;
				// The ProcessPurchase result is ignored, so a Pending purchase is never delivered
				// again as Unity IAP would.
				_listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
			else
				_listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
		}

		public T GetExtension<T>() where T : IStoreExtension => this is T extension ? extension : default;

		public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(false);
	}
}
