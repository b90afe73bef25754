// Stand-in for Unity IAP, the app store: it initialises with the configured products, knows no
// prices, and answers every purchase unpaid (OnPurchaseFailed). Receipt validation always refuses
// and the Tangle data holds no key.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public enum PurchaseProcessingResult { Complete, Pending }

	public interface IPurchasingModule { }

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get { return string.Empty; } }
		public string localizedTitle { get { return string.Empty; } }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		public string receipt { get { return null; } }
	}

	public class ProductCollection
	{
		public Product[] all { get; internal set; }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			// The product type is dropped, whereas Unity's ProductDefinition keeps it.
			products.Add(new ProductDefinition { id = id });
			return this;
		}
	}

	class StoreController : IStoreController, IExtensionProvider
	{
		readonly IStoreListener listener;

		public ProductCollection products { get; private set; }

		public StoreController(IStoreListener listener, ConfigurationBuilder builder)
		{
			this.listener = listener;
			products = new ProductCollection { all = builder.products.ConvertAll(d => new Product { definition = d }).ToArray() };
		}

		public void InitiatePurchase(string productId)
		{
			Product p = Array.Find(products.all, x => x.definition.id == productId);
			Console.WriteLine("[Store] purchase of " + productId + ": unpaid");
			// Unity IAP reports a purchase's outcome later, after the store answers. Here
			// OnPurchaseFailed runs before InitiatePurchase returns.
			listener.OnPurchaseFailed(p, p == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StoreController store = new StoreController(listener, builder);
			// Unity IAP calls OnInitialized asynchronously once the store replies. Here it runs
			// inside Initialize, before that call returns, with one object serving as both
			// controller and extension provider.
			listener.OnInitialized(store, store);
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message) { }
	}

	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	/// <summary>Holds no key.</summary>
	public static class GooglePlayTangle
	{
		public static byte[] Data() { return new byte[0]; }
	}

	/// <summary>Holds no key.</summary>
	public static class AppleTangle
	{
		public static byte[] Data() { return new byte[0]; }
	}

	/// <summary>Refuses every receipt.</summary>
	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			throw new IAPSecurityException("receipt not valid");
		}
	}
}
