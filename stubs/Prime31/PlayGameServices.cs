// Stand-in for the sign-in/leaderboard plug-in: the player is never signed in, so nothing is sent.
using UnityEngine;

public class PlayGameServices {
	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews) {
		Debug.Log("[sign-in] init " + clientId);
	}

	public static void authenticate() {
		Debug.Log("[sign-in] sign-in is not available on this device");
	}

	public static bool isSignedIn() {
		return false;
	}

	public static void submitScore(string leaderboardId, long score) {
		Debug.Log("[sign-in] score " + score + " for " + leaderboardId + " not sent: needs sign-in");
	}

	/// <summary>
	/// Nothing opens here, while the plug-in would show its leaderboard screen.
	/// </summary>
	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope) {
		Debug.Log("[sign-in] leaderboard " + leaderboardId + " (" + timeScope + ") not shown: needs sign-in");
	}
}
