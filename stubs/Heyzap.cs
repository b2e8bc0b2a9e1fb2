// Stand-in for the ad SDK: no ad is ever available unless a test sets HZInterstitialAd.availableForTest.
using UnityEngine;

namespace Heyzap {
	public class HeyzapAds {
		public const int FLAG_NO_OPTIONS = 0;

		public static void Start(string publisherId, int options) {
			Debug.Log("[ads] started for " + publisherId);
		}
	}

	public class HZInterstitialAd {
		public delegate void AdDisplayListener(string adState, string adTag);
		static AdDisplayListener listener;
		static bool available;

		// Test-only: an ad is cached; setting it true tells the listener "available", as the SDK does.
		public static bool availableForTest {
			get { return available; }
			set { available = value; if(value) tell("available"); }
		}

		public static void SetDisplayListener(AdDisplayListener l) {
			listener = l;
		}

		public static bool IsAvailable() {
			return available;
		}

		public static void Show() {
			if(!available) return;
			Debug.Log("[ads] interstitial shown");
			tell("show");
			tell("hide");
		}

		static void tell(string state) {
			if(listener != null) listener(state, "default");
		}
	}

	public class HZIncentivizedAd {
		public static void Fetch() {
			Debug.Log("[ads] incentivized ad requested: none available");
		}
	}
}
