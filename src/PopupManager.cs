/*
 * Keeps one scene-wide instance that instantiates popup prefabs facing the HUD camera and tracks
 * every open popup in a list. The list length sets the depth of the next popup; removePopup and
 * clearPopups shrink it, and isPopupActive reports whether any popup is open. The typed show
 * methods fill a popup's text and callback fields before its Start runs. close sends the named
 * callback to its target and then removes the popup.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Opens the game's popups in front of the HUD camera and keeps the stack of the open ones; each
/// later popup comes nearer to the camera than the ones below it.
/// </summary>
public class PopupManager : MonoBehaviour
{
	public static PopupManager instance;
	
	public Camera hudCam;
	
	public GameObject endGamePopup;
	public GameObject messagePopup;
	public GameObject pausePopup;
	public GameObject ratePopup;
	public GameObject upgradesPopup;
	public GameObject mainMenuPopup;
	public GameObject freePopup;
	
	// distance from hudCam of the first popup; every later one is depthStep nearer
	public float depth = 8;
	public float depthStep = 1.5f;
	
	private List<GameObject> popups = new List<GameObject>();
	
	void Awake()
	{
		// The first instance stays the shared one; a later one only prints and leaves instance as
		// it was.
		if (instance) {
			print("Only one instance of the PopupManager script in a scene is allowed");
			return;
		}
		instance = this;
	}
	
	public static bool isPopupActive()
	{
		// False when no manager exists yet, so callers need no null check.
		return instance != null && instance.popups.Count > 0;
	}
	
	public GameObject show(GameObject prefab)
	{
		// Depth uses the count before the add: the first popup sits 8 in front of the camera, the
		// second 6.5, the third 5.
		Vector3 position = hudCam.transform.position + hudCam.transform.forward * (depth - popups.Count * depthStep);
		GameObject popup = (GameObject) Instantiate(prefab, position, hudCam.transform.rotation);
		popups.Add(popup);
		return popup;
	}
	
	public void removePopup(GameObject popup)
	{
		// Removing shrinks the count, so the next popup gets the depth that the new count gives.
		popups.Remove(popup);
		Destroy(popup);
	}
	
	public void clearPopups()
	{
		foreach (GameObject popup in popups) {
			Destroy(popup);
		}
		// The list is cleared only after the loop, so it does not change while it is being walked.
		popups.Clear();
	}
	
	public void showEndGamePopup(LevelController levelController)
	{
		show(endGamePopup).GetComponent<EndGamePopup>().levelController = levelController;
	}
	
	public void showPausePopup(int distance, int cherries, int redCherries, int greenCherries, int magnets,
		int usedMelons, int usedFlashes, int maxDistanceNoCherries, string callback, GameObject target)
	{
		string stats = Localizer.getString("pause_stats", new string[] {distance.ToString(), cherries.ToString(),
			redCherries.ToString(), greenCherries.ToString(), magnets.ToString(), usedMelons.ToString(),
			usedFlashes.ToString(), maxDistanceNoCherries.ToString()});
		// A single-answer popup: the callback goes in as yes, and there is no no-callback.
		showMessage(pausePopup, Localizer.getString("pause_title"), stats, callback, null, target, false, false);
	}
	
	/// <summary>
	/// showMelon shows the melon icon beside the text (the continue price is in melons).
	/// </summary>
	public void showContinuePopup(int price, string yesCallback, string noCallback, GameObject target, bool showMelon)
	{
		// showMessage returns the MessagePopup, so the price can be set on it too.
		showMessage(messagePopup, Localizer.getString("continue_title"),
			Localizer.getString("continue_message", new string[] {price.ToString()}),
			yesCallback, noCallback, target, true, showMelon).price = price;
	}
	
	public void showBonusPopup(int melons, string callback, GameObject target)
	{
		showMessage(messagePopup, Localizer.getString("bonus_title"),
			Localizer.getString("bonus_message", new string[] {melons.ToString()}), callback, null, target, false, true);
	}
	
	public void showYesNoPopup(string message, string yesCallback, string noCallback, GameObject target, bool showMelon)
	{
		showMessage(messagePopup, string.Empty, message, yesCallback, noCallback, target, true, showMelon);
	}
	
	public void showOkPopup(string message, string callback, GameObject target)
	{
		showMessage(messagePopup, string.Empty, message, callback, null, target, false, false);
	}
	
	private MessagePopup showMessage(GameObject prefab, string title, string message, string yesCallback,
		string noCallback, GameObject target, bool question, bool showMelon)
	{
		MessagePopup popup = show(prefab).GetComponent<MessagePopup>();
		popup.title = title;
		popup.message = message;
		popup.yesCallback = yesCallback;
		popup.noCallback = noCallback;
		popup.callbackTarget = target;
		popup.question = question;
		popup.showMelon = showMelon;
		return popup;
	}
	
	public void showRatePopup(string callback, GameObject target)
	{
		RatePopup popup = show(ratePopup).GetComponent<RatePopup>();
		popup.closedCallback = callback;
		popup.callbackTarget = target;
	}
	
	public void showUpgradesPopup(string callback, GameObject target)
	{
		UpgradesPopup popup = show(upgradesPopup).GetComponent<UpgradesPopup>();
		popup.closedCallback = callback;
		popup.callbackTarget = target;
	}
	
	public void showMainMenu(string callback, GameObject target)
	{
		MainMenuPopup popup = show(mainMenuPopup).GetComponent<MainMenuPopup>();
		popup.closedCallback = callback;
		popup.callbackTarget = target;
	}
	
	public static void setText(CCText text, string value, bool title)
	{
		// The font always comes from FontLocalizer. Titles get a shadow and a black outline
		// material, other text a single smooth material.
		text.Font = FontLocalizer.getFont();
		text.renderer.materials = title ? new Material[] {FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)}
			: new Material[] {FontLocalizer.getSmooth()};
		text.Text = value;
	}
	
	/// <summary>
	/// Sends the popup's callback (none when it is null) and removes the popup.
	/// </summary>
	public static void close(GameObject popup, string callback, GameObject target)
	{
		// A target is needed whenever a callback is given; the message is sent before the popup is
		// destroyed.
		if (callback != null) {
			target.SendMessage(callback);
		}
		instance.removePopup(popup);
	}
}
