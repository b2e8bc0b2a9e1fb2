/*
 * Loads the string table for the device language from bundled XML and serves strings by key
 * through static getString. loadLocalisationXML must finish before any lookup, because the
 * dictionary only exists after parseData runs. The editor always loads English.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

public class Localizer : MonoBehaviour {
	
	public static Localizer instance;
	
	public TextAsset enXml;
	public TextAsset esXml;
	public TextAsset itXml;
	public TextAsset jaXml;
	public TextAsset koXml;
	public TextAsset pt_BRXml;
	public TextAsset ruXml;
	public TextAsset trXml;
	public TextAsset chXml;
	public TextAsset frXml;
	public TextAsset deXml;
	
	// hold current language localisation
	private Dictionary<string, string> localData;
	
	void Awake() {
		if (instance) {
			/* Imposter */
			print("Only one instance of the Localizer script in a scene is allowed");
			return;
		}
		instance = this;
	}
	
	/// <summary>
    /// Use it to get string by key in current language
	/// </summary>
	/// <param name="name">Key</param>
	/// <param name="param">String param {0}, {1} ...</param>
    /// <returns>string in current language or empty string if doesn't exist</returns>
	public static string getString(string name, string[] param) {
	
		// get string
		string value = null;
		// localData is null before loadLocalisationXML has run, so this lookup needs loading done
		// first.
		instance.localData.TryGetValue(name, out value);
		
		// check if exist
		if (value == null) {
			Debug.LogError("STRING DOESN'T EXIST: ( " + name + " ) FOR LANG - " + Application.systemLanguage);
			return string.Empty;
		}
		
		// replace params
		if (param != null) {
			for (int n = 0; n < param.Length; n++) {
				// Placeholders are replaced by index: "{0} of {1}" with ["3", "5"] becomes "3 of
				// 5". Placeholders without a matching param stay as they are.
				value = value.Replace("{" + n + "}", param[n]);
			}
		}
		
		// replace line breaks support
		value = value.Replace("\n", System.Environment.NewLine);
		
		return value;
	}
	
	public static string getString(string name) {
		return getString(name, null);
	}
	
	public IEnumerator loadLocalisationXML() {
		
		// load in game localisated xml
		if (!Application.isEditor) {
			// Portuguese loads the pt_BR file, and unlisted languages fall back to English.
			switch (Application.systemLanguage) {
				case SystemLanguage.English: loadLocalXml(enXml); break;
				case SystemLanguage.Spanish: loadLocalXml(esXml); break;
				case SystemLanguage.Italian: loadLocalXml(itXml); break;
				case SystemLanguage.Japanese: loadLocalXml(jaXml); break;
				case SystemLanguage.Korean: loadLocalXml(koXml); break;
				case SystemLanguage.Portuguese: loadLocalXml(pt_BRXml); break;
				case SystemLanguage.Russian: loadLocalXml(ruXml); break;
				case SystemLanguage.Turkish: loadLocalXml(trXml); break;
				case SystemLanguage.Chinese: loadLocalXml(chXml); break;
				case SystemLanguage.German: loadLocalXml(deXml); break;
				case SystemLanguage.French: loadLocalXml(frXml); break;
				default: loadLocalXml(enXml); break;
			}
		} else {
			loadLocalXml(enXml);
		}
		
		// Loading happens synchronously above, so this yield only lets the method run as a
		// coroutine.
		yield return null;
	}
	
	private void loadLocalXml(TextAsset xmlData) {

		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(xmlData.text);
		parseData(xmlDoc);
	}
	
	/// <summary>
	/// Replaces the whole dictionary, then sends localisationLoaded to this object's components.
	/// </summary>
	private void parseData(XmlDocument xmlDoc) {
		
		// clear
		localData = new Dictionary<string, string>();

		// Expects <properties> containing <entry key="..."> elements. A repeated key keeps the
		// last value.
		foreach(XmlNode xmlNode in xmlDoc.SelectNodes("properties/entry")) {
			localData[xmlNode.Attributes.GetNamedItem("key").Value] = xmlNode.InnerText;
		}
		
		// send that localisadtion is loaded
		SendMessage("localisationLoaded", SendMessageOptions.DontRequireReceiver);
	}
}
