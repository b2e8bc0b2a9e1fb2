using UnityEngine;

/// <summary>
/// The plain message popups (ok, yes/no, continue, bonus, pause): a title, a message and either an
/// ok button or yes and no buttons. A continue popup has a melon price that yes must pay.
/// </summary>
public class MessagePopup : MonoBehaviour
{
	[HideInInspector] public string title;
	[HideInInspector] public string message;
	[HideInInspector] public string yesCallback;
	[HideInInspector] public string noCallback;
	[HideInInspector] public GameObject callbackTarget;
	[HideInInspector] public bool question;
	[HideInInspector] public bool showMelon;
	[HideInInspector] public int price;
	
	public CCText titleText;
	public CCText messageText;
	public GameObject melonIcon;
	
	public GameObject okButton;
	public CCText okText;
	public GameObject yesButton;
	public CCText yesText;
	public GameObject noButton;
	public CCText noText;
	
	private void Start()
	{
		PopupManager.setText(titleText, title, true);
		PopupManager.setText(messageText, message, false);
		PopupManager.setText(okText, Localizer.getString("popup_ok"), true);
		PopupManager.setText(yesText, Localizer.getString("popup_yes"), true);
		PopupManager.setText(noText, Localizer.getString("popup_no"), true);
		
		melonIcon.SetActive(showMelon);
		okButton.SetActive(!question);
		yesButton.SetActive(question);
		noButton.SetActive(question);
		
		Camera cam = PopupManager.instance.hudCam;
		InteractionUtils.addObject(okButton, "onOkPressed", gameObject, cam);
		InteractionUtils.addObject(yesButton, "onYesPressed", gameObject, cam);
		InteractionUtils.addObject(noButton, "onNoPressed", gameObject, cam);
	}
	
	public void onOkPressed()
	{
		SoundManager.playButton();
		PopupManager.close(gameObject, yesCallback, callbackTarget);
	}
	
	/// <summary>
	/// With a price, yes goes on only when the player has the melons: they are spent before the
	/// callback. Otherwise the popup stays and a message says the melons are missing.
	/// </summary>
	public void onYesPressed()
	{
		SoundManager.playButton();
		if (price > 0) {
			if (Configuration.melons() < price) {
				PopupManager.instance.showOkPopup(Localizer.getString("continue_notEnoughMelons"), null, gameObject);
				return;
			}
			Configuration.melons(Configuration.melons() - price);
		}
		PopupManager.close(gameObject, yesCallback, callbackTarget);
	}
	
	public void onNoPressed()
	{
		SoundManager.playButton();
		PopupManager.close(gameObject, noCallback, callbackTarget);
	}
	
	private void OnDestroy()
	{
		InteractionUtils.removeObject(okButton);
		InteractionUtils.removeObject(yesButton);
		InteractionUtils.removeObject(noButton);
	}
}
