// A plain stand-in for the store library Unity IAP (UnityEngine.Purchasing): only the members the game calls.
// It is a billing stand-in and answers unpaid: InitiatePurchase ends in OnPurchaseFailed, unless a test's own call
// StandInStore.SetPaying(true) sets it to pay. Its answers come on the next frame, as a store's do.
// Restoring (IAppleExtensions.RestoreTransactions) hands each non-consumable purchase it issued a receipt for to
// ProcessPurchase again, then calls back true; it issues receipts only while paying, so unpaid nothing is restored.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum PurchaseProcessingResult { Complete }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product p, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> m_Products = new List<Product>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			m_Products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id, type = type } });
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
		public ProductType type { get; internal set; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get { return "\u00a5" + localizedPrice; } }
		public decimal localizedPrice { get { return StandInStore.Price; } }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		readonly List<Product> m_Products;
		internal ProductCollection(List<Product> products) { m_Products = products; }
		public Product WithID(string id) { return m_Products.Find(p => p.definition.id == id); }
		public Product WithStoreSpecificID(string id) { return m_Products.Find(p => p.definition.storeSpecificId == id); }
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
			var store = new StandInStore(listener, builder.m_Products);
			Frames.Later(0f, () => listener.OnInitialized(store, store));
		}
	}

	// The stand-in store: it holds the configured products and issues a receipt for each paid purchase.
	public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		public const decimal Price = 120m;
		internal static bool s_Paying;
		internal static readonly Dictionary<string, Security.IPurchaseReceipt> s_Issued = new Dictionary<string, Security.IPurchaseReceipt>();

		// Only a test calls this: true makes purchases pay and their receipts pass the check.
		public static void SetPaying(bool paying) { s_Paying = paying; }

		readonly IStoreListener m_Listener;
		public ProductCollection products { get; private set; }

		internal StandInStore(IStoreListener listener, List<Product> products)
		{
			m_Listener = listener;
			this.products = new ProductCollection(products);
		}

		public void InitiatePurchase(string productId)
		{
			var product = products.WithID(productId);
			if (product == null) { Debug.LogWarning("Unable to purchase unknown product with id: " + productId); return; }
			Frames.Later(0f, () =>
			{
				if (!s_Paying) { m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
				string id = "standin-" + (s_Issued.Count + 1);
				product.receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"" + id + "\",\"Payload\":\"" + productId + "\"}";
				s_Issued[product.receipt] = new Security.StandInReceipt { productID = productId, purchaseDate = DateTime.UtcNow, transactionID = id };
				m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
			});
		}

		public T GetExtension<T>() { return (T)(object)this; }

		public void RestoreTransactions(Action<bool> callback)
		{
			Frames.Later(0f, () =>
			{
				foreach (var issued in s_Issued)
				{
					var product = products.WithID(issued.Value.productID);
					if (product == null || product.definition.type != ProductType.NonConsumable) continue;
					product.receipt = issued.Key;
					m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
				}
				callback(true);
			});
		}
	}
}
