// Stand-in for the analytics plug-in: prints each event and keeps it in loggedEvents for tests.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31 {
	public class FlurryAnalytics {
		public static List<KeyValuePair<string, Dictionary<string, string>>> loggedEvents = new List<KeyValuePair<string, Dictionary<string, string>>>();

		public static void startSession(string apiKey, bool enableAds) {
			Debug.Log("[analytics] session started (key " + apiKey + ")");
		}

		/// <summary>
		/// isTimed is ignored here, while the plug-in keeps such an event timed until it is ended.
		/// </summary>
		public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed = false) {
			Dictionary<string, string> copy = new Dictionary<string, string>(parameters);
			loggedEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, copy));
			List<string> pairs = new List<string>();
			foreach(KeyValuePair<string, string> p in copy) pairs.Add(p.Key + "=" + p.Value);
			Debug.Log("[analytics] " + eventName + " {" + string.Join(", ", pairs) + "}");
		}
	}
}
