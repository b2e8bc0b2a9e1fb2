/*
 * Holds the game's constants, and balance numbers kept as static fields so other code can
 * overwrite them at runtime. It also holds session-only static flags that start false on each
 * launch, and typed wrappers over PlayerPrefs that last between launches. Every saved value goes
 * through the private get/set helpers, so each key and its default live in one place. Each
 * overloaded pair with the same name reads with no argument and writes with one, and bools are
 * saved as the ints 1 and 0.
 */
using UnityEngine;

/// <summary>
/// Game settings: service placeholders, balance values (the balance XML overwrites them), session
/// flags and saved values over PlayerPrefs.
/// </summary>
public class Configuration {
	
	public const string APP_NAME = "Runner";
	public const string BUNDLE_INDENTIFIER = "com.example.runner";
	public const string DATA_SERVICE_URL = "http://services.studio.example/mobile/dataCollection";
	public const string FLURRY_ANDROID_KEY = "YOUR_FLURRY_ANDROID_KEY";
	/// <summary>
	/// Built at compile time from the bundle identifier; RatePopup opens it.
	/// </summary>
	public const string GOOGLE_LINK = "http://play.store.example/apps/details?id=" + BUNDLE_INDENTIFIER;
	public const string GOOGLE_PLAY_GAME_SERVICES_ID = "YOUR_GOOGLE_PLAY_GAME_SERVICES_ID";
	public const string IAB_ANDROID_KEY = "YOUR_IAB_ANDROID_KEY";
	public const string PURCHASE_DATA_COLLECTION_URL_GOOGLE = "http://receipts.studio.example/mobile/google/receipt";
	public const string SERVICES_AUTORIZATION = "YOUR_SERVICES_AUTHORIZATION";
	
	// balance
	public static int MODULE_TYPE_CHANGE_DISTANCE = 200;
	/// <summary>
	/// Static rather than const, so the loaded balance can replace these. MIN_START_SPEED matches
	/// the roughly 8 units a second that the lightning test measures once the boost ends.
	/// </summary>
	public static float MIN_START_SPEED = 8f;
	public static float MIN_START_SPEED_TUTORIAL = 6f;
	public static float MAX_SPEED = 16f;
	public static int DISTANCE_BEFORE_FIRST_POWERUP = 100;
	public static int DISTANCE_BEFORE_NEXT_POWERUP = 150;
	public static int DISTANCE_BEFORE_YELLOW = 300;
	public static int XP_PER_LEVEL = 100;
	
	// this session only
	public static bool DID_SHOW_FIRST_AD;
	/// <summary>
	/// These have no PlayerPrefs key, so they go back to false on every launch.
	/// </summary>
	public static bool RATE_POPUP_SHOWN;
	public static bool SHOW_HOME_BUTTON_AD;
	
	/// <summary>
	/// Unset ints and floats read as 0, so a stored 0 cannot be told apart from a missing key.
	/// </summary>
	static int getInt(string key) { return PlayerPrefs.GetInt(key, 0); }
	static void setInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
	/// <summary>
	/// The default is turned into 1 or 0 before the read; any stored int other than 1 reads as
	/// false.
	/// </summary>
	static bool getBool(string key, bool def) { return PlayerPrefs.GetInt(key, def ? 1 : 0) == 1; }
	static void setBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
	static float getFloat(string key) { return PlayerPrefs.GetFloat(key, 0f); }
	static void setFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
	static string getString(string key, string def) { return PlayerPrefs.GetString(key, def); }
	static void setString(string key, string value) { PlayerPrefs.SetString(key, value); }
	
	// saved values: x() reads, x(value) writes
	public static bool adsRemoved() { return getBool("adsRemoved", false); }
	/// <summary>
	/// Sound, vibration and reminders default to on for a new install; every other flag here
	/// defaults to off.
	/// </summary>
	public static bool soundIsOn() { return getBool("soundIsOn", true); }
	public static bool vibration() { return getBool("vibration", true); }
	public static bool notifications() { return getBool("notifications", true); }
	public static void notifications(bool value) { setBool("notifications", value); }
	public static bool tutorialPassed() { return getBool("tutorialPassed", false); }
	public static void tutorialPassed(bool value) { setBool("tutorialPassed", value); }
	public static bool dataCollected() { return getBool("dataCollected", false); }
	public static void dataCollected(bool value) { setBool("dataCollected", value); }
	public static bool pnTokenSent() { return getBool("pnTokenSent", false); }
	public static void pnTokenSent(bool value) { setBool("pnTokenSent", value); }
	public static bool skipTitleAnim() { return getBool("skipTitleAnim", false); }
	public static void skipTitleAnim(bool value) { setBool("skipTitleAnim", value); }
	public static bool tryAgain() { return getBool("tryAgain", false); }
	public static void tryAgain(bool value) { setBool("tryAgain", value); }
	/// <summary>
	/// Goal and action flags get one key per id; for example, id run1 is kept under
	/// passedGoal_run1.
	/// </summary>
	public static bool passedGoal(string id) { return getBool("passedGoal_" + id, false); }
	/// <summary>
	/// Only a true write reports the goal, and it reports on every true write, so setting it true
	/// twice sends the event twice.
	/// </summary>
	public static void passedGoal(string id, bool value) { setBool("passedGoal_" + id, value); if (value) GoalsData.sendEvent(id); }
	/// <summary>
	/// Unlike the other flags, this uses the caller's key exactly as given, with no prefix.
	/// </summary>
	public static bool flurryUnique(string key) { return getBool(key, false); }
	public static void flurryUnique(string key, bool value) { setBool(key, value); }
	public static bool actionCompleted(string id) { return getBool("actionCompleted_" + id, false); }
	public static void actionCompleted(string id, bool value) { setBool("actionCompleted_" + id, value); }
	
	/// <summary>
	/// Upgrade levels start at 0 for a new install; UpgradesPopup stops selling at 5.
	/// </summary>
	public static int upgrade(string id) { return getInt("upgrade_" + id); }
	public static void upgrade(string id, int value) { setInt("upgrade_" + id, value); }
	public static int appLaunchCounter() { return getInt("appLaunchCounter"); }
	public static void appLaunchCounter(int value) { setInt("appLaunchCounter", value); }
	public static int cherries() { return getInt("cherries"); }
	public static void cherries(int value) { setInt("cherries", value); }
	public static int melons() { return getInt("melons"); }
	public static void melons(int value) { setInt("melons", value); }
	public static int lightnings() { return getInt("lightnings"); }
	public static void lightnings(int value) { setInt("lightnings", value); }
	public static int highestScore() { return getInt("highestScore"); }
	public static void highestScore(int value) { setInt("highestScore", value); }
	public static int longestRun() { return getInt("longestRun"); }
	public static void longestRun(int value) { setInt("longestRun", value); }
	public static int mostCherries() { return getInt("mostCherries"); }
	public static void mostCherries(int value) { setInt("mostCherries", value); }
	public static int totalGames() { return getInt("totalGames"); }
	public static void totalGames(int value) { setInt("totalGames", value); }
	public static int totalDistance() { return getInt("totalDistance"); }
	public static void totalDistance(int value) { setInt("totalDistance", value); }
	public static int totalCherries() { return getInt("totalCherries"); }
	public static void totalCherries(int value) { setInt("totalCherries", value); }
	public static int distanceMultipleRuns() { return getInt("distanceMultipleRuns"); }
	public static void distanceMultipleRuns(int value) { setInt("distanceMultipleRuns", value); }
	public static int cherriesMultipleRuns() { return getInt("cherriesMultipleRuns"); }
	public static void cherriesMultipleRuns(int value) { setInt("cherriesMultipleRuns", value); }
	public static int greenCherriesMultipleRuns() { return getInt("greenCherriesMultipleRuns"); }
	public static void greenCherriesMultipleRuns(int value) { setInt("greenCherriesMultipleRuns", value); }
	public static int magnetsMultipleRuns() { return getInt("magnetsMultipleRuns"); }
	public static void magnetsMultipleRuns(int value) { setInt("magnetsMultipleRuns", value); }
	public static int flashesMultipleRuns() { return getInt("flashesMultipleRuns"); }
	public static void flashesMultipleRuns(int value) { setInt("flashesMultipleRuns", value); }
	public static int scoreMultipleRuns() { return getInt("scoreMultipleRuns"); }
	public static void scoreMultipleRuns(int value) { setInt("scoreMultipleRuns", value); }
	public static int lastBonus() { return getInt("lastBonus"); }
	public static void lastBonus(int value) { setInt("lastBonus", value); }
	public static int bonusTimestamp() { return getInt("bonusTimestamp"); }
	public static void bonusTimestamp(int value) { setInt("bonusTimestamp", value); }
	public static int currentNotifIdAndroid() { return getInt("currentNotifIdAndroid"); }
	public static void currentNotifIdAndroid(int value) { setInt("currentNotifIdAndroid", value); }
	
	public static float timePurchase() { return getFloat("timePurchase"); }
	public static void timePurchase(float value) { setFloat("timePurchase", value); }
	public static float timeFromFirstStart() { return getFloat("timeFromFirstStart"); }
	public static void timeFromFirstStart(float value) { setFloat("timeFromFirstStart", value); }
	
	/// <summary>
	/// Defaults to bug1, which SoundManager maps to clip index 0.
	/// </summary>
	public static string currentCharacterId() { return getString("currentCharacterId", "bug1"); }
	/// <summary>
	/// MainMenuPopup and UpgradesPopup write their screen name here when they open; MainMenuPopup
	/// puts the previous name back when it closes.
	/// </summary>
	public static string lastScreen() { return getString("lastScreen", string.Empty); }
	public static void lastScreen(string value) { setString("lastScreen", value); }
	public static string remoteBalance() { return getString("remoteBalance", string.Empty); }
	public static void remoteBalance(string value) { setString("remoteBalance", value); }
}
