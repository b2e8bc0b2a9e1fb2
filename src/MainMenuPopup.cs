/*
 * Builds the main menu popup. Start records the screen it covers, styles every label through
 * PopupManager.setText, and fills the fruit and reminder labels. It also registers each button
 * with InteractionUtils so that presses arrive as messages on this object. Pack presses go to
 * PurchaseOperations with onPackBought as the callback, the free button opens another popup above
 * this one, and closing restores the previous screen before telling the opener. OnDestroy
 * unregisters the same buttons Start registered.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Main menu: the fruit packs (each button labelled by its FruitsBuyQuantity), the free offers
/// popup and the reminders switch.
/// </summary>
public class MainMenuPopup : MonoBehaviour
{
	[HideInInspector] public string closedCallback;
	[HideInInspector] public GameObject callbackTarget;
	
	public CCText titleText;
	public CCText fruitsText;
	public GameObject[] packButtons;
	public GameObject freeButton;
	public CCText freeText;
	public GameObject remindersButton;
	public CCText remindersText;
	public GameObject closeButton;
	public CCText closeText;
	
	private string previousScreen;
	
	private void Start()
	{
		// Read before it is overwritten, so onClosePressed can put it back.
		previousScreen = Configuration.lastScreen();
		Configuration.lastScreen(FlurryEvents.SCREEN_MENU);
		
		PopupManager.setText(titleText, Localizer.getString("mainMenu_title"), true);
		// Empty here because setText also sets the font and materials; onPackBought and
		// showReminders fill in the text right after.
		PopupManager.setText(fruitsText, string.Empty, false);
		PopupManager.setText(freeText, Localizer.getString("freePopup_title"), true);
		PopupManager.setText(remindersText, string.Empty, true);
		PopupManager.setText(closeText, Localizer.getString("popup_close"), true);
		onPackBought();
		showReminders();
		
		Camera cam = PopupManager.instance.hudCam;
		foreach (GameObject pack in packButtons) {
			// Each pack button carries its FruitsBuyQuantity id, which arrives as parameters["id"]
			// in onPackPressed.
			InteractionUtils.addObject(pack, "onPackPressed", gameObject, cam,
				new Hashtable() {{"id", pack.GetComponent<FruitsBuyQuantity>().id}}, true);
		}
		InteractionUtils.addObject(freeButton, "onFreePressed", gameObject, cam);
		InteractionUtils.addObject(remindersButton, "onRemindersPressed", gameObject, cam);
		InteractionUtils.addObject(closeButton, "onClosePressed", gameObject, cam);
	}
	
	public void onPackPressed(Hashtable parameters)
	{
		SoundManager.playButton();
		// PurchaseOperations is given the popup camera before the purchase starts.
		PurchaseOperations.instance.hudCam = PopupManager.instance.hudCam;
		PurchaseOperations.instance.buyProduct((string) parameters["id"], 1, "onPackBought", gameObject);
	}
	
	/// <summary>
	/// Shows the player's fruit; called again when a purchase is credited.
	/// </summary>
	public void onPackBought()
	{
		fruitsText.Text = Localizer.getString("mainMenu_fruits",
			new string[] {Configuration.cherries().ToString(), Configuration.melons().ToString()});
	}
	
	public void onFreePressed()
	{
		SoundManager.playButton();
		FreePopup popup = PopupManager.instance.show(PopupManager.instance.freePopup).GetComponent<FreePopup>();
		popup.closedCallback = "onFreeClosed";
		popup.callbackTarget = gameObject;
	}
	
	public void onFreeClosed()
	{
		// Makes the menu the last screen again once the free popup has gone.
		Configuration.lastScreen(FlurryEvents.SCREEN_MENU);
	}
	
	public void onRemindersPressed()
	{
		SoundManager.playButton();
		// Flips the saved setting, tells the notifications system, then redraws the label from the
		// saved value.
		bool on = !Configuration.notifications();
		Configuration.notifications(on);
		LocalNotificationsOperations.instance.enableNotifications(on);
		showReminders();
	}
	
	private void showReminders()
	{
		remindersText.Text = Localizer.getString(Configuration.notifications() ? "mainMenu_remindersOn" : "mainMenu_remindersOff");
	}
	
	/// <summary>
	/// Gives the last screen back to the one below (the title's back key needs it) before the
	/// caller hears of the close.
	/// </summary>
	public void onClosePressed()
	{
		SoundManager.playButton();
		Configuration.lastScreen(previousScreen);
		PopupManager.close(gameObject, closedCallback, callbackTarget);
	}
	
	private void OnDestroy()
	{
		foreach (GameObject pack in packButtons) {
			InteractionUtils.removeObject(pack);
		}
		InteractionUtils.removeObject(freeButton);
		InteractionUtils.removeObject(remindersButton);
		InteractionUtils.removeObject(closeButton);
	}
}
