using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Loads the bundled ad mediation XML: the ad networks in order.
/// </summary>
public class AdMediationLoader : MonoBehaviour {
	
	public TextAsset xmlData;
	
	public static List<string> NETWORKS = new List<string>();
	
	public IEnumerator loadMediationXML() {
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(xmlData.text);
		
		NETWORKS.Clear();
		foreach (XmlNode networkNode in xmlDoc.SelectNodes("mediation/network")) {
			NETWORKS.Add(networkNode.InnerText);
		}
		print("mediation networks: " + string.Join(", ", NETWORKS.ToArray()));
		yield break;
	}
}
