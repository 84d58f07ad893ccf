/*
 * Sets up in-app purchasing once per run and keeps the store handles in static fields shared by
 * all instances. Awake registers every SKU from Globals.GetSkus as a non-consumable product and
 * starts initialization. The store later calls OnInitialized, and only after that do price
 * lookups, purchases and restores work. ProcessPurchase unlocks the full version when that product
 * is bought.
 */
using UnityEngine;
using System;

using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener 
{
	/// <summary>
	/// Points at the most recently awakened instance; each Awake overwrites it.
	/// </summary>
	public static Purchaser Instance;
	
	/// <summary>
	/// Static, so the handles survive scene loads and later instances skip initialization once they
	/// are set.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

	public static event Action<bool> PurchaseComplete;


	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad (this.gameObject);
		
		// Until the store calls OnInitialized the controller is still null, so a second Awake in
		// that window starts initialization again.
		if (m_StoreController == null) 
		{
			InitializePurchasing ();
		} 
	}
	
	public void InitializePurchasing() 
	{
		Debug.Log ("<b> Initialize Unity Purchasing System </b>");
		
		if (IsInitialized ()) 
		{
			return;
		}
		
		// Initialization is asynchronous and reports back to this object through OnInitialized or
		// OnInitializeFailed.
		var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance());
		foreach (string skuValue in Globals.GetSkus())
		{
			Debug.Log(" --- Purchasing item with Sku : " + skuValue);
			builder.AddProduct ( skuValue, ProductType.NonConsumable);
		}
		UnityPurchasing.Initialize (this, builder);
	}
	
	public bool IsInitialized()
	{
		// Both handles are assigned together in OnInitialized, so they become non-null as a pair.
		bool isStoreController = m_StoreController != null;
		bool isStoreExtensionProvider = m_StoreExtensionProvider != null;
		bool isInit = isStoreController && isStoreExtensionProvider;
		
		Debug.Log(" Initialize Unity Purchasing System is Ready? : " + isInit +"\n Because "
		          +" StoreController : " + isStoreController +" & \t StoreExtensionProvider : "+ m_StoreExtensionProvider);
		
		return isInit;
	}
	
	public void PurchaseProduct ( string productString )
	{
		BuyProductID ( productString );
	}
	
	public string GetPriceString(string id)
	{
		if (IsInitialized ())
		{
			// Yields the store's localized price text, or an empty string when the store isn't
			// ready or the id is unknown, so callers must cope with a blank label.
			Product product = m_StoreController.products.WithID (id);
			
			if (product != null) 
				return product.metadata.localizedPriceString;
		}
		
		return string.Empty;
	}
	
	private void BuyProductID ( string productId ) 
	{
		if (IsInitialized ()) 
		{
			Product product = m_StoreController.products.WithID (productId);
			
			// Unknown or unavailable products, like calls made before initialization, end in a log
			// line only, and the caller gets no result.
			if (product != null && product.availableToPurchase) 
			{
				Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
				// The outcome arrives later through ProcessPurchase or OnPurchaseFailed.
				m_StoreController.InitiatePurchase (product);
			} 
			else 
			{
				Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		} 
		else 
		{
			Debug.Log ("BuyProductID FAIL. Not initialized.");
		}
	}
	
	public void RestorePurchases() 
	{
		if (!IsInitialized()) 
		{
			Debug.Log ("RestorePurchases FAIL. Not initialized.");
			return;
		}
		
		// A restore is only attempted on the macOS and iOS players, through the Apple extension;
		// other platforms just log a message.
		if (Application.platform == RuntimePlatform.OSXPlayer ||
		    Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			Debug.Log ("RestorePurchases started ...");
			
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions> ();

			// The callback only reports whether the restore request went through; restored
			// products themselves come back through ProcessPurchase.
			apple.RestoreTransactions ((result) => {
				Debug.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		} 
		else 
		{
			Debug.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}
	
	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{                                  
		Debug.Log ("OnInitialized: PASS");
		
		// Storing both handles is what makes IsInitialized return true from now on.
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
		
	}
	
	public void OnInitializeFailed (InitializationFailureReason error)
	{
		// The handles stay null, so later calls keep failing their readiness check until
		// InitializePurchasing runs again.
		Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
	}
	
	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args)
	{
		string testSku = args.purchasedProduct.definition.id;
		// The id is matched ordinally, and so case-sensitively, against the suffixed full-version
		// SKU; other products pass through with no effect.
		if (!String.IsNullOrEmpty (testSku) && 
			String.Equals(args.purchasedProduct.definition.id, Globals.GetSuffixedSku("rsfreloadedfullversion"),
			              StringComparison.Ordinal) )
		{
				ACPrefsManager.SetFullVersion (true);
				Debug.Log ("bought rsfreloadedfullversion ");
		}			
		// Returning Complete tells the store the purchase is finished, even for ids that matched
		// nothing.
		return PurchaseProcessingResult.Complete;
	}
	
	
	
	public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason)
	{
		// Logs the store-specific id, which can differ from the definition id used elsewhere.
		Debug.Log (
			string.Format ( "OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
			               product.definition.storeSpecificId,
			               failureReason)
			);
	}				
 }
