// Stand-in for Unity IAP (UnityEngine.Purchasing), the app store's billing service, which is not
// rebuilt: the store knows the products it was given but takes no payment. Every purchase ends in
// OnPurchaseFailed, unless a test's own call to UnityPurchasing.ApproveNextPurchaseForTest lets
// the next one through to ProcessPurchase. It has no prices and restores nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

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
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		/// <summary>
		/// The modules are ignored in this stub, while Unity uses them to choose the store.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id, storeSpecificId;
		public ProductType type;
	}

	public class ProductMetadata
	{
		/// <summary>Empty: the stand-in has no prices.</summary>
		public string localizedPriceString = "";
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata = new ProductMetadata();
		public bool availableToPurchase = true;
	}

	public class ProductCollection
	{
		internal Product[] all;

		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public static class UnityPurchasing
	{
		static bool approveNext;

		/// <summary>Only a test calls this: the next purchase is paid.</summary>
		public static void ApproveNextPurchaseForTest() { approveNext = true; }

		internal static void Clear() { approveNext = false; }

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store { listener = listener };
			store.products.all = builder.products.Select(d => new Product { definition = d }).ToArray();
			// OnInitialized runs at once inside Initialize, and OnInitializeFailed is never called
			// in this stub, whereas Unity finishes initializing later, once the store answers.
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			public IStoreListener listener;

			public ProductCollection products { get; } = new ProductCollection();

			public void InitiatePurchase(Product product)
			{
				if (approveNext) {
					approveNext = false;
					// The listener's result is ignored here, and the answer comes before
					// InitiatePurchase returns, whereas Unity reports a purchase later.
					listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
				}
				else {
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				}
			}

			public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

			public void RestoreTransactions(Action<bool> callback) { callback(true); }
		}
	}
}
