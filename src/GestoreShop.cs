using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class GestoreShop : MonoBehaviour, IStoreListener
{
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

	public static string prodotto_mano_nera = "new_hand_black";
	////Descrivere qui i prodotti come sono su Google Play e su Apple Store
	//(Se vuoi puoi definire tutto nell'editor e recuperare gli indirizzi da lì prima di inizializzare)


	void Start()
	{
		if (m_StoreController == null) {
			InitializePurchasing ();
		}
	}

	public void InitializePurchasing()
	{
		if (IsInitialized())
		{
			return;
		}
			
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance ());

		builder.AddProduct (prodotto_mano_nera, ProductType.NonConsumable);
			
		// IL PRODOTTO E' CONSUMABILE SE VUOI COMPRARE PIU' VOLTE!!


		// Ora prova ad acquistare tramite BuyProductID(indirizzo prodotto)
		UnityPurchasing.Initialize(this, builder);
	}


	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}


	public void CompraPack(int num){
		switch(num){
		case 1:
			BuyProductID(prodotto_mano_nera);
			break;
		}
	}

	private void BuyProductID(string productId)
	{
		if (IsInitialized())
		{
			Product product = m_StoreController.products.WithID(productId);

			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				m_StoreController.InitiatePurchase(product);
			}
			else
			{
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

	//IL MESSAGGIO SE CLICKI SUL BOTTONE RESTORE SU APPLE
	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");

			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions((result) => {
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	//METODI IN RISPOSTA AD EVENTI :
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}


	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	// COMPRATO
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		Debug.Log ("COMPRATO");
		///TI DICO CHE è STATO COMPRATO
		if (String.Equals(args.purchasedProduct.definition.id, prodotto_mano_nera, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			// AZIONI DI FARE SE HAI COMPRATO IL MODO NERO
			GameObject.FindGameObjectWithTag("Controller").SendMessage("CompraMano", 1);
			Debug.Log ("COMPRATO");
		}
		else
		{
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}

		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}
}
