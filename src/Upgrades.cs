using System.Collections;

/// <summary>
/// Upgrade ids with their base prices, price coefficient and required player level (the balance XML
/// overwrites them).
/// </summary>
public class Upgrades {
	
	public static string[] UPGRADE_IDS = new string[] {"magnetDuration", "lightningDuration", "greenCherryAmount", "yellowCherryStart", "yellowCherryAmount", "saveMeCost"};
	
	public static int COEF = 2;
	
	public static Hashtable PRICE_BASE = new Hashtable() {
		{"magnetDuration", 100}, {"lightningDuration", 100}, {"greenCherryAmount", 150},
		{"yellowCherryStart", 200}, {"yellowCherryAmount", 200}, {"saveMeCost", 250}
	};
	
	public static Hashtable REQUIRED_LEVEL = new Hashtable() {
		{"magnetDuration", 1}, {"lightningDuration", 1}, {"greenCherryAmount", 1},
		{"yellowCherryStart", 1}, {"yellowCherryAmount", 1}, {"saveMeCost", 1}
	};
}
