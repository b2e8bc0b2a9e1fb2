/*
 * Boots the app in the first scene: starts Heyzap, keeps the object across scenes and reacts to
 * interstitial events. Start counts the launch, loads goals, localisation, balance and mediation
 * data in turn, and then has NextLevelLoader begin loading the game scene. On quit it adds this
 * run's time to stored totals and saves prefs; on pause it logs the last screen to Flurry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

using Heyzap;

public class TheFirst : MonoBehaviour {

	public NextLevelLoader nextLevelLoader;

	IEnumerator Start () {
		HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		DontDestroyOnLoad(gameObject);
		
		
		HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag) {
        
			// Shown at most once while DID_SHOW_FIRST_AD is unset, not when ads are removed, only
			// after more than one launch and only with scene index 3 loaded.
			if ( adState.Equals("available") && !Configuration.DID_SHOW_FIRST_AD
			    && !Configuration.adsRemoved() && Configuration.appLaunchCounter() > 1
			    && Application.loadedLevel == 3) {
				// Every fifth launch belongs to the rate popup, so the ad waits unless rating was
				// pressed; e.g. launch 10 without rating shows none, launch 11 shows it.
				if(Configuration.appLaunchCounter() % 5 != 0 || PlayerPrefs.GetInt("ratePressed", 0) == 1) {
                    HZInterstitialAd.Show();
                	Configuration.DID_SHOW_FIRST_AD = true;
                }
			}
			
			if ( adState.Equals( "audio_starting" ) ) {
				// Mutes all audio while the ad's audio plays; audio_finished restores the sound
				// setting.
				AudioListener.volume = 0;
			}
                
            if ( adState.Equals( "audio_finished" ) ) {
                AudioListener.volume = Configuration.soundIsOn() ? 1 : 0;
            }
            
            if ( adState.Equals( "show" ) ) {
                // Blocks input while the ad is shown; hide or click releases it.
                InteractionUtils.interactionDisabled = true;
            }
            
             if ( adState.Equals( "hide" ) ) {
                InteractionUtils.interactionDisabled = false;
            }
            
            if (adState.Equals("click")) {
                InteractionUtils.interactionDisabled = false;
            }
        };

		HZInterstitialAd.SetDisplayListener( listener );
        HZIncentivizedAd.Fetch();
 
		useGUILayout = false;
		Application.targetFrameRate = 60;
		AudioListener.volume = Configuration.soundIsOn() ? 1 : 0;
		
		Configuration.appLaunchCounter(Configuration.appLaunchCounter() + 1);
		
		print("1 " + Time.time);
		GoalsOperations goalsOps = GetComponent<GoalsOperations>();
		// Each yield lets one loader finish before the next starts; balance loads without
		// yielding, and the game scene starts loading only after mediation data.
		yield return StartCoroutine(goalsOps.loadGoalsDataXML());
		
		Localizer localizer = GetComponent<Localizer>();
		yield return StartCoroutine(localizer.loadLocalisationXML());
		
		BalanceLoaderOperations balance = GetComponent<BalanceLoaderOperations>();
		balance.loadBalanceDataXML();
		
		AdMediationLoader mediation = GetComponent<AdMediationLoader>();
		yield return StartCoroutine(mediation.loadMediationXML());
		
		StartCoroutine(mediation.loadMediationXML());
		
		print("2 " + Time.time);
		
		nextLevelLoader.startLoading();
	}
	
	private void OnApplicationQuit() {
		Configuration.skipTitleAnim(false);
		// realtimeSinceStartup covers the whole run, so both totals grow by this session's length.
		Configuration.timePurchase(Configuration.timePurchase() + Time.realtimeSinceStartup);
		Configuration.timeFromFirstStart(Configuration.timeFromFirstStart() + Time.realtimeSinceStartup);
		PlayerPrefs.Save();
	}
	
	public void OnApplicationPause(bool pauseState) {
		if ( pauseState ) {
			var dict = new Dictionary<string,string>();
			dict[ "Screen" ] = Configuration.lastScreen();
			
			FlurryAnalytics.logEvent( FlurryEvents.EXIT_EVENT, dict, false );
		}
    }
}
