// Plain stand-in of Unity IAP (UnityEngine.Purchasing) for the game's store listener: no store is reached and
// nothing is ever paid. UnityPurchasing.Initialize fails with InitializationFailureReason.AppNotKnown (that enum
// is the engine stand-in's), and every purchase fails with PurchaseFailureReason.PaymentDeclined.
// Only a test may make one purchase go through: StandInStore.PayNextPurchase(productId) lets the next
// Initialize succeed and the next purchase of that product be paid (ProcessPurchase gets it), once.
// Engine.Reset forgets an unused payment.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IExtensionProvider { }

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance() { return instance; }
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public ProductType type { get; private set; }

		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public bool availableToPurchase { get { return true; } }
		public bool hasReceipt { get { return receipt != null; } }
		public string receipt { get; internal set; }
		public string transactionID { get; internal set; }

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
		}
	}

	public class ProductCollection
	{
		readonly List<Product> products;

		internal ProductCollection(List<Product> products)
		{
			this.products = products;
		}

		public Product WithID(string id)
		{
			return products.FirstOrDefault(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product product)
		{
			purchasedProduct = product;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new Product(new ProductDefinition(id, type)));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (StandInStore.paidProductId == null)
				listener.OnInitializeFailed(InitializationFailureReason.AppNotKnown);
			else
			{
				StandInStore store = new StandInStore(listener, builder.products);
				listener.OnInitialized(store, store);
			}
		}
	}

	/// <summary>The store behind the stand-in: it declines every payment but the one a test has paid.</summary>
	public class StandInStore : IStoreController, IExtensionProvider
	{
		internal static string paidProductId;
		static int lastTransaction;

		readonly IStoreListener listener;

		static StandInStore()
		{
			StandIn.Engine.Resetting += () => paidProductId = null;
		}

		internal StandInStore(IStoreListener listener, List<Product> products)
		{
			this.listener = listener;
			this.products = new ProductCollection(products);
		}

		/// <summary>For tests only: the next purchase of productId is paid.</summary>
		public static void PayNextPurchase(string productId)
		{
			paidProductId = productId;
		}

		public ProductCollection products { get; private set; }

		public void InitiatePurchase(string productId)
		{
			Product product = products.WithID(productId);
			if (product == null)
			{
				listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable)), PurchaseFailureReason.ProductUnavailable);
				return;
			}
			InitiatePurchase(product);
		}

		public void InitiatePurchase(Product product)
		{
			if (product.definition.id != paidProductId)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			paidProductId = null;
			product.transactionID = "standin-" + ++lastTransaction;
			product.receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		public void ConfirmPendingPurchase(Product product)
		{
		}
	}
}
