/*
 * Starts the Flurry analytics session with Configuration.FLURRY_ANDROID_KEY when the first
 * instance wakes; later copies only print a warning and skip starting it.
 */
using UnityEngine;

using Prime31;

public class FlurryOperations : MonoBehaviour {
	
	public static FlurryOperations instance;

	public AD_STATE adState;
	private bool fullscreenAdRequested;
	private bool adAvailable;
	private string adLocation = string.Empty;

	void Awake() {
		if(instance) {
			print("Only one instance of the FlurryOperations script in a scene is allowed");
			return;
		}
		instance = this;
		
		FlurryAnalytics.startSession(Configuration.FLURRY_ANDROID_KEY, false);
	}
	
	void OnApplicationQuit() {
	}
}
