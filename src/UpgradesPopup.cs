/*
 * Start styles the labels and registers one buy button per upgrade id, with that id as its
 * parameter. It then calls refresh, which rewrites every info line from the saved levels and the
 * cherry count. onBuyPressed checks lock, cap and funds in that order and shows why a purchase
 * fails in an OK popup. Otherwise it spends the cherries, raises the level, logs an analytics
 * event and refreshes. Levels run from 0 up to MAX_LEVEL, which is 5.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Lists the upgrades with their level and next price and buys the next level with cherries.
/// buyButtons and infoTexts follow the order of Upgrades.UPGRADE_IDS.
/// </summary>
public class UpgradesPopup : MonoBehaviour
{
	private const int MAX_LEVEL = 5;
	
	[HideInInspector] public string closedCallback;
	[HideInInspector] public GameObject callbackTarget;
	
	public CCText titleText;
	public CCText cherriesText;
	public GameObject closeButton;
	public CCText closeText;
	public GameObject[] buyButtons;
	public CCText[] buyTexts;
	public CCText[] infoTexts;
	
	private void Start()
	{
		// Marks upgrades as the last screen each time the popup opens; closing does not restore
		// the previous screen.
		Configuration.lastScreen(FlurryEvents.SCREEN_UPGRADES);
		
		PopupManager.setText(titleText, Localizer.getString("chooseHero_upgrades"), true);
		PopupManager.setText(closeText, Localizer.getString("popup_close"), true);
		PopupManager.setText(cherriesText, string.Empty, false);
		// buyButtons, buyTexts and infoTexts must each be at least as long as UPGRADE_IDS.
		for (int i = 0; i < Upgrades.UPGRADE_IDS.Length; i++) {
			PopupManager.setText(buyTexts[i], Localizer.getString("upgrades_buy"), true);
			PopupManager.setText(infoTexts[i], string.Empty, false);
			InteractionUtils.addObject(buyButtons[i], "onBuyPressed", gameObject, PopupManager.instance.hudCam,
				new Hashtable() {{"id", Upgrades.UPGRADE_IDS[i]}}, true);
		}
		InteractionUtils.addObject(closeButton, "onClosePressed", gameObject, PopupManager.instance.hudCam);
		
		refresh();
	}
	
	/// <summary>
	/// Same rule as EndGamePopup: price + (price*(level+1) + price*COEF)*level.
	/// </summary>
	private int nextPrice(string id)
	{
		int level = Configuration.upgrade(id);
		int price = (int) Upgrades.PRICE_BASE[id];
		// With a base of 10 and a COEF of 1, level 0 costs 10, level 1 costs 10 + (20 + 10) * 1 =
		// 40, and level 2 costs 10 + (30 + 10) * 2 = 90.
		return price + ((price * (level + 1)) + (price * Upgrades.COEF)) * level;
	}
	
	private void refresh()
	{
		cherriesText.Text = Localizer.getString("upgrades_cherries", new string[] {Configuration.cherries().ToString()});
		for (int i = 0; i < Upgrades.UPGRADE_IDS.Length; i++) {
			string id = Upgrades.UPGRADE_IDS[i];
			string name = Localizer.getString("upgrade_" + id);
			int level = Configuration.upgrade(id);
			int requiredLevel = (int) Upgrades.REQUIRED_LEVEL[id];
			// The lock is checked before the cap, so a locked upgrade shows as locked whatever its
			// level.
			if (LevelUtils.getRealLevel() < requiredLevel) {
				infoTexts[i].Text = Localizer.getString("upgrades_itemLocked", new string[] {name, requiredLevel.ToString()});
			} else if (level >= MAX_LEVEL) {
				infoTexts[i].Text = Localizer.getString("upgrades_itemMax", new string[] {name, level.ToString()});
			} else {
				infoTexts[i].Text = Localizer.getString("upgrades_item", new string[] {name, level.ToString(), nextPrice(id).ToString()});
			}
		}
	}
	
	/// <summary>
	/// Buys the next level when it is unlocked, below the cap and affordable; otherwise nothing is
	/// bought and a message tells why.
	/// </summary>
	public void onBuyPressed(Hashtable parameters)
	{
		SoundManager.playButton();
		string id = (string) parameters["id"];
		int level = Configuration.upgrade(id);
		int requiredLevel = (int) Upgrades.REQUIRED_LEVEL[id];
		int price = nextPrice(id);
		string message = null;
		// The checks run in the same order as in refresh; the first one that fails sets the
		// message.
		if (LevelUtils.getRealLevel() < requiredLevel) {
			message = Localizer.getString("upgrades_locked", new string[] {requiredLevel.ToString()});
		} else if (level >= MAX_LEVEL) {
			message = Localizer.getString("upgrades_maxed");
		} else if (Configuration.cherries() < price) {
			message = Localizer.getString("upgrades_notEnoughCherries", new string[] {price.ToString()});
		}
		if (message != null) {
			// There is no callback, so closing the message just returns to this popup.
			PopupManager.instance.showOkPopup(message, null, gameObject);
			return;
		}
		
		// The price came from the level before the raise, so the player pays for the level being
		// bought.
		Configuration.cherries(Configuration.cherries() - price);
		Configuration.upgrade(id, level + 1);
		print("upgrade " + id + " -> " + (level + 1) + " for " + price);
		
		var upgradeParams = new Dictionary<string,string>();
		// The event's parameter name comes from FlurryEvents.UPGRADES for this id, and its value
		// is the new level.
		upgradeParams[(string) FlurryEvents.UPGRADES[id]] = (level + 1).ToString();
		Prime31.FlurryAnalytics.logEvent(FlurryEvents.UPGRADES_MADE, upgradeParams, false);
		
		refresh();
	}
	
	public void onClosePressed()
	{
		SoundManager.playButton();
		PopupManager.close(gameObject, closedCallback, callbackTarget);
	}
	
	private void OnDestroy()
	{
		foreach (GameObject button in buyButtons) {
			InteractionUtils.removeObject(button);
		}
		InteractionUtils.removeObject(closeButton);
	}
}
