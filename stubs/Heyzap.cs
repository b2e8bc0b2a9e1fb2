// Stand-in for the ad SDK: no ad is ever available.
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

		/// <summary>
		/// The listener is dropped, so no ad event ever reaches it, while the SDK calls it as ads
		/// show and close.
		/// </summary>
		public static void SetDisplayListener(AdDisplayListener l) { }

		public static bool IsAvailable() {
			return false;
		}

		public static void Show() { }
	}

	public class HZIncentivizedAd {
		public static void Fetch() {
			Debug.Log("[ads] incentivized ad requested: none available");
		}
	}
}
