/*
 * Registers the object for taps through the HUD camera; a tap plays the button sound and opens the
 * main-menu popup, whose close callback onMainMenuPopupClosed does nothing, and OnDestroy
 * unregisters the object.
 */
using UnityEngine;

public class MainMenuButton : MonoBehaviour {
	void Start () {
		InteractionUtils.addObject(gameObject, "onMainMenu", gameObject, Utils.getCamera("HudCam"));
	}
	
	public void showMainMenuButton() {
		gameObject.SetActive(true);	
	}
	
	private void onMainMenu() {
		SoundManager.playButton();
        
		PopupManager.instance.hudCam = Utils.getCamera("HudCam");
		PopupManager.instance.showMainMenu("onMainMenuPopupClosed", gameObject);
	}
	
	public void onMainMenuPopupClosed() {
		
	}
	
	public void OnDestroy() {
		InteractionUtils.removeObject(gameObject);
	}
}
