/*
 * Holds the goal definitions that GoalsOperations parses, picks the goals for the current session
 * and logs an analytics event when a goal is passed. GOALS_IDS keeps the XML order, and GOALS_DATA
 * maps each id to a hashtable of its fields.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using System.Collections.Generic;

public class GoalsData {
	
	// current chosen 3 goals ids 
	public static string[] CURRENT_GOAL_IDS = new string[0];
	
	// id`s of all goals from data xml
	public static string[] GOALS_IDS = new string[0];
	
	// all goals parameters
	public static Hashtable GOALS_DATA = new Hashtable();
	
	// this function make goals for current session
	public static void setupCurrentGoals() {
		// Always three slots, and unused ones stay null: with only two unpassed goals the result
		// is [a, b, null].
		CURRENT_GOAL_IDS = new string[3];
		
		// pick 3 goals that was not passed
		int currentIndex = 0;
		// Goals are taken in GOALS_IDS order, so the first three unpassed goals of the XML become
		// current.
		for (int n = 0; n < GOALS_IDS.Length; n++) {
			if (Configuration.passedGoal(GOALS_IDS[n])) continue;
			// This check follows the passed test, so the loop stops at the fourth unpassed goal.
			if (currentIndex >= 3) break;
			
			CURRENT_GOAL_IDS[currentIndex] = GOALS_IDS[n];
			currentIndex++;
		}
	}
	
	// this function send goal pass event
	public static void sendEvent(string id) {
		Dictionary<string, string> dic = new Dictionary<string, string>();
		
		
		// Truncated to whole units and bucketed as seconds, which matches the labels below (3600 =
		// 1h, 86400 = 1d).
		int timeFromFirstStart = (int)Configuration.timeFromFirstStart();
		
		string timeFromFirstStartString = "";
        // Example: 90000 fails the first two tests and falls in 86400 ≤ x < 172800, giving
        // "1d-2d". A negative value takes the first branch.
        if (timeFromFirstStart < 3600) timeFromFirstStartString = "< 1h";
        else if (timeFromFirstStart >= 3600 && timeFromFirstStart < 86400) timeFromFirstStartString = "1h-1d";
        else if (timeFromFirstStart >= 86400 && timeFromFirstStart < 172800) timeFromFirstStartString = "1d-2d";
        else if (timeFromFirstStart >= 172800 && timeFromFirstStart < 259200) timeFromFirstStartString = "2d-3d";
        else if (timeFromFirstStart >= 259200 && timeFromFirstStart < 432000) timeFromFirstStartString = "3d-5d";
        else if (timeFromFirstStart >= 432000 && timeFromFirstStart < 864000) timeFromFirstStartString = "5d-10d";
        else if (timeFromFirstStart >= 864000 && timeFromFirstStart < 1296000) timeFromFirstStartString = "10d-15d";
        else if (timeFromFirstStart >= 1296000 && timeFromFirstStart < 1728000) timeFromFirstStartString = "15d-20d";
        else if (timeFromFirstStart >= 1728000 && timeFromFirstStart < 2592000) timeFromFirstStartString = "20d-30d";
        else if (timeFromFirstStart >= 2592000 && timeFromFirstStart < 3888000) timeFromFirstStartString = "30d-45d";
        else if (timeFromFirstStart >= 3888000 && timeFromFirstStart < 5184000) timeFromFirstStartString = "45d-60d";
        else if (timeFromFirstStart >= 5184000) timeFromFirstStartString = "60d+";
        else timeFromFirstStartString = "error..";
        
		// The goal id itself is the parameter key, and the time bucket is its value.
		dic[id] = timeFromFirstStartString;
		FlurryAnalytics.logEvent(FlurryEvents.GOAL_PASSED, dic, false);
	}
}
