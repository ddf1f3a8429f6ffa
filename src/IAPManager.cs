/*
 * Runs in-app purchases through the native plugin's billing API. Start seeds default price strings
 * in PlayerPrefs and asks the store for the products configured in the billing settings; the
 * store's reply saves each localized price and relabels the shop buttons. Buy methods pass an
 * entry of m_products to BuyProduct. The billing events, attached in OnEnable and detached in
 * OnDisable, send completed purchases to onPurchased and restored ones to onRestore, and both
 * grant the item by matching its product identifier. One instance lives across scenes through the
 * static instance field.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using GameAnalyticsSDK;

public class IAPManager : MonoBehaviour {
	/// <summary>
	/// Set by the first manager to wake; other scripts call purchases and restores through it.
	/// </summary>
	public static IAPManager instance;
	
	/// <summary>
	/// Filled in Start from the plugin's billing settings; each buy method indexes into it, so it
	/// must be called only after Start has run.
	/// </summary>
	VoxelBusters.NativePlugins.BillingProduct[] m_products;

	void Awake(){
		// The first manager keeps itself; any later copy destroys its own game object so only one
		// set of billing handlers answers store events.
		if(instance == null){
			instance = this;
			
		}
		else{
			Destroy(gameObject);
		}
		
		DontDestroyOnLoad(gameObject);
        // Connectivity and analytics are set up in Awake so both are ready before Start requests
        // products.
        NPBinding.NetworkConnectivity.Initialise();
        GameAnalytics.Initialize();
	}


    // Use this for initialization
    void Start () {

		// The "BuyHints" key doubles as a first-run marker: defaults are written only when it was
		// never set, so prices saved later from the store are not overwritten on the next launch.
		if(!PlayerPrefs.HasKey("BuyHints")){
            PlayerPrefs.SetString("5HintsRate", "$0.99");
            PlayerPrefs.SetString("15HintsRate", "$1.99");
            PlayerPrefs.SetString("50HintsRate", "$4.99");
            PlayerPrefs.SetString("BuyHints", "$1.99");
            PlayerPrefs.SetString("RemoveAdsRate", "$0.99");
            PlayerPrefs.Save();
		}

		// The request is answered through OnDidFinishProductsRequest, which replaces the default
		// prices.
		m_products = NPSettings.Billing.Products;
		RequestBillingProducts(m_products);
	}

	/// <summary>
	/// Each label is built as the Buy text plus " (" plus the saved price plus ")": with "Buy" and
	/// a 5HintsRate of "$0.99" the first pack reads "Buy ($0.99)". Nothing happens when the scene
	/// has no GameManagerScript.
	/// </summary>
	public void setRate(){
		print("Set Rate");
		if(GameManagerScript.instance != null){
            // The heading is the first child of each button's parent, while the price label is the
            // first Text found under the button itself.
            GameManagerScript.instance.packOneButton.parent.GetChild(0).GetComponent <Text > ().text = LanguageManager.currentLanguage["Solutions"];
            GameManagerScript.instance.packTwoButton.parent.GetChild(0).GetComponent <Text > ().text = LanguageManager.currentLanguage["Solutions"];
            GameManagerScript.instance.packThreeButton.parent.GetChild(0).GetComponent <Text > ().text = LanguageManager.currentLanguage["Solutions"];
            GameManagerScript.instance.packOneButton.GetComponentInChildren <Text > ().text = LanguageManager.currentLanguage["Buy"]+ " ("+ PlayerPrefs.GetString("5HintsRate") + ")";
            GameManagerScript.instance.packTwoButton.GetComponentInChildren <Text > ().text = LanguageManager.currentLanguage["Buy"] + " ("+ PlayerPrefs.GetString("15HintsRate") + ")";
            GameManagerScript.instance.packThreeButton.GetComponentInChildren <Text > ().text = LanguageManager.currentLanguage["Buy"] + " ("+ PlayerPrefs.GetString("50HintsRate") + ")";
            GameManagerScript.instance.rewardVidoeButton.transform.GetComponentInChildren<Text>().text = LanguageManager.currentLanguage["Watch Ad"];
        }

    }
    void RequestBillingProducts (BillingProduct[] _products){
        NPBinding.Billing.RequestForBillingProducts(_products);
	}
	
	void OnEnable(){
		// Handlers live only while the component is enabled, so a disabled or destroyed manager
		// receives no billing callbacks.
		Billing.DidFinishRequestForBillingProductsEvent		+= OnDidFinishProductsRequest;
		Billing.DidFinishProductPurchaseEvent				+= OnDidFinishTransaction;
		Billing.DidFinishRestoringPurchasesEvent			+= OnDidFinishRestoringPurchases;
	}

	void OnDisable(){
		Billing.DidFinishRequestForBillingProductsEvent		-= OnDidFinishProductsRequest;
		Billing.DidFinishProductPurchaseEvent				-= OnDidFinishTransaction;
		Billing.DidFinishRestoringPurchasesEvent			-= OnDidFinishRestoringPurchases;
	}

	public void BuyHintItem(){

		// Which product this buys depends on the order of products in the billing settings.
		NPBinding.Billing.BuyProduct(m_products[0]);

	}

	/// <summary>
	/// The index comes from the caller and must lie within m_products, or the array access throws.
	/// </summary>
	public void BuyPack(int index){
		print(m_products[index]);
        NPBinding.Billing.BuyProduct(m_products[index]);
	}

	public void BuyRemoveAds(){
		// Once "AdRemoved" exists, no purchase is started.
		if(PlayerPrefs.HasKey("AdRemoved")){
			return;
		}

		print("coming in app");
        GameAnalytics.NewDesignEvent("Remove Ads Button Clicked");
        NPBinding.Billing.BuyProduct(m_products[1]);
	}

	public void RestoreCompletedTransactions(){
        NPBinding.Billing.RestorePurchases();
	}
	
	/// <summary>
	/// Grants the item that matches the product identifier; an identifier matching none of the five
	/// does nothing. When isRestroed is true (the store reports the item as already owned), the
	/// analytics business event is skipped for solutions and remove-ads, but hint packs always log
	/// it and always add hints. The price is cast to int, so 1.99 is logged as 1.
	/// </summary>
	void onPurchased(BillingProduct product, bool isRestroed){
		
		String identifier = product.ProductIdentifier;
		if(identifier == "com.talmera.stackandcrack.solutions"){
			if(isRestroed ==false)
				GameAnalytics.NewBusinessEvent (product.CurrencyCode, (int)product.Price, identifier, "Solutions","Solutions");

            PlayerPrefManager.HintPurchaseUpdate();
			// The buy-hint panel is closed only when it is showing.
			if(GameManagerScript.instance.buyHintPanel.gameObject.activeSelf){
				TweenAnimations.instance.closeBuyHint();
			}

            // After a solutions purchase, the hint button shows the purchase sprite and the
            // hint-count label's parent is hidden.
            GameManagerScript.instance.hintButton.GetChild(0).GetChild(0).GetComponent<Image>().sprite = HintManager.instance.purchaseHintSprite;
			HintManager.instance.hintLable.transform.parent.gameObject.SetActive(false);
		}
		else if(identifier == "com.talmera.stackandcrack.removeads"){
            if(isRestroed == false)
                GameAnalytics.NewBusinessEvent (product.CurrencyCode, (int)product.Price, identifier, "Ad","Ads Removed");
            AdManagerScript.instance.removeAdsDone();
        }
        else if(identifier == "com.talmera.stackandcrack.5hints"){
			GameAnalytics.NewBusinessEvent (product.CurrencyCode, (int)product.Price, identifier, "Hints","Hints");

			if(GameManagerScript.instance.buyHintPanel.gameObject.activeSelf){
				TweenAnimations.instance.closeBuyHint();
			}
			
			// The stored count grows by 5, and the on-screen count refreshes only when this scene
			// has a HintManager.
			PlayerPrefManager.addHintsOnPurchase(5);
			
			if(HintManager.instance != null){
				HintManager.instance.UpdateHintCountText();
			}
		}
		else if(identifier == "com.talmera.stackandcrack.15hints"){
			GameAnalytics.NewBusinessEvent (product.CurrencyCode, (int)product.Price, identifier, "Hints","Hints");
			if(GameManagerScript.instance.buyHintPanel.gameObject.activeSelf){
				TweenAnimations.instance.closeBuyHint();
			}
			
			PlayerPrefManager.addHintsOnPurchase(15);
			
			if(HintManager.instance != null){
				HintManager.instance.UpdateHintCountText();
			}
		}
		else if(identifier == "com.talmera.stackandcrack.50hints"){
			GameAnalytics.NewBusinessEvent (product.CurrencyCode, (int)product.Price, identifier, "Hints","Hints");
			if(GameManagerScript.instance.buyHintPanel.gameObject.activeSelf){
				TweenAnimations.instance.closeBuyHint();
			}
			
			PlayerPrefManager.addHintsOnPurchase(50);
			
			if(HintManager.instance != null){
				HintManager.instance.UpdateHintCountText();
			}
		}
    }

	/// <summary>
	/// Reached only from the restore flow, and it acts on just two identifiers, so hint packs are
	/// never re-granted by a restore.
	/// </summary>
	void onRestore(String id){
		
		if(id == "com.talmera.stackandcrack.solutions"){
			GameAnalytics.NewDesignEvent ("All Puzzle Solutions Restored");
			
            PlayerPrefManager.HintPurchaseUpdate();
			
			return;
		}
		else if(id == "com.talmera.stackandcrack.removeads"){
			GameAnalytics.NewDesignEvent ("Remove Ads Restored");
			
			AdManagerScript.instance.removeAdsDone();
		}

	}
	
	#region EVENT HANDLERS
	/// <summary>
	/// An error returns early and leaves the current prices in place. Otherwise each returned
	/// product is looked up by its identifier, and its localized price is saved under the key for
	/// that pack. setRate runs once after the loop so the buttons show the new prices.
	/// </summary>
	private void OnDidFinishProductsRequest (BillingProduct[] _regProductsList, string _error)
	{    
        if (_error != null)
		{    
			Debug.Log(string.Format("Received restore purchases response. Error = {0}.", _error.ToString()));
			return;
		}
		
		if (_regProductsList != null)
		{    
			Debug.Log(string.Format("Count of transaction information received = {0}.", _regProductsList.Length));
			
			foreach (BillingProduct _transaction in _regProductsList)
			{ 
				BillingProduct _localProduct = NPBinding.Billing.GetStoreProduct(_transaction.ProductIdentifier);
				
				string productId = _localProduct.ProductIdentifier;
				
				print(_localProduct.Name);
				print(_localProduct.ProductIdentifier);
				
				if(productId == "com.talmera.stackandcrack.solutions"){
					PlayerPrefs.SetString("BuyHints", _transaction.LocalizedPrice);
				}
				else if(productId == "com.talmera.stackandcrack.removeads"){
					PlayerPrefs.SetString("RemoveAdsRate",_transaction.LocalizedPrice);
				}
				else if(productId == "com.talmera.stackandcrack.5hints"){
					PlayerPrefs.SetString("5HintsRate",_transaction.LocalizedPrice);
				}
				else if(productId == "com.talmera.stackandcrack.15hints"){
					PlayerPrefs.SetString("15HintsRate",_transaction.LocalizedPrice);
				}
				else if(productId == "com.talmera.stackandcrack.50hints"){
					PlayerPrefs.SetString("50HintsRate",_transaction.LocalizedPrice);
				}
                
                print("recevied");
            }       
            
			setRate();
		}
	}
    
    /// <summary>
    /// A verified transaction in the PURCHASED state is granted as a new purchase. A transaction
    /// that fails verification is granted again with isRestroed true only if the store already
    /// counts the product as purchased, and a toast tells the player so. Any other state is
    /// ignored.
    /// </summary>
    private void OnDidFinishTransaction (BillingTransaction _transaction)
	{    
        if (_transaction != null)
		{
			print(_transaction.Error);
			if(_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS){
				
				print(_transaction.ProductIdentifier);
				
				if(_transaction.TransactionState == eBillingTransactionState.PURCHASED){
					
					BillingProduct _product   = NPBinding.Billing.GetStoreProduct(_transaction.ProductIdentifier);
					
					onPurchased(_product, false);
				}
			}
			else{
				BillingProduct _product   = NPBinding.Billing.GetStoreProduct(_transaction.ProductIdentifier);
				
				if(NPBinding.Billing.IsProductPurchased(_product)){
					onPurchased(_product,true);
					
					ShowToast.instance.ShowToastWithString("You've already purchased this item.");
					
				}
				
			}
		}
	}
	
	/// <summary>
	/// A null array shows the failure toast, and an empty one shows "No purchase found!". Otherwise
	/// each verified RESTORED transaction goes to onRestore, and a single "Purchase Restored" toast
	/// follows however many matched.
	/// </summary>
	private void OnDidFinishRestoringPurchases (BillingTransaction[] _transactions, string _error)
	{    
        if (_transactions != null)
		{    
			if(_transactions.Length == 0){

				ShowToast.instance.ShowToastWithString("No purchase found!");
			}
			else{
				foreach (BillingTransaction _transaction in _transactions)
				{
					if(_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS){
						if(_transaction.TransactionState == eBillingTransactionState.RESTORED){
							
							BillingProduct _product = NPBinding.Billing.GetStoreProduct(_transaction.ProductIdentifier);
							
							onRestore(_product.ProductIdentifier);
						}
					}
					
				}
				ShowToast.instance.ShowToastWithString("Purchase Restored");
			}
		}
		else{
			
			ShowToast.instance.ShowToastWithString("Something went wrong. Please try again later!");
		}
	}
	#endregion
	
}
