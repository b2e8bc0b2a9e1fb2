/*
 * On Start, requests a web page and sets the static `connected` flag from whether the request
 * returned an error. It then logs an analytics event with the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InternetConnectivity : MonoBehaviour {
	
	/// <summary>
	/// Stays false until the request finishes, so early readers see "not connected".
	/// </summary>
	public static bool connected = false;
	private WWW www;
	
	void Start() {
		
		www = new WWW("http://www.studio.example/");
		StartCoroutine(checkConniction());
	}
	
	private IEnumerator checkConniction() {
		
		yield return www;  
		
		if (!string.IsNullOrEmpty(www.error)) {
			print("faild to connect to internet: " + www.error);
			connected = false;
		}
		else {
			print("connected to internet");
			connected = true;
		}
		sendFlurryEvent();
	}
	
	private void sendFlurryEvent() {
		Dictionary<string, string> dic = new Dictionary<string, string>();
		// The first result ever recorded goes under BY_UNIQUE and sets the flag. Every later run
		// logs under BY_SESSION.
		if (!Configuration.flurryUnique(FlurryEvents.UNIQUE + FlurryEvents.INTERNET_CONNECTIVITY)) {
			dic[FlurryEvents.BY_UNIQUE] = connected ? FlurryEvents.YES : FlurryEvents.NO;
			Configuration.flurryUnique(FlurryEvents.UNIQUE + FlurryEvents.INTERNET_CONNECTIVITY, true);
		} else {
			dic[FlurryEvents.BY_SESSION] = connected ? FlurryEvents.YES : FlurryEvents.NO;
		}
		Prime31.FlurryAnalytics.logEvent(FlurryEvents.INTERNET_CONNECTIVITY, dic, false);
	}
}
