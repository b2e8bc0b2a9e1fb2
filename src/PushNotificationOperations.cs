/*
 * Reports the device's push token to the data service once per install. A successful registration
 * callback starts sendDataToServer unless Configuration.pnTokenSent() is already true. The token
 * is posted as JSON with the device details and an Authorization header. The flag is set only
 * after an error-free reply, so a failed post is retried on the next registration. Received
 * notifications are only printed.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class PushNotificationOperations : MonoBehaviour
{
	public static PushNotificationOperations instance;
	
	
	void Awake()
	{
		if( instance )
		{
			print( "Only one instance of the PushNotificationOperations script in a scene is allowed" );
			return;
		}
		instance = this;
	}
	
	public void remoteRegistrationDidSucceed(string deviceToken)
	{
		print("\n(*)(*()*)(*remoteRegistrationDidSucceed with deviceToken: " + deviceToken);
		if(!Configuration.pnTokenSent()) {
			StartCoroutine(sendDataToServer(deviceToken));
		}
	}
	
	
	public void remoteRegistrationDidFail(string error)
	{
		print("()*)(*)*()*remoteRegistrationDidFail : " + error);
	}
	
	
	public void remoteNotificationWasReceived(IDictionary notification)
	{
		print("()*)(*)(*()remoteNotificationWasReceived");
		
		
		foreach( DictionaryEntry entry in notification )
			print(entry.Key + " " + entry.Value);
	}
	
	IEnumerator sendDataToServer(string token) {
		print("6tom sme tuk zna4i pra6tame token4e " + token + " kym data collection");				
		string platform = "unknown";
		switch(Application.platform) {			
			case RuntimePlatform.IPhonePlayer : 
				platform = "iOS";
				break;
			case RuntimePlatform.Android : 
				platform = "Android"; 
				break;			
		}		
		
		Hashtable ht = new Hashtable();		
		// The token is expected as a hex string; UtilsEx converts it to Base64 before it is sent.
		ht.Add("pnToken", UtilsEx.ConvertHexStringToBase64(token));
		ht.Add("deviceType", SystemInfo.deviceModel);
		ht.Add("application", Configuration.BUNDLE_INDENTIFIER);
		ht.Add("osVersion", SystemInfo.operatingSystem);
		ht.Add("platform", platform);
		ht.Add("macAddress", string.Empty);
		ht.Add("deviceId", OpenUDID.GetUDID());
		
		WWWForm form = new WWWForm();
		Hashtable headers = form.headers;
		headers["Authorization"] = Configuration.SERVICES_AUTORIZATION;			
		// The byte-array body with headers makes this a POST to the same service CollectData uses.
		WWW w = new WWW(Configuration.DATA_SERVICE_URL, System.Text.Encoding.UTF8.GetBytes(Json.jsonEncode(ht)), headers);
		print(w.url);
		yield return w;
		
		if(!string.IsNullOrEmpty(w.error)) {
			print("push" + w.error);
		} else {
			Configuration.pnTokenSent(true);
			print("nqma error push " + w.text);
        }
	}
	
	void OnDestroy() {
	}
	
}
