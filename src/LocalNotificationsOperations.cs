/*
 * Keeps at most one local reminder scheduled about a day ahead, tracked by the id stored in
 * Configuration.currentNotifIdAndroid.
 */
using UnityEngine;
using System;

public class LocalNotificationsOperations : MonoBehaviour
{
	public static LocalNotificationsOperations instance;
	
	
	void Awake()
	{
		if( instance )
		{
			print( "Only one instance of the PushNotificationOperations script in a scene is allowed" );
			return;
		}
		instance = this;
	}
    

    
    private void localisationLoaded()
    {
        DateTime notifDate = System.DateTime.Now;
        notifDate = notifDate.AddHours(24);
        // The second Now is read later than the first, so diff is at most 24 hours and the cast to
        // whole seconds gives 86400 or just below it.
        TimeSpan diff = notifDate.Subtract(System.DateTime.Now);
		
		// The previous reminder is cancelled first, so rescheduling never leaves two pending.
		EtceteraAndroid.cancelNotification(Configuration.currentNotifIdAndroid());
		
		if (Configuration.notifications()) {
			int id = EtceteraAndroid.scheduleNotification((long)diff.TotalSeconds, Configuration.APP_NAME, Localizer.getString("notif1"),  Localizer.getString("notif1"), string.Empty);
			Configuration.currentNotifIdAndroid(id);
		}
    }
	
	public void enableNotifications(bool status) {
		if(status) {
			localisationLoaded();
		} else {
			EtceteraAndroid.cancelNotification(Configuration.currentNotifIdAndroid());
		}
	}
	
}
