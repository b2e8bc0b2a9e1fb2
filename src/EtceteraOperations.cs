/*
 * Records the user's answer to the rate-this-app prompt as analytics. Awake keeps one instance and
 * subscribes three handlers to static EtceteraAndroidManager events. Each handler logs the same
 * ASK_FOR_REVIEW event with a different parameter key set to Count, and OnDestroy removes the
 * subscriptions.
 */
using UnityEngine;

using System.Collections.Generic;
using Prime31;

public class EtceteraOperations : MonoBehaviour {
	
	public static EtceteraOperations instance;
	
	void Awake() {
		// A second copy returns before subscribing, so it never double-logs, and its OnDestroy
		// removals match no subscribed delegate and change nothing.
		if(instance) {
			print("Only one instance of the EtceteraOperations script in a scene is allowed");
			return;
		}
		instance = this;	
		EtceteraAndroidManager.askForReviewDontAskAgainEvent += askForReviewDontAskAgainEvent;
		EtceteraAndroidManager.askForReviewRemindMeLaterEvent += askForReviewRemindMeLaterEvent;
		EtceteraAndroidManager.askForReviewWillOpenMarketEvent += askForReviewWillOpenMarketEvent;		
		
	}
	
	void askForReviewDontAskAgainEvent() {
		print("askForReviewDontAskAgainEvent");		
		Dictionary<string, string> eventParams = new Dictionary<string, string>();				
		eventParams[FlurryEvents.DONT_ASK_AGAIN] = "Count";							
		FlurryAnalytics.logEvent(FlurryEvents.ASK_FOR_REVIEW, eventParams);	
	}
	
	void askForReviewRemindMeLaterEvent() {
		print("askForReviewRemindMeLaterEvent");
		Dictionary<string, string> eventParams = new Dictionary<string, string>();				
		eventParams[FlurryEvents.REMIND_ME_LATER] = "Count";							
		FlurryAnalytics.logEvent(FlurryEvents.ASK_FOR_REVIEW, eventParams);
	}
	
	void askForReviewWillOpenMarketEvent() {
		print("askForReviewWillOpenMarketEvent");
		Dictionary<string, string> eventParams = new Dictionary<string, string>();				
		eventParams[FlurryEvents.RATE] = "Count";							
		FlurryAnalytics.logEvent(FlurryEvents.ASK_FOR_REVIEW, eventParams);
	}
		
	/// <summary>
	/// The manager's events are static, so without these removals they would keep a reference to
	/// this destroyed component.
	/// </summary>
	void OnDestroy() {
		EtceteraAndroidManager.askForReviewDontAskAgainEvent -= askForReviewDontAskAgainEvent;
		EtceteraAndroidManager.askForReviewRemindMeLaterEvent -= askForReviewRemindMeLaterEvent;
		EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= askForReviewWillOpenMarketEvent;		
	}
}
