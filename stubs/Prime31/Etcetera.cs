// Stand-in for the device-utilities plug-in: local notifications (kept in a list) and the review dialog's answers.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EtceteraAndroid {
	public class Notification {
		public int id;
	}

	public static List<Notification> scheduled = new List<Notification>();
	static int lastId;

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData) {
		Notification n = new Notification { id = ++lastId };
		scheduled.Add(n);
		Debug.Log("[device] notification " + n.id + " scheduled in " + secondsFromNow + " s: " + title + " - " + subtitle);
		return n.id;
	}

	public static void cancelNotification(int id) {
		scheduled.RemoveAll(n => n.id == id);
		Debug.Log("[device] notification " + id + " cancelled");
	}

	public static void hideProgressDialog() {
		Debug.Log("[device] progress dialog hidden");
	}
}

namespace Prime31 {
	public class EtceteraAndroidManager {
		public static event Action askForReviewDontAskAgainEvent;
		public static event Action askForReviewRemindMeLaterEvent;
		public static event Action askForReviewWillOpenMarketEvent;

		// Device side: the player answered the review dialog with "rate", "later" or "never".
		public static void reviewAnswered(string answer) {
			Debug.Log("[device] review dialog answered " + answer);
			Action e = answer == "rate" ? askForReviewWillOpenMarketEvent : answer == "later" ? askForReviewRemindMeLaterEvent : answer == "never" ? askForReviewDontAskAgainEvent : null;
			if(e != null) e();
		}
	}
}
