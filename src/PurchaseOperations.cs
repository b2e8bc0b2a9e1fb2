/*
 * Drives Google Play in-app billing and turns completed purchases into in-game grants and
 * analytics. Awake subscribes to GoogleIABManager events and then calls GoogleIAB.init; the
 * billing-supported event enables buyProduct and queries the inventory. buyProduct stores an
 * optional callback in buyCallback and starts the store purchase. When a purchase succeeds, or an
 * owned purchase comes back from the inventory query, purchaseSuccessfull passes it with that
 * callback to TransactionOperations and logs Flurry events. Successful store purchases also post a
 * Base64 receipt to the purchase data service.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class PurchaseOperations : MonoBehaviour {
	
	public static PurchaseOperations instance;
	public Camera hudCam;
		
	/// <summary>
	/// Set only by the billing-supported event; until then buyProduct shows a popup instead of
	/// buying.
	/// </summary>
	private bool canMakePayments;		
	private bool productListReceived;
	/// <summary>
	/// Callback name and target from the latest buyProduct call, or null; every later grant reads
	/// it, including grants from the inventory query.
	/// </summary>
	Hashtable buyCallback;
	
	public void Awake() {
		if(instance) {
			print("Only one instance of the PurchaseOperations script in a scene is allowed");
			return;
		}
		instance = this;	
		
		GoogleIABManager.billingSupportedEvent += onGoogleBillingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += onGoogleBillingNotSupportedEvent;
		GoogleIABManager.purchaseSucceededEvent += onGooglePurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += onGooglePurchaseFailedEvent;
		GoogleIABManager.queryInventorySucceededEvent += onGoogleQueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += onGoogleQueryInventoryFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += onGoogleConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += onGoogleConsumePurchaseFailedEvent;				

		// Handlers are attached before init, so they are in place when the first billing event
		// arrives.
		GoogleIAB.init(Configuration.IAB_ANDROID_KEY);					
	}
		
	public void OnApplicationPause(bool pause) {		
		if(!pause && !productListReceived) {
		}
	}
	
	public void buyProduct(string pid, int quantity, string callback, GameObject callbackTarget) {
		print("buying " + pid + " can?: " + canMakePayments + " " + productListReceived);
		if(canMakePayments) {
			// The callback is kept only when both a method name and a target are given; otherwise
			// a stale one from an earlier buy is cleared.
			if(!string.IsNullOrEmpty(callback) && callbackTarget != null) {
				buyCallback = new Hashtable{{"callback", callback},{"callbackTarget", callbackTarget}};
			} else {
				buyCallback = null;
			}
			// Maps pid through ProductIds.GOOGLE_IDS to the id passed to the store.
			string googlePid = ProductIds.getStoreId(pid, ProductIds.GOOGLE_IDS);
			print("googlePid: " + googlePid);
			GoogleIAB.purchaseProduct(googlePid);
		} else {
			PopupManager.instance.hudCam = hudCam;
			string message = Localizer.getString("youHaveNoPermission");
			// The popup gets destroyMessagePopupStoreKit and this GameObject as its callback.
			PopupManager.instance.showOkPopup( message, "destroyMessagePopupStoreKit", gameObject );
		}
	}	
	
	void onIOSPurchaseCancelled(string error) {
		Dictionary<string, string> eventParams = new Dictionary<string, string>();				
		// The first cancel on a device is tagged BY_UNIQUE and persisted; later ones are tagged
		// BY_SESSION.
		if(!Configuration.flurryUnique(FlurryEvents.UNIQUE + FlurryEvents.PURCHASE_CANCEL)) {
			eventParams[FlurryEvents.BY_UNIQUE] = "Count";
			Configuration.flurryUnique(FlurryEvents.UNIQUE + FlurryEvents.PURCHASE_CANCEL, true);			
		} else {
			eventParams[FlurryEvents.BY_SESSION] = "Count";
		}		
	}

	void onIOSPurchaseFailed(string error) {
		print("onIOSPurchaseFailed: " + error);		
	}

	void onIOSRestoreTransactionsFinished() {
		print("onIOS Restore Transactions Finished");		
	}

	void onIOSRestoreTransactionsFailed(string error) {
		print("onIOS Restore Transactions FAIL " + error);			
	}

	IEnumerator sendReceiptToServer(string receipt) {
		print("sendReceiptToServer: " + receipt);
		
		string url = "";
		string rec = "";
		string udid = "";

		WWWForm form = new WWWForm();
		form.AddField("udid", udid);
		form.AddField("receipt", rec);
		WWW w = new WWW(url, form);
        yield return w;
		
		if(w.error != null) {
			print(w.error);
		} else {
			print("no error");
        }		
	}
	
	IEnumerator sendReceiptToServerGoogle(GooglePurchase purchase) {
		string url = Configuration.PURCHASE_DATA_COLLECTION_URL_GOOGLE;		
		string rec = string.Empty;
		string udid = OpenUdidAndroid.getOpenUDID();
		
		// The signed data is rebuilt by hand as JSON, with purchaseState fixed at 0 and
		// purchaseTime unquoted. It is then joined with the signature as
		// signedData=...&signature=... and Base64-encoded into one receipt field.
		string signedDataJson = "{\"orderId\":\"" + purchase.orderId + "\",\"packageName\":\"" + purchase.packageName + "\",\"productId\":\"" + purchase.productId + "\",\"purchaseTime\":" + purchase.purchaseTime + ",\"purchaseState\":0,\"purchaseToken\":\"" + purchase.purchaseToken + "\"}";
		rec = "signedData=" + signedDataJson + "&signature=" + purchase.signature;
		
		rec = UtilsEx.ConvertStringToBase64(rec);
		WWWForm form = new WWWForm();
		form.AddField("udid", udid);
		form.AddField("receipt", rec);
		WWW w = new WWW(url, form);
        // The outcome is only printed; the grant was already made before this coroutine started.
        yield return w;
		
		if(w.error != null) {
			print(w.error);
		} else {
			print("no error");
        }		
	}
	
	void onGoogleBillingSupportedEvent() {
		print("onGoogleBillingSupportedEvent");	
		canMakePayments = true;
		
		// queryInventory reports owned purchases and store details for these ids.
		string[] sharedProducts = new string[]{"rwsgp_gifts_1",
												"rwsgp_gifts_2", 
												"rwsgp_gifts_3", 
												"rwsgp_gifts_4",
												"rwsgp_stars_1", 
												"rwsgp_stars_2", 
												"rwsgp_stars_3", 
												"rwsgp_stars_4"};
		GoogleIAB.queryInventory(sharedProducts);												
	}

	void onGoogleBillingNotSupportedEvent(string error) {
		print("billingNotSupportedEvent: " + error);			
	}
	void onGooglePurchaseSucceededEvent(GooglePurchase purchase) {
		print("onGooglePurchaseSucceededEvent: " + purchase.ToString() + " purchase time: " + purchase.purchaseTime);
		
		// The grant runs before the receipt upload, so a failed upload never blocks it.
		purchaseSuccessfull(purchase.productId, 1);
		StartCoroutine(sendReceiptToServerGoogle(purchase));
	}

	void onGooglePurchaseFailedEvent(string error, int code) {
		print("onGooglePurchaseFailedEvent " + error);
		EtceteraAndroid.hideProgressDialog();
	}
	void onGoogleQueryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
		print("onGoogleQueryInventorySucceededEvent");
		// Every owned purchase the query returns is granted again with quantity 1, each time
		// billing support is reported.
		foreach (GooglePurchase item in purchases) {
			purchaseSuccessfull(item.productId, 1);
		}
	}

	void onGoogleQueryInventoryFailedEvent(string error) {
		Debug.Log("onGoogleQueryInventoryFailedEvent: " + error);
	}

	void onGoogleConsumePurchaseSucceededEvent(GooglePurchase purchase) {
		print("onGoogleConsumePurchaseSucceededEvent: " + purchase.productId);
	}

	void onGoogleConsumePurchaseFailedEvent(string error) {
		print("onGoogleConsumePurchaseFailedEvent " + error);
	}

	void purchaseSuccessfull (string productId, int quantity) {	
		// TransactionOperations receives this HUD camera and the stored buyCallback along with the
		// product.
		TransactionOperations.instance.hudCam = hudCam;
		TransactionOperations.instance.proceedPurchase(productId, quantity, buyCallback);		
		
		string flurEvent = "unknown";
		// The store id is mapped back through GOOGLE_IDS to a name; names outside the cherries and
		// melons sets keep the unknown key.
		switch(ProductIds.GOOGLE_IDS[productId].ToString()) {
			case "cherries1":
			case "cherries2":
			case "cherries3":
			case "cherries4":				
				flurEvent = FlurryEvents.PURCHASE_CHERRIES;
				break;
			
			case "melons1":
			case "melons2":
			case "melons3":
			case "melons4":				
				flurEvent = FlurryEvents.PURCHASE_MELONS;
				break;				
		}
		
		Dictionary<string, string> flurryPurchase = new Dictionary<string, string>();
		flurryPurchase[flurEvent] = productId;
		FlurryAnalytics.logEvent(FlurryEvents.IN_APP_PURCHASES, flurryPurchase);
		
		// The timing block runs until both the first-purchase and second-purchase flags are
		// persisted; from the third purchase on it is skipped.
		if(!Configuration.flurryUnique(FlurryEvents.UNIQUE + FlurryEvents.FIRST_PURCHASE) || !Configuration.flurryUnique(FlurryEvents.UNIQUE + FlurryEvents.SECOND_PURCHASE) ) {
			//Count By time of Purchase If 1st/2nd Purchase [ byunique Session "Count" ]

			Dictionary<string, string> eventParams = new Dictionary<string, string>();	
			// timePurchase() is truncated to whole seconds and bucketed. For example, 90000 s is
			// at least 86400 and under 172800, giving 1d-2d, while exactly 3600 falls into 1h-1d
			// because the first test is strict.
			int timeBetweenSessions = (int)Configuration.timePurchase();
			string by = "";
			if(timeBetweenSessions < 3600) {
				by = "< 1h";
			} else if(timeBetweenSessions >= 3600 && timeBetweenSessions < 24 * 3600)  {
				by = "1h-1d";
			} else if(timeBetweenSessions >= 24 * 3600 && timeBetweenSessions < 2 * 24 * 3600) {
				by = "1d-2d";
			} else if(timeBetweenSessions >= 2 * 24 * 3600 && timeBetweenSessions < 3 * 24 * 3600) {
				by = "2d-3d";
			} else if(timeBetweenSessions >= 3 * 24 * 3600 && timeBetweenSessions < 5 * 24 * 3600) {
				by = "3d-5d";
			} else if(timeBetweenSessions >= 5 * 24 * 3600 && timeBetweenSessions < 10 * 24 * 3600) {
				by = "5d-10d";
			} else if(timeBetweenSessions >= 10 * 24 * 3600 && timeBetweenSessions < 15 * 24 * 3600) {
				by = "10d-15d";
			} else if(timeBetweenSessions >= 15 * 24 * 3600 && timeBetweenSessions < 20 * 24 * 3600) {
				by = "15d-20d";
			} else if(timeBetweenSessions >= 20 * 24 * 3600 && timeBetweenSessions < 30 * 24 * 3600) {
				by = "20d-30d";
			} else if(timeBetweenSessions >= 30 * 24 * 3600 && timeBetweenSessions < 45 * 24 * 3600) {
				by = "30d-45d";
			} else if(timeBetweenSessions >= 45 * 24 * 3600 && timeBetweenSessions < 60 * 24 * 3600) {
				by = "45d-60d";
			} else if(timeBetweenSessions >= 60 * 24 * 3600) {
				by = "60d+";
			} else {
				by = "error..";
			}

			eventParams[FlurryEvents.BY_UNIQUE] = by;
			
			// Each flag is persisted before its event is logged, and the second is checked only
			// once the first is set, so each event fires at most once.
			if(!Configuration.flurryUnique(FlurryEvents.UNIQUE + FlurryEvents.FIRST_PURCHASE)) {				
				Configuration.flurryUnique(FlurryEvents.UNIQUE + FlurryEvents.FIRST_PURCHASE, true);
				FlurryAnalytics.logEvent(FlurryEvents.FIRST_PURCHASE, eventParams);				
			} else if(!Configuration.flurryUnique(FlurryEvents.UNIQUE + FlurryEvents.SECOND_PURCHASE)) {
				Configuration.flurryUnique(FlurryEvents.UNIQUE + FlurryEvents.SECOND_PURCHASE, true);
				FlurryAnalytics.logEvent(FlurryEvents.SECOND_PURCHASE, eventParams);
			}	
		}
	}
	
	void destroyMessagePopupStoreKit() {
	}
		
	/// <summary>
	/// Removes every handler Awake added and unbinds the billing service.
	/// </summary>
	void OnDestroy() {
		GoogleIABManager.billingSupportedEvent -= onGoogleBillingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= onGoogleBillingNotSupportedEvent;
		GoogleIABManager.purchaseSucceededEvent -= onGooglePurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= onGooglePurchaseFailedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= onGoogleQueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= onGoogleQueryInventoryFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= onGoogleConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= onGoogleConsumePurchaseFailedEvent;		
		GoogleIAB.unbindService();		
	}
}
