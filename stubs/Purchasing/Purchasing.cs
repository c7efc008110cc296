// Stands in for Unity IAP (UnityEngine.Purchasing + .Extension): a fake store that initializes at once,
// answers purchases unpaid (unless a test sets StoreTestSwitch.TestStorePays) and restores nothing.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
	// Test-only switch: only tests set it, to make the store pay for purchases.
	public static class StoreTestSwitch
	{
		public static bool TestStorePays;
	}

	public enum ProductType { NonConsumable }

	public enum PurchaseProcessingResult { Complete }

	public enum PurchaseFailureReason { ProductUnavailable, UserCancelled }

	public enum InitializationFailureReason { }

	public class ProductDefinition
	{
		public string id { get; private set; }

		internal ProductDefinition(string id) { this.id = id; }
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }

		internal Product(ProductDefinition definition) { this.definition = definition; }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IStoreController
	{
		void InitiatePurchase(string productId);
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
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		/// <summary>
		/// The module argument is ignored, and AddProduct below ignores the product type; only the
		/// ids are kept.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id));
			return this;
		}
	}

	public abstract class UnityPurchasing
	{
		/// <summary>
		/// OnInitialized runs before this method returns, unlike Unity IAP, which reports
		/// initialization later. The same store object is passed as both the controller and the
		/// extension provider.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Console.WriteLine("Store: initialized with " + builder.products.Count + " products");
			var store = new FakeStore(listener, builder.products);
			listener.OnInitialized(store, store);
		}

		// The store: answers a purchase or a restore at the next frame.
		class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;
			readonly List<ProductDefinition> products;

			public FakeStore(IStoreListener listener, List<ProductDefinition> products)
			{
				this.listener = listener;
				this.products = products;
			}

			public void InitiatePurchase(string productId)
			{
				var definition = products.Find(d => d.id == productId);
				var product = new Product(definition ?? new ProductDefinition(productId));
				EngineHost.NextFrame(() => {
					if (definition == null) {
						Console.WriteLine("Store: purchase " + productId + " unknown product");
						listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
					} else if (StoreTestSwitch.TestStorePays) {
						Console.WriteLine("Store: purchase " + productId + " paid");
						listener.ProcessPurchase(new PurchaseEventArgs(product));
					} else {
						Console.WriteLine("Store: purchase " + productId + " not paid");
						listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
					}
				});
			}

			public T GetExtension<T>()
			{
				return this is T t ? t : default(T);
			}

			/// <summary>
			/// No receipts are checked here: the callback always gets true one frame later, and
			/// ProcessPurchase is never called for a restore.
			/// </summary>
			public void RestoreTransactions(Action<bool> callback)
			{
				EngineHost.NextFrame(() => {
					Console.WriteLine("Store: restore found nothing");
					callback(true);
				});
			}
		}
	}
}
