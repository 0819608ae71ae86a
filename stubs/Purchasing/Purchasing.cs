// Stand-in for Unity IAP (UnityEngine.Purchasing): billing, not rebuilt. UnityPurchasing.Initialize hands the
// listener, on a following frame, a store whose products are the ConfigurationBuilder's (available, with no
// price data: the price text is "—"). Billing answers unpaid: InitiatePurchase ends on a following frame in
// OnPurchaseFailed with PaymentDeclined. Only a test's own call may make the store pay:
// StandInStore.PayNextPurchase() makes the next InitiatePurchase end in ProcessPurchase, with a receipt that
// no key signs. Restoring restores nothing (RestoreTransactions answers false). Engine.Reset clears the
// pay request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { }

	public interface IPurchasingModule { }
	public interface IStoreExtension { }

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
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id }, metadata = new ProductMetadata { localizedPriceString = "—" }, availableToPurchase = true });
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get; internal set; }
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		readonly List<Product> all;
		internal ProductCollection(List<Product> all) { this.all = all; }
		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new StandInStore(listener, builder.products);
			ServiceObject.Later(() => listener.OnInitialized(store, store));
		}
	}

	public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		static bool payNext;
		readonly IStoreListener listener;

		static StandInStore() { Engine.Resetting += () => payNext = false; }

		// Test hook: the next purchase is paid.
		public static void PayNextPurchase() { payNext = true; }

		internal StandInStore(IStoreListener listener, List<Product> products)
		{
			this.listener = listener;
			this.products = new ProductCollection(products);
		}

		public ProductCollection products { get; }

		public void InitiatePurchase(Product product)
		{
			bool paid = payNext;
			payNext = false;
			string transaction = Guid.NewGuid().ToString("N");
			ServiceObject.Later(() =>
			{
				if (!paid)
				{
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				product.receipt = JsonSerializer.Serialize(new { Store = "StandInStore", TransactionID = transaction, Payload = "" });
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			});
		}

		public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

		public void RestoreTransactions(Action<bool> callback) { ServiceObject.Later(() => callback(false)); }
	}
}

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message) { }
	}

	// A receipt is valid only when the store's key signs it. The keys here are empty (see the tangles), so
	// no receipt is valid: Validate always throws, as the real validator does with keys that sign nothing.
	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			throw new IAPSecurityException("No key signs this receipt: " + unityIAPReceipt);
		}
	}

	// The classes that Unity IAP's obfuscator generates with the stores' keys; no key exists here.
	public static class GooglePlayTangle
	{
		public static byte[] Data() { return new byte[0]; }
	}

	public static class AppleTangle
	{
		public static byte[] Data() { return new byte[0]; }
	}
}
