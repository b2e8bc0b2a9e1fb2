/*
 * Maps a store sku to a pack name, credits that pack's amount times the quantity, and sends the
 * buyer's named callback.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Credits the fruit of a paid store purchase and calls back the buyer.
/// </summary>
public class TransactionOperations : MonoBehaviour {
	
	public static TransactionOperations instance;
	public Camera hudCam;
	
	void Awake() {
		if (instance) {
			print("Only one instance of the TransactionOperations script in a scene is allowed");
			return;
		}
		instance = this;
	}
	
	public void proceedPurchase(string sku, int quantity, Hashtable callback) {
		string pack = ProductIds.GOOGLE_IDS[sku].ToString();
		int amount = (int)ProductIds.VALUES[pack] * quantity;
		// Packs whose name starts with cherries add cherries and all others add melons; for
		// example, a pack worth 100 bought twice adds 200.
		if (pack.StartsWith("cherries")) {
			Configuration.cherries(Configuration.cherries() + amount);
		} else {
			Configuration.melons(Configuration.melons() + amount);
		}
		print("purchase " + sku + " (" + pack + "): +" + amount + " cherries " + Configuration.cherries() + " melons " + Configuration.melons());
		
		// The hashtable must hold a GameObject under callbackTarget and a method name under
		// callback.
		if (callback != null) {
			((GameObject)callback["callbackTarget"]).SendMessage((string)callback["callback"]);
		}
	}
}
