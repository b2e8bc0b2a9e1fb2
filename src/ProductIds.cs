using System.Collections;

/// <summary>
/// Store packs: amount per pack (the balance XML overwrites them) and the Google Play sku of each
/// pack.
/// </summary>
public class ProductIds {
	
	public static Hashtable VALUES = new Hashtable() {
		{"cherries1", 500}, {"cherries2", 1500}, {"cherries3", 4000}, {"cherries4", 10000},
		{"melons1", 5}, {"melons2", 15}, {"melons3", 40}, {"melons4", 100}
	};
	
	public static Hashtable GOOGLE_IDS = new Hashtable() {
		{"rwsgp_gifts_1", "cherries1"}, {"rwsgp_gifts_2", "cherries2"}, {"rwsgp_gifts_3", "cherries3"}, {"rwsgp_gifts_4", "cherries4"},
		{"rwsgp_stars_1", "melons1"}, {"rwsgp_stars_2", "melons2"}, {"rwsgp_stars_3", "melons3"}, {"rwsgp_stars_4", "melons4"}
	};
	
	// store sku of a pack id, null if the table has none
	public static string getStoreId(string packId, Hashtable table) {
		foreach (DictionaryEntry entry in table) {
			if ((string)entry.Value == packId) return (string)entry.Key;
		}
		return null;
	}
}
