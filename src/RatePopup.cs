/*
 * Sets up the rate popup's labels and two buttons in Start and unregisters them in OnDestroy. Both
 * presses close through PopupManager.close, so the opener's closedCallback runs either way.
 */
using UnityEngine;

/// <summary>
/// Asks the player to rate the game: rate remembers the press (no more asking) and opens the store
/// page, later just closes.
/// </summary>
public class RatePopup : MonoBehaviour
{
	[HideInInspector] public string closedCallback;
	[HideInInspector] public GameObject callbackTarget;
	
	public CCText titleText;
	public CCText messageText;
	public GameObject rateButton;
	public CCText rateText;
	public GameObject laterButton;
	public CCText laterText;
	
	private void Start()
	{
		PopupManager.setText(titleText, Localizer.getString("rate_title"), true);
		PopupManager.setText(messageText, Localizer.getString("rate_message"), false);
		PopupManager.setText(rateText, Localizer.getString("rate_rate"), true);
		PopupManager.setText(laterText, Localizer.getString("rate_later"), true);
		
		InteractionUtils.addObject(rateButton, "onRatePressed", gameObject, PopupManager.instance.hudCam);
		InteractionUtils.addObject(laterButton, "onLaterPressed", gameObject, PopupManager.instance.hudCam);
	}
	
	public void onRatePressed()
	{
		SoundManager.playButton();
		// Saved straight to PlayerPrefs under ratePressed rather than through Configuration; the
		// store link opens before the popup closes.
		PlayerPrefs.SetInt("ratePressed", 1);
		Application.OpenURL(Configuration.GOOGLE_LINK);
		PopupManager.close(gameObject, closedCallback, callbackTarget);
	}
	
	public void onLaterPressed()
	{
		SoundManager.playButton();
		PopupManager.close(gameObject, closedCallback, callbackTarget);
	}
	
	private void OnDestroy()
	{
		InteractionUtils.removeObject(rateButton);
		InteractionUtils.removeObject(laterButton);
	}
}
