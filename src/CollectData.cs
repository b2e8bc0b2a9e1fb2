/*
 * Sends a one-time device report (model, OS, platform label, bundle id, device id) as a JSON POST
 * to the data service at startup. Start skips it once Configuration.dataCollected() is true, and
 * that flag is set only after a reply without error, so a failed send is retried on the next
 * start.
 */
using System.Collections;
using UnityEngine;

using Prime31;

public class CollectData : MonoBehaviour {
	
	void Start () {
		if(!Configuration.dataCollected()) {
			StartCoroutine(sendDataToServer());	 
		}
	}
	
	IEnumerator sendDataToServer() {
		string platform = "unknown";
		switch(Application.platform) {			
			case RuntimePlatform.IPhonePlayer : 
				platform = "iOS";
				break;
			case RuntimePlatform.Android : 
				platform = "google"; 
				break;			
		}		
		string udid = OpenUdidAndroid.getOpenUDID();
		Hashtable ht = new Hashtable();
		ht.Add("deviceType", SystemInfo.deviceModel);
		ht.Add("application", Configuration.BUNDLE_INDENTIFIER);
		ht.Add("osVersion", SystemInfo.operatingSystem);
		ht.Add("platform", platform);
		ht.Add("macAddress", string.Empty);
		ht.Add("deviceId", udid);
		
		WWWForm form = new WWWForm();
		// The form is used only for its header table; the body is the UTF-8 JSON, not form fields.
		Hashtable headers = form.headers;
		headers["Authorization"] = Configuration.SERVICES_AUTORIZATION;			
		WWW w = new WWW(Configuration.DATA_SERVICE_URL, System.Text.Encoding.UTF8.GetBytes(Json.jsonEncode(ht)), headers);
        yield return w;
		
		if(!string.IsNullOrEmpty(w.error)) {
			print("collect data " + w.error);
		} else {
            Configuration.dataCollected(true);
			print("nqma error collect data " + w.text);
        }
	}	
}
