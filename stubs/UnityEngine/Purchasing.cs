// Stand-in di Unity IAP (UnityEngine.Purchasing), il negozio: Initialize costruisce i prodotti del
// ConfigurationBuilder e chiama OnInitialized. Ogni acquisto risponde non pagato (OnPurchaseFailed):
// solo un test può mettere paidInTests a true, e allora risponde pagato (ProcessPurchase).
// RestoreTransactions di Apple risponde true e riconsegna soltanto ciò che è stato pagato.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing {

	public interface IStoreListener {
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension {
	}

	public interface IExtensionProvider {
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension {
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IPurchasingModule {
	}

	public class StandardPurchasingModule : IPurchasingModule {
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder {
		internal List<Product> prodotti = new List<Product>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type) {
			prodotti.Add(new Product(id));
			return this;
		}
	}

	public class UnityPurchasing {
		public static bool paidInTests;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
			var negozio = new Negozio { ascoltatore = listener, prodotti = new ProductCollection { lista = builder.prodotti } };
			// OnInitialized runs at once, inside Initialize, unlike Unity IAP, which reports
			// initialization asynchronously later.
			listener.OnInitialized(negozio, negozio);
		}

		class Negozio : IStoreController, IExtensionProvider, IAppleExtensions {
			internal IStoreListener ascoltatore;
			internal ProductCollection prodotti;
			List<Product> pagati = new List<Product>();

			public ProductCollection products { get { return prodotti; } }

			public void InitiatePurchase(Product product) {
				if (!paidInTests) {
					ascoltatore.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				pagati.Add(product);
				ascoltatore.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
			}

			public T GetExtension<T>() where T : IStoreExtension { return this is T estensione ? estensione : default(T); }

			public void RestoreTransactions(Action<bool> callback) {
				foreach (var p in pagati) ascoltatore.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = p });
				callback(true);
			}
		}
	}

	public class ProductCollection {
		internal List<Product> lista;

		public Product WithID(string id) { return lista.Find(p => p.definition.id == id); }
	}

	public class Product {
		internal Product(string id) { definition = new ProductDefinition { id = id, storeSpecificId = id }; }

		public ProductDefinition definition { get; }
		/// <summary>
		/// Always true, unlike a real store, where availability depends on the product data the
		/// store returns.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
	}

	public class ProductDefinition {
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct { get; internal set; }
	}

	public enum ProductType { NonConsumable }

	public enum PurchaseProcessingResult { Complete }

	public enum InitializationFailureReason { }

	public enum PurchaseFailureReason { PaymentDeclined }
}
