// Stand-in for the billing plug-in: every purchase fails unpaid unless a test called markPaidForTest(sku).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

#pragma warning disable 67
namespace Prime31 {
	public class GooglePurchase {
		public string orderId, packageName, productId, purchaseToken, signature;
		public long purchaseTime;

		public override string ToString() {
			return "<GooglePurchase> productId: " + productId + ", orderId: " + orderId;
		}
	}

	public class GoogleSkuInfo {
		public string productId;
	}

	public class GoogleIABManager {
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		/// <summary>
		/// Each event fires at once, inside the calling method, whereas the plug-in raises them
		/// later from its native callback.
		/// </summary>
		internal static void billingSupported() { if(billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void purchaseSucceeded(GooglePurchase p) { if(purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
		internal static void purchaseFailed(string error, int code) { if(purchaseFailedEvent != null) purchaseFailedEvent(error, code); }
		internal static void queryInventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { if(queryInventorySucceededEvent != null) queryInventorySucceededEvent(p, s); }
	}

	public class GoogleIAB {
		public static List<GooglePurchase> owned = new List<GooglePurchase>();
		static HashSet<string> paidForTest = new HashSet<string>();
		static int orders;

		// Test-only: the next purchase of sku is paid.
		public static void markPaidForTest(string sku) {
			paidForTest.Add(sku);
		}

		public static void init(string publicKey) {
			Debug.Log("[billing] init");
			GoogleIABManager.billingSupported();
		}

		public static void queryInventory(string[] skus) {
			List<GooglePurchase> purchases = owned.FindAll(p => Array.IndexOf(skus, p.productId) >= 0);
			List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
			foreach(string sku in skus) infos.Add(new GoogleSkuInfo { productId = sku });
			Debug.Log("[billing] inventory: " + purchases.Count + " owned of " + skus.Length);
			GoogleIABManager.queryInventorySucceeded(purchases, infos);
		}

		public static void purchaseProduct(string sku) {
			if(!paidForTest.Remove(sku)) {
				Debug.Log("[billing] purchase of " + sku + " not paid");
				GoogleIABManager.purchaseFailed("unpaid: no payment was made for " + sku, 1);
				return;
			}
			GooglePurchase p = new GooglePurchase { orderId = "order." + (++orders), packageName = Configuration.BUNDLE_INDENTIFIER, productId = sku,
				purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), purchaseToken = Guid.NewGuid().ToString("N") };
			// The signature is a SHA-256 digest of three fields, not Google's RSA signature over
			// the purchase data, so it won't verify against the app's public key.
			p.signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(p.orderId + p.productId + p.purchaseToken)));
			owned.Add(p);
			Debug.Log("[billing] purchase of " + sku + " paid, " + p.orderId);
			GoogleIABManager.purchaseSucceeded(p);
		}

		public static void unbindService() {
			Debug.Log("[billing] unbind");
		}
	}
}
