using System.Collections;

/// <summary>
/// Data of the playable bugs: name, currency, price, levelReq, bonusMagnet, bonusFlash,
/// unlockedDefault (filled from the balance XML).
/// </summary>
public class CharacterData {
	
	public static Hashtable BUGS_DATA = new Hashtable() {
		{"bug1", new Hashtable()}, {"bug2", new Hashtable()}, {"bug3", new Hashtable()}
	};
}
