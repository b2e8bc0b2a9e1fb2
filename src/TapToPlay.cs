/*
 * Drives the localized tap-to-play label on the title screen. Start styles the text and registers
 * the object for taps through the HUD camera. The first tap switches to play music, hides the
 * title HUD through TitleMain, starts the level's opening camera animation and logs to Flurry
 * whether sound is on. startTapToPlayAnim shows the label, then a pair of scale tweens pulses it
 * without end.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;


public class TapToPlay : MonoBehaviour {
	public CCText tapToPlayText;
	public LevelController levelController;
	public TitleMain titleMainScript;
	
	private bool playPressed = false;
	
	/// <summary>
	/// Follows OnApplicationPause, so taps arriving while the app is paused are ignored.
	/// </summary>
	private bool isPaused;
	
	void Start () {
		tapToPlayText.Font = FontLocalizer.getFont();
		tapToPlayText.renderer.materials = new Material[] {FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		tapToPlayText.Text = Localizer.getString("tapToPlay");
		InteractionUtils.addObject(gameObject, "onTapToPlay", gameObject, Utils.getCamera("HudCam"));
	}
	
	public void onTapToPlay() {
		if ( isPaused )
			return;
		
		// Only the first tap acts; playPressed is never cleared, so later taps do nothing.
		// TitleMain also calls this directly after a retry.
		if(!playPressed) {
			playPressed = true;
			
			print("Tap to play pressed");
			BackgroundMusic.instance.startPlayMusic();
			titleMainScript.disableHud();
			levelController.playBeginLevelCameraAnim();
			
			
			var dict = new Dictionary<string,string>();
			// The first time the flag is unset, the sound setting is logged under the unique key
			// and the flag is set; once it is set, the value goes under the session key instead.
			if ( !Configuration.flurryUnique(FlurryEvents.UNIQUE + FlurryEvents.SOUND_ENABLED) ) {
				dict[ FlurryEvents.BY_UNIQUE ] = Configuration.soundIsOn() ? FlurryEvents.YES : FlurryEvents.NO;
				Configuration.flurryUnique(FlurryEvents.UNIQUE + FlurryEvents.SOUND_ENABLED, true);
			} else {
				dict[ FlurryEvents.BY_SESSION ] = Configuration.soundIsOn() ? FlurryEvents.YES : FlurryEvents.NO;
			}
			
			FlurryAnalytics.logEvent( FlurryEvents.SOUND_ENABLED, dict, false );
		}
	}
	
	public void startTapToPlayAnim(bool showNow) {
		if(showNow) {
			// Snaps to x 0 at once, keeping y and z, and starts pulsing.
			gameObject.transform.position = new Vector3(0, gameObject.transform.position.y, gameObject.transform.position.z);
			startScaleUp();
		}
		else {
			// Slides to x 0 over one second; onTapToPlayComplete then starts the pulse.
			iTween.MoveTo(gameObject, iTween.Hash("x", 0, 
												  																							"time", 1, "easetype", "easeOutQuint", "onComplete", "onTapToPlayComplete", "onCompleteTarget", gameObject));
		}
	}
	
	private void onTapToPlayComplete() {
		startScaleUp();
	}
	
	private void startScaleUp() {
		// Shrinks each axis by 0.2 from the current scale; startScaleDown adds 0.2 back, so the
		// pulse swings between two fixed sizes, e.g. 1 to 0.8 and back to 1.
		iTween.ScaleTo(gameObject, iTween.Hash("x", gameObject.transform.localScale.x - 0.2f, "y", gameObject.transform.localScale.y - 0.2f, 
												  																							"z", gameObject.transform.localScale.z - 0.2f, "time", 1, "easetype", "easeInBack",
												  																							"onComplete", "onScaledUp", "onCompleteTarget", gameObject));
	}
	
	private void onScaledUp() {
		startScaleDown();
	}
	
	private void startScaleDown() {
		iTween.ScaleTo(gameObject, iTween.Hash("x", gameObject.transform.localScale.x + 0.2f, "y", gameObject.transform.localScale.y + 0.2f, 
												  																							"z", gameObject.transform.localScale.z + 0.2f, "time", 1, "easetype", "easeOutElastic",
												  																							"onComplete", "onScaledDown", "onCompleteTarget", gameObject));
	}
	
	private void onScaledDown() {
		startScaleUp();
	}
	
	private void OnApplicationPause( bool pause ) {
		isPaused = pause;
	}
	
	public void OnDestroy() {
		InteractionUtils.removeObject(gameObject);
	}
}
