/*
 * Holds the shared names used for analytics logging: event names, parameter keys and values,
 * screen names, and a table from upgrade field names to upgrade event names. It has no methods and
 * is only read through its static fields. LevelUtils, for example, uses LEVEL_REACHED as both
 * event name and parameter key, and builds an install-wide flag key from UNIQUE, LEVEL_REACHED and
 * a level number.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Static string names for the analytics events, their parameter keys and values, so callers log
/// through shared constants rather than literals.
/// </summary>
public class FlurryEvents : MonoBehaviour {
	
	// consts
	public static string UNIQUE = "flurryUnique_";
	/// <summary>
	/// The fields are public static but neither const nor readonly, so any script can reassign one
	/// and change what every caller logs from then on.
	/// </summary>
	public static string NO = "No";
	public static string YES = "Yes";
	/// <summary>
	/// Parameter key used the first time an event is logged on this install; BY_SESSION is used on
	/// every later time.
	/// </summary>
	public static string BY_UNIQUE = "Unique";
	public static string BY_SESSION = "All";
	
	// event names
	public static string IN_APP_PURCHASES = "In App Purchases";
	/// <summary>
	/// The string, not the field name, is what gets logged: PURCHASE_MELONS, for example, logs as
	/// "Purchased Melons".
	/// </summary>
	public static string PURCHASE_CHERRIES = "Purchase Cherries";
	public static string PURCHASE_MELONS = "Purchased Melons";
	public static string PURCHASE_CANCEL = "Cancel purchase";
	public static string FIRST_PURCHASE = "First Purchase";
	public static string SECOND_PURCHASE = "Second Purchase";
	public static string SOUND_ENABLED = "Sound Enabled";
	public static string INTERNET_CONNECTIVITY = "Internet Connectivity";
	/// <summary>
	/// LevelUtils.passedLevel appends the level number to UNIQUE plus this text, so level 3 checks
	/// the key "flurryUnique_Level Reached3". Editing this text changes those keys, and levels
	/// already flagged under the old text would be logged again.
	/// </summary>
	public static string LEVEL_REACHED = "Level Reached";
	public static string SAVE_ME_USED = "Save Me Used";
	public static string LONGEST_DISTANCE = "Longest Distance 1 run";
	public static string WITH_SAVE_ME = "With Save Me";
	public static string WITHOUT_SAVE_ME = "Without Save Me";
	public static string CHAR_UNLOCKED = "Character unlocked";
	public static string SHARE_CLICK = "Share Clicked";
	public static string SHARE_MENU = "Menu";
	public static string SHARE_SUMMARY = "Summary";
	public static string SHARE_COMPLETED = "Share Completed";
	public static string UPGRADES_MADE = "Upgrades Made";
	public static string SAVE_ME_CLICKED = "Save Me Clicked";
	public static string USED = "used";
	public static string NOT_PURCHASED = "not purchased";
	public static string PURCHASED = "purchased";
	public static string TURBO_BOUGHT = "Turbo Bought";
	public static string TURBO_USED = "Turbo Used";
	/// <summary>
	/// Maps an upgrade field name to the event name logged for it.
	/// </summary>
	public static Hashtable UPGRADES = new Hashtable()	{ 	 {"magnetDuration", "Upgrade Magnet"}
															,{ "saveMeCost", "Upgrade Save Me Cost"}
															,{ "lightningDuration", "Upgrade Turbo"}
															,{ "greenCherryAmount", "Upgrade Green Cherry"}
															,{ "yellowCherryStart", "Upgrade Yellow Cherries Distance"}
															,{ "yellowCherryAmount", "Upgrade Yellow Cherries Amount"}
														};
	/// <summary>
	/// A goal event's name is this text alone; it carries no goal id.
	/// </summary>
	public static string GOAL_PASSED = "Goal Passed";
	public static string COLLECTED_CHERRIES = "Collected Cherries";
	public static string COLLECTED_MELONS = "Collected Melons";
	public static string EXIT_EVENT = "Exit Event";
	// screens
	public static string SCREEN_IN_GAME = "In Game Screen";
	public static string SCREEN_MAIN = "Main Screen";
	public static string SCREEN_MENU = "Menu Screen";
	public static string SCREEN_COMPLETED_GOALS = "Completed Goals Screen";
	public static string SCREEN_GOALS = "Goals Screen";
	public static string SCREEN_SUMMARY = "Summary Screen";
	public static string SCREEN_SETTINGS = "Settings Screen";
	public static string SCREEN_STATISTICS = "Statistics Screen";
	public static string SCREEN_CHOOSE_CHAR = "Choose Character Screen";
	public static string SCREEN_STORE = "Store Screen";
	public static string SCREEN_UPGRADES = "Upgrades Screen";
	public static string SCREEN_FREE = "Free Screen";
	public static string ASK_FOR_REVIEW = "Ask For Review Action";
	public static string RATE = "Rate";
	public static string REMIND_ME_LATER = "Remind Me Later";
	public static string DONT_ASK_AGAIN = "Dont Ask Again";
	// ads
	public static string AD_IMPRESSION = "Ads Impression";
	public static string AD_CLOSED = "Ads Closed";
	public static string AD_TAPPED = "Ads Tapped";
	public static string FREE_CHERRIES_RECEIVED = "Free Cherries Received";
	
}
