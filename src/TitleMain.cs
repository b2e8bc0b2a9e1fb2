/*
 * Runs the title screen. Start either goes straight to play after a retry, or starts menu music
 * and shows any pending bonus popup before continuing. continueTitleAnim plays the intro (camera
 * path, bouncing logo, then tap-to-play and menu button) while skipTitleAnim is false, which
 * TheFirst clears on quit; otherwise it snaps camera and logo to their end poses. Both routes
 * start the eye-blink loop and may show the rate popup; continueTitleAnim may also show an
 * interstitial. disableHud hides the title HUD once play starts, and Escape opens or closes an
 * exit prompt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TitleMain : MonoBehaviour {
	
	public Camera mainCamera;
	public GameObject logo;
	public TapToPlay tapToPlayScript;
	public AnimateTiledTexture eyes;
	public MainMenuButton mainMenuButton;
	public ButterflyPath butterFly;
	public Character character;
	
	private int currentBlinks = 0;
	/// <summary>
	/// Two blinks, then a three-second pause before the next pair.
	/// </summary>
	private static int BLINKS = 2;
	private static int BLINKS_INTERVAL = 3;
	
	/// <summary>
	/// Lets Escape either open the exit prompt or close it; noCallback clears it.
	/// </summary>
	private bool isExitPopupActive = false;
	


	void Start () {
		
		
		Configuration.lastScreen(FlurryEvents.SCREEN_MAIN);
		// After a retry the camera takes its end-of-intro pose and play starts at once, with no
		// menu music, bonus or intro.
		if(Configuration.tryAgain()) {
			Configuration.tryAgain(false);
			mainCamera.transform.position = new Vector3(0.3f, 0.91f, -2.6f);
			mainCamera.transform.rotation = Quaternion.Euler(350.9f, 337.75f, 0.0f);
			tapToPlayScript.onTapToPlay();
		}
		else {
			BackgroundMusic.instance.startMenuMusic();
			// A pending bonus shows its popup first; onBonusClosed then continues the title.
			if(BonusSystem.bonusState == BonusState.NO_MELONS_YET) {
				continueTitleAnim();
			}
			else {
				showBonus();
			}
		}
	}
	
	private void showBonus() {
		
		int now = (int) Utils.getTimeStamp(System.DateTime.Now);
		
		if(BonusSystem.bonusState == BonusState.GET_MELONS) {
			print("get dem melons");
			// The award grows by one per claim and is capped at 7, e.g. last 3 gives 4 and last 7
			// stays 7, and it is added to the melon total.
			int melonCount = Mathf.Min(Configuration.lastBonus() + 1, 7);
			Configuration.lastBonus(melonCount);
			Configuration.bonusTimestamp(now);
			Configuration.melons(Configuration.melons() + melonCount);
			BonusSystem.bonusState = BonusState.NO_MELONS_YET;
			
			PopupManager.instance.hudCam = Utils.getCamera("HudCam");
			PopupManager.instance.showBonusPopup(melonCount, "onBonusClosed", gameObject);
		}
		else {
			// Any other state, such as RESET, restarts the award at one melon.
			print("reset dem melons");
			int melonCount = 1;
			Configuration.lastBonus(melonCount);
			Configuration.bonusTimestamp(now);
			Configuration.melons(Configuration.melons() + melonCount);
			BonusSystem.bonusState = BonusState.NO_MELONS_YET;
			
			PopupManager.instance.hudCam = Utils.getCamera("HudCam");
			PopupManager.instance.showBonusPopup(melonCount, "onBonusClosed", gameObject);
		}
	}
	
	public void onBonusClosed() {
		continueTitleAnim();
	}
	
	private void continueTitleAnim() {
		character.enableIdleAnim(true);
		// The full intro plays only while skipTitleAnim is false and then sets it, so later visits
		// to the title snap to the end pose.
		if(!Configuration.skipTitleAnim()) {
			startMainCamIntroAnim();
			Configuration.skipTitleAnim(true);
		}
		else {
			mainCamera.transform.position = new Vector3(0.3f, 0.91f, -2.6f);
			mainCamera.transform.rotation = Quaternion.Euler(350.9f, 337.75f, 0.0f);
			// Applies at once the same 7-unit drop the logo animation makes.
			logo.transform.position = new Vector3(logo.transform.position.x, logo.transform.position.y - 7.0f, logo.transform.position.z);	
			
			// Rate popup on every fifth launch unless rating was pressed or RATE_POPUP_SHOWN is
			// set; the same test runs after the logo drop.
			if ( Configuration.appLaunchCounter() % 5 == 0 && PlayerPrefs.GetInt("ratePressed", 0) != 1 && !Configuration.RATE_POPUP_SHOWN ) {
				PopupManager.instance.showRatePopup( null, this.gameObject );
				Configuration.RATE_POPUP_SHOWN = true;
			}
			tapToPlayScript.startTapToPlayAnim(true);
			startEyesBlink();
			mainMenuButton.showMainMenuButton();
		}
		if(Heyzap.HZInterstitialAd.IsAvailable()) {
			
			// Same rules as the listener in TheFirst but with no scene check, used when an ad is
			// already available; otherwise a pending home-button ad is shown once.
			if (!Configuration.DID_SHOW_FIRST_AD
			    && !Configuration.adsRemoved() && Configuration.appLaunchCounter() > 1
			    && (Configuration.appLaunchCounter() % 5 != 0 || PlayerPrefs.GetInt("ratePressed", 0) == 1)) {
				Heyzap.HZInterstitialAd.Show();
				Configuration.DID_SHOW_FIRST_AD = true;
			}
			else if(Configuration.SHOW_HOME_BUTTON_AD){
				Heyzap.HZInterstitialAd.Show();
				Configuration.SHOW_HOME_BUTTON_AD = false;
			}
		}
	}
	
	public void disableHud() {
		character.enableIdleAnim(false);
		logo.SetActive(false);
		tapToPlayScript.gameObject.SetActive(false);
		// Cancels the pending showMainMenuButton and startEyesBlink invokes so they cannot bring
		// HUD parts back.
		CancelInvoke();
		eyes.gameObject.SetActive(false);
		mainMenuButton.gameObject.SetActive(false);
		butterFly.destroy();
	}
	
	private void startMainCamIntroAnim() {
		// Sets the starting view before the five-second camera path; its completion drops the
		// logo.
		mainCamera.transform.rotation = Quaternion.Euler(16.7f, 298.6f, 0.0f);
		iTween.MoveTo(mainCamera.gameObject, iTween.Hash("path", iTweenPath.GetPath("TitleCameraIntro"),
		                                                      "movetopath", false, "orienttopath", true,
		                                                      "time", 5, "delay",0.2f, "easetype", "easeInOutSine",
																"looktime", 0.7, "lookahead", 0.4, "oncomplete", "onMainCamIntroComplete",
																"oncompletetarget", gameObject));
	}
	
	private void onMainCamIntroComplete() {
		startLogoFallAnimation();
	}
	
	private void startLogoFallAnimation() {
		iTween.MoveTo(logo, iTween.Hash("y", logo.transform.position.y - 7.0f, "time", 1, "easetype", "easeOutBounce",
			"onComplete", "onLogoDropDownComplete", "onCompleteTarget", gameObject));
	}
	
	private void onLogoDropDownComplete() {
		// Reuses onChooseControllerClosed to slide tap-to-play in and show the menu button one
		// second later.
		onChooseControllerClosed();
		startEyesBlink();
		if ( Configuration.appLaunchCounter() % 5 == 0 && PlayerPrefs.GetInt("ratePressed", 0) != 1 && !Configuration.RATE_POPUP_SHOWN ) {
			PopupManager.instance.showRatePopup( null, this.gameObject );
			Configuration.RATE_POPUP_SHOWN = true;
		}
	}
	
	public void onChooseControllerClosed() {
		tapToPlayScript.startTapToPlayAnim(false);
		Invoke("showMainMenuButton", 1.0f);
	}
	
	private void showMainMenuButton() {
		mainMenuButton.showMainMenuButton();
	}
	
	private void startEyesBlink() {
		eyes.RegisterCallback(eyesBlink);
	    eyes.Play();
	}
	
	private void eyesBlink() {
		currentBlinks++;
		// Called after each blink; on the second it unregisters, resets the count and schedules a
		// fresh pair three seconds later, else it plays again.
		if (currentBlinks >= BLINKS) {
			eyes.UnRegisterCallback(eyesBlink);
			currentBlinks = 0;
			Invoke("startEyesBlink", BLINKS_INTERVAL);
		}
		else {
			eyes.Play();
		}
	}
	
	void Update() {
		// Escape on the main screen with no popup open asks to exit; Escape while that prompt is
		// open clears it.
		if ( Input.GetKeyDown( KeyCode.Escape ) == true && isExitPopupActive == false && !PopupManager.isPopupActive() && Configuration.lastScreen() == FlurryEvents.SCREEN_MAIN ) {
			isExitPopupActive = true;
			PopupManager.instance.showYesNoPopup( Localizer.getString( "ExitMessage" ), "yesCallback", "noCallback", gameObject, false );
        } else if ( Input.GetKeyDown( KeyCode.Escape ) == true && isExitPopupActive == true && PopupManager.isPopupActive() && Configuration.lastScreen() == FlurryEvents.SCREEN_MAIN ) {
			PopupManager.instance.clearPopups();
			isExitPopupActive = false;
		}
	}
	
	public void yesCallback() {
		StartCoroutine(quitProcedure());
	}
	
	IEnumerator quitProcedure() {
		PopupManager.instance.clearPopups();
		// Clears popups, then waits one second of game time before quitting.
		yield return new WaitForSeconds(1.0f);
		Application.Quit();
	}
	
	public void noCallback() {
		isExitPopupActive = false;
	}
}
