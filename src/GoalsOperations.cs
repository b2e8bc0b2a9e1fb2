/*
 * Loads the goal definitions from XML and parses each goal into GoalsData, then selects the
 * session's current goals. The XML comes from the bundled TextAsset, or, when USING_LOCAL_XML is
 * false, from a download that falls back to the bundled copy on a network error. loadGoalsDataXML
 * is a coroutine and must be run with StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class GoalsOperations : MonoBehaviour {
	
	public TextAsset xmlData;
	
	private string GOALS_DATA_URL = "http://public.studio.example/mobile/runningwithsanta/goalsData.xml";
	
	/// <summary>
	/// While true, the download branch is never reached.
	/// </summary>
	private static bool USING_LOCAL_XML = true;
	
	public IEnumerator loadGoalsDataXML() {
		
		if (USING_LOCAL_XML) {
			loadLocalXml();
			yield break;
		}
		
		WWW www = new WWW(GOALS_DATA_URL);
		
		yield return www;
		
		// Only a download error triggers the fallback. A download that succeeds is parsed as it
		// is.
		if (string.IsNullOrEmpty(www.error)) {
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(www.text);
			
			parseData(xmlDoc);
		}
		else {
			Debug.Log("ERROR: " + www.error);
			
			loadLocalXml();
		}
	}
	
	private void loadLocalXml() {
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(xmlData.text);
		parseData(xmlDoc);
	}
	
	private void parseData(XmlDocument xmlDoc) {
		// all goals hash
		Hashtable goalsHash = new Hashtable();
		string[] goalsIds = new string[0];
		
		// Expects root <goals> with <goal> children, each holding id, xp, run, target, action and
		// type elements. xp and target must parse as integers.
		foreach(XmlNode goalNode in xmlDoc.SelectNodes("goals/goal")) {
			
			Hashtable currentGoalHash = new Hashtable();
			
			// get id
			XmlNode idNode = goalNode.SelectSingleNode("id");
			string id = idNode.InnerText;
			
			// The array grows by one per goal, keeping XML order, which setupCurrentGoals relies
			// on.
			System.Array.Resize(ref goalsIds, goalsIds.Length + 1);
			goalsIds[goalsIds.Length - 1] = id;
			
			// get xp
			XmlNode xpNode = goalNode.SelectSingleNode("xp");
			int goalXP = int.Parse(xpNode.InnerText);
			currentGoalHash["xp"] = goalXP;
			
			// get run
			XmlNode runNode = goalNode.SelectSingleNode("run");
			string goalRun = runNode.InnerText;
			currentGoalHash["run"] = goalRun;
			
			// get target
			XmlNode targetNode = goalNode.SelectSingleNode("target");
			int goalTarget = int.Parse(targetNode.InnerText);
			currentGoalHash["target"] = goalTarget;
			
			// get action
			XmlNode actionNode = goalNode.SelectSingleNode("action");
			string goalAction = actionNode.InnerText;
			currentGoalHash["action"] = goalAction;
			
			// get type
			XmlNode typeNode = goalNode.SelectSingleNode("type");
			string goalType = typeNode.InnerText;
			currentGoalHash["type"] = goalType;
			
			// save goal
			goalsHash[id] = currentGoalHash;
		}
		
		// save goals hash
		GoalsData.GOALS_DATA = goalsHash;
		// Both fields are set before setupCurrentGoals runs, because it reads GOALS_IDS.
		GoalsData.GOALS_IDS = goalsIds;
		
		// count new goalsIds for first run
		GoalsData.setupCurrentGoals();
	}
}
