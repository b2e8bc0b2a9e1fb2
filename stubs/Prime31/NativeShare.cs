// Stand-in for the device's share sheet: prints what would be shared.
using UnityEngine;

public class NativeShareAndroid {
	public static void ShareText(string subject, string text) {
		Debug.Log("[device] share text: subject \"" + subject + "\", text \"" + text + "\"");
	}

	public static void ShareImageAndText(string path, string subject, string text) {
		Debug.Log("[device] share image " + path + ": subject \"" + subject + "\", text \"" + text + "\"");
	}
}
