/*
 * Maps logical leaderboard keys to platform-specific leaderboard ids. Callers use one of the three
 * constants as the key into either table.
 */
using UnityEngine;
using System.Collections;
public class LeaderboardIds : MonoBehaviour
{	
	public const string HIGHSCORE = "score";
		
	public const string GIFTS_ONE_RUN = "giftsOneRun";
	public const string METERS_ONE_RUN = "metersOneRun";
	
	public static Hashtable GAME_CENTER_LEADERBOARD_IDS = new Hashtable()
												{
													{HIGHSCORE , "rws_scores"},
													
													{GIFTS_ONE_RUN, "rws_gifts_one_run"},
													{METERS_ONE_RUN, "rws_meters_one_run"}
												};
	
	/// <summary>
	/// A key missing here returns null from the lookup, so each constant needs an entry in both
	/// tables.
	/// </summary>
	public static Hashtable GOOGLE_PLAY_GAME_SERVICES_IDS = new Hashtable()
												{	
													{HIGHSCORE , "GPGS_LEADERBOARD_SCORE_ID"},
													
													{GIFTS_ONE_RUN, "GPGS_LEADERBOARD_GIFTS_ONE_RUN_ID"},
													{METERS_ONE_RUN, "GPGS_LEADERBOARD_METERS_ONE_RUN_ID"}
												};
}
