/*
 * Wraps Unity Purchasing for a single non-consumable product that removes ads. Start keeps the
 * object across scenes and initializes the store. OnInitialized then fills the static controller
 * and extensions that every later call requires. Purchases go from BuyPremium or BuyProduct to
 * InitiatePurchase and return through ProcessPurchase, and failures and restore results reach
 * listeners through the static actions.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : SingletonBehaviour<IAPManager>, IStoreListener {

	//Delegate
	public static Action OnIAPSuccess; 
	public static Action<string> OnIAPFailed;
	
	//Product IDs
	public static string noAdsKey = "com.telbetor.spacefrontier.noads";

	//Private
	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
	
	/// <summary>
	/// Display name and price for UI; both read N/A until the store is initialized.
	/// </summary>
	public class ProductInfo {

		public string Name;
		public string Price;

		public ProductInfo(string name, string price) {
			Name = name;
			Price = price;
		}
	}

	void Start(){

		DontDestroyOnLoad(this);

		// The controller is static, so later instances skip initialization once one has succeeded.
		if (m_StoreController == null) {
			InitializePurchasing();
		}
	}

	public void InitializePurchasing() {
		//If Already Initialized and configured we wont call initialize again
		if (IsInitialized()) {
			return;
		}

		Debug.Log ("Initializing purchasing");

		//Create Configuration Builder
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		//No Ads
		builder.AddProduct(noAdsKey, ProductType.NonConsumable);

		//Initialize Purchasing with pur Configuration
		UnityPurchasing.Initialize(this, builder);
	}

	/// <summary>
	/// Both are set together only in OnInitialized.
	/// </summary>
	public bool IsInitialized() {
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void BuyProduct(string key) {

		if (!IsInitialized()) {
			return;
		}
		
		BuyProductID(key);
	}

	public ProductInfo GetProductInfo(string key) {
		ProductInfo info = new ProductInfo("N/A", "N/A");

		if (IsInitialized()) {
			info = new ProductInfo(m_StoreController.products.WithID(key).metadata.localizedTitle, m_StoreController.products.WithID(key).metadata.localizedPriceString);
		}

		return info;
	}

	void BuyProductID(string productId) {
		//If IAP is initialized
		try {
			if (IsInitialized()) {
				Product product = m_StoreController.products.WithID(productId);

				// A purchase starts only for a known product the store marks as available. A null
				// product logs an empty name.
				if (product != null && product.availableToPurchase) {
					m_StoreController.InitiatePurchase(product);
				}
				else {
					Debug.Log("Failed to purchase: " + product);
				}
			}
		}
		catch (Exception e) {
			//Inform about error
			Debug.Log("Error in purchasing: " + e);
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
		Debug.Log ("IAP initialized");
	}

	public void OnInitializeFailed(InitializationFailureReason error) {

		if (!IsInitialized()) {
			return;
		}

		Debug.Log ("IAP initialize failed with error: " + error);
	}

	/// <summary>
	/// Called by the store for new and restored purchases. OnIAPSuccess fires for any product, but
	/// only an exact, case-sensitive match with noAdsKey grants no ads.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		
		if (OnIAPSuccess != null) {
			OnIAPSuccess ();
		}

		Debug.Log ("Purchase successful: " + args.purchasedProduct.definition.id);

		if (String.Equals(args.purchasedProduct.definition.id, noAdsKey, StringComparison.Ordinal)) {
			GiveNoAds();

			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		else {
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}
		
		// Complete tells Unity Purchasing the transaction is finished, so it is not delivered
		// again.
		return PurchaseProcessingResult.Complete;
	}

	public static Action OnRestoredPurchases;
	public static Action OnRestoredFailed;

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
		
		// Failures that arrive before initialization are dropped without notifying OnIAPFailed.
		if (!IsInitialized()) {
			return;
		}

		if (OnIAPFailed != null) {
			OnIAPFailed (failureReason.ToString ());
		}

		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}

	public void RestorePurchases() {

		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases failed. Not initialized.");
			return;
		}

		Debug.Log("RestorePurchases started ...");

		// Fetch the Apple store-specific subsystem.
		var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

		// Begin the asynchronous process of restoring purchases. 
		apple.RestoreTransactions((result) => {
			// The first phase of restoration. If no more responses are received on ProcessPurchase then no purchases
			// are available to be restored.

			if (result){

				// A true result fires OnRestoredPurchases and a false one fires OnRestoredFailed;
				// neither carries product details.
				if (IAPManager.OnRestoredPurchases != null) {
					IAPManager.OnRestoredPurchases ();
				}

				Debug.Log ("RestorePurchases :" + result + " (Success)");
			}
			else { 

				if (IAPManager.OnRestoredFailed != null) {
					IAPManager.OnRestoredFailed ();
				}

				Debug.Log ("RestorePurchases :" + result + " (Fail)");
			}
		});
	}

	public void BuyPremium(){
		Debug.Log ("Buying premium...");
		//First we check if we are initialized
		BuyProduct (noAdsKey);
	}

	public void GiveNoAds(){
		Debug.Log ("Giving 'no ads' IAP");
		// Called from ProcessPurchase for each delivery of noAdsKey, restored ones included.
		SaveData.SaveNoAds ();
		AdManager.HideAllAds ();
	}
}
