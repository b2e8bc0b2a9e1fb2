/*
 * Derives the player's level, level progress, score multiplier and score from the XP of passed
 * goals. It logs a one-time analytics event per level reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class LevelUtils : MonoBehaviour {
	
	public static int getTotalXP() {
		
		// get passed goals -> update xp
		int totalXP = 0;
		for (int n = 0; n < GoalsData.GOALS_IDS.Length; n++) {
			if (Configuration.passedGoal(GoalsData.GOALS_IDS[n])) {
				// GOALS_DATA must already be parsed, or the passed goal's entry is missing.
				Hashtable goal = GoalsData.GOALS_DATA[GoalsData.GOALS_IDS[n]] as Hashtable;
				totalXP += (int)goal["xp"];
			} 
		}
		return totalXP;
	}
	
	public static float getLevelFull() {
		// Example: 250 XP with XP_PER_LEVEL = 100 gives 2.5, so the real level is 3, the part
		// level is 0.5 and the multiplier is 3.
		float levelFull = (float)getTotalXP() / (float)Configuration.XP_PER_LEVEL;
		return levelFull;
	}
	
	public static int getRealLevel() {
		int realLevel = (int)getLevelFull() + 1; // 0 is 1 etc ..
		return realLevel;
	}
	
	public static float getPartLevel() {
		return getLevelFull() - (int)getLevelFull();
	}
	
	public static int multiplier() {
		return (int)getLevelFull() / 1 + 1; // min = 1, max = +inf, step = 1
	}
	
	public static int score(int meters, int cherries) {
		// Example: 100 meters, 10 cherries and multiplier 3 give (100 + 20) × 3 = 360.
		int score = (meters + cherries * 2) * multiplier();
		return score;
	}
	
	public static void passedLevel() {
		
		int realLevel = getRealLevel();
		
		Dictionary<string, string> dic = new Dictionary<string, string>();
		// The flag key includes the level number, so each level is logged at most once ever.
		if (!Configuration.flurryUnique(FlurryEvents.UNIQUE + FlurryEvents.LEVEL_REACHED + realLevel)) {
			dic[FlurryEvents.LEVEL_REACHED] = realLevel.ToString();
			Configuration.flurryUnique(FlurryEvents.UNIQUE + FlurryEvents.LEVEL_REACHED + realLevel, true);
			FlurryAnalytics.logEvent(FlurryEvents.LEVEL_REACHED, dic, false);
		}
	}
}
