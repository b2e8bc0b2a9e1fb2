/*
 * Loads game-balance numbers from XML into static fields on Configuration, Upgrades, PowerUp, the
 * power-up controllers and CharacterData. loadBalanceDataXML first parses, right away, either a
 * saved remote copy or the bundled xmlData asset. It then starts a coroutine that downloads a
 * fresh copy. The download is only stored through Configuration.remoteBalance and is not parsed,
 * so new remote values take effect on the next call to loadBalanceDataXML. parseData expects every
 * listed node to exist and throws on the first missing one, so fields set before that node keep
 * their new values and the rest stay unchanged.
 */
using System.Xml;
using UnityEngine;
using System.Collections;

public class BalanceLoaderOperations : MonoBehaviour {

	/// <summary>
	/// Bundled balance XML, used whenever no remote copy has been saved.
	/// </summary>
	public TextAsset xmlData;
	/// <summary>
	/// Address the remote balance XML is requested from; only loadRemoteBalance reads it.
	/// </summary>
	string BALANCE_DATA_XML = "http://config.example/ultimate/game-configuration/google/com.example.runningwithsanta";
	
	public void loadBalanceDataXML() {
		loadLocalXml();		
		// The local parse runs synchronously before the download starts, so values are in place
		// even if the request fails or never returns.
		StartCoroutine(loadRemoteBalance());
	}
	
	public IEnumerator loadRemoteBalance() {
		WWW www = new WWW(BALANCE_DATA_XML);
        yield return www;

        if(string.IsNullOrEmpty(www.error)) {
			print("Loaded remote BALANCE XML\n" + www.text );
			XmlDocument xmlDoc = new XmlDocument();
			// Stops the parser from fetching external DTDs or entities referenced by the
			// downloaded text.
			xmlDoc.XmlResolver = null;
			// A malformed reply is swallowed here and the document stays empty, so the balanceData
			// check below fails and nothing is saved.
			try {
				xmlDoc.LoadXml(www.text);
			} catch(XmlException) {
			}
			// Only balance XML is saved: any other answer would break every later start.
			if(xmlDoc.SelectSingleNode("balanceData") != null) {
				Configuration.remoteBalance(www.text);
			} else {
				Debug.Log("ERROR remote balance: not balance XML");
			}
		} else {
			Debug.Log("ERROR remote balance: " + www.error);
		}
	}
	
	void loadLocalXml() {
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		
		// A saved remote copy wins over the bundled asset; loadRemoteBalance stores text only
		// after it parsed with a balanceData node.
		if(Configuration.remoteBalance() != string.Empty) {
			print("loading saved REMOTE BALANCE");
			xmlDoc.LoadXml(Configuration.remoteBalance());
		} else {
			print("loading local balance XML");
			xmlDoc.LoadXml(xmlData.text);
		}
		parseData(xmlDoc);		
	}	
	
	void parseData(XmlDocument xmlDoc) {
		print("balance " + xmlDoc.InnerXml);
		
		// Each lookup below throws a NullReferenceException if its node is missing. Ints parse
		// with the device culture, while floats use the invariant culture, so a value like 1.5
		// reads the same on any locale.
		Configuration.MODULE_TYPE_CHANGE_DISTANCE = int.Parse(xmlDoc.SelectSingleNode("balanceData/moduleTypeChangeDistance").InnerText);
		Configuration.MIN_START_SPEED = float.Parse(xmlDoc.SelectSingleNode("balanceData/minStartSpeed").InnerText, System.Globalization.CultureInfo.InvariantCulture);
		Configuration.MIN_START_SPEED_TUTORIAL = float.Parse(xmlDoc.SelectSingleNode("balanceData/minStartSpeedTutorial").InnerText, System.Globalization.CultureInfo.InvariantCulture);
		Configuration.MAX_SPEED = float.Parse(xmlDoc.SelectSingleNode("balanceData/maxSpeed").InnerText, System.Globalization.CultureInfo.InvariantCulture);
		Configuration.DISTANCE_BEFORE_FIRST_POWERUP = int.Parse(xmlDoc.SelectSingleNode("balanceData/distanceBeforeFirstPowerUp").InnerText);
		Configuration.DISTANCE_BEFORE_NEXT_POWERUP = int.Parse(xmlDoc.SelectSingleNode("balanceData/distanceBeforeNextPowerUp").InnerText);		
		Configuration.DISTANCE_BEFORE_YELLOW = int.Parse(xmlDoc.SelectSingleNode("balanceData/distanceBeforeYellow").InnerText);
		Configuration.XP_PER_LEVEL = int.Parse(xmlDoc.SelectSingleNode("balanceData/xpPerLevel").InnerText);
		
		foreach(XmlNode productNode in xmlDoc.SelectNodes("balanceData/store/product")) {
			ProductIds.VALUES[productNode.Attributes.GetNamedItem("id").Value] = int.Parse(productNode.InnerText);
		}
		
		Upgrades.COEF = int.Parse(xmlDoc.SelectSingleNode("balanceData/upgradePriceCoef").InnerText);
		foreach(XmlNode upgradeNode in xmlDoc.SelectNodes("balanceData/upgrades/upgrade")) {
			Upgrades.PRICE_BASE[upgradeNode.Attributes.GetNamedItem("id").Value] = int.Parse(upgradeNode.SelectSingleNode("basePrice").InnerText);
			// reqLevel is optional; when it is absent, any level already stored for that id is
			// left as it was.
			if(upgradeNode.SelectSingleNode("reqLevel") != null) {
				Upgrades.REQUIRED_LEVEL[upgradeNode.Attributes.GetNamedItem("id").Value] = int.Parse(upgradeNode.SelectSingleNode("reqLevel").InnerText);
			}			
		}
		
		PowerUp.BASE_GREEN_CHERRY_AMOUNT = int.Parse(xmlDoc.SelectSingleNode("balanceData/baseGreenCherryAmount").InnerText);
		PowerUp.UPDATE_DISTANCE_BEFORE_YELLOW = int.Parse(xmlDoc.SelectSingleNode("balanceData/updateDistanceBeforeYellow").InnerText);
		PowerUp.UPDATE_YELLOW_CHERRY_AMOUNT = int.Parse(xmlDoc.SelectSingleNode("balanceData/updateYellowCherryAmount").InnerText);
		PowerUp.UPDATE_SAVE_ME_COST = int.Parse(xmlDoc.SelectSingleNode("balanceData/upgradeSaveMeCost").InnerText);
		MagnetContoller.BASE_MAGNET_TIME = int.Parse(xmlDoc.SelectSingleNode("balanceData/baseMagnetTime").InnerText);
		MagnetContoller.UPDATE_MAGNET_TIME = int.Parse(xmlDoc.SelectSingleNode("balanceData/upgradeMagnetTime").InnerText);
		LightningController.BASE_LIGHTNING_TIME = int.Parse(xmlDoc.SelectSingleNode("balanceData/baseFlashTime").InnerText);
		LightningController.UPDATE_LIGHTNING_TIME = int.Parse(xmlDoc.SelectSingleNode("balanceData/upgradeFlashTime").InnerText);
		
		foreach(XmlNode characterNode in xmlDoc.SelectNodes("balanceData/characters/character")) {
			string id = characterNode.Attributes.GetNamedItem("id").Value;			
			// CharacterData.BUGS_DATA must already hold a Hashtable for every id in the XML; an
			// unknown id gives null here and the first assignment below throws.
			Hashtable ht = (Hashtable)CharacterData.BUGS_DATA[id];
			string name = characterNode.SelectSingleNode("name").InnerText;
			ht["name"] = name;
			string currency = characterNode.SelectSingleNode("currency").InnerText;
			ht["currency"] = currency;
			int price = int.Parse(characterNode.SelectSingleNode("price").InnerText);
			ht["price"] = price;
			int levelReq = int.Parse(characterNode.SelectSingleNode("levelReq").InnerText);
			ht["levelReq"] = levelReq;
			int bonusMagnet = int.Parse(characterNode.SelectSingleNode("bonusMagnet").InnerText);
			ht["bonusMagnet"] = bonusMagnet;
			int bonusFlash = int.Parse(characterNode.SelectSingleNode("bonusFlash").InnerText);
			ht["bonusFlash"] = bonusFlash;			
			// Only the exact lowercase text true unlocks by default; True or 1 give false.
			bool unlocked = characterNode.SelectSingleNode("unlockedDefault").InnerText == "true";
			ht["unlockedDefault"] = unlocked;			
		}

	}	
}
