using UnityEngine;
/// <summary>
/// Starts Play Game Services and submits scores to it. The achievement methods do nothing.
/// </summary>
public class AchievementsAndScoresOperations : MonoBehaviour
{		
	public static AchievementsAndScoresOperations instance;
	
	private bool googlePlayGameServicesReady;
	private bool GOOGLE_PLAY_SERVICES_ENABLED = true;
	
	void Awake() {
		if (instance) {
			/* Imposter */
			print("Only one instance of the AchievementsAndScoresOperations script in a scene is allowed");
			return;
		}
		instance = this;
		
		// With the flag off, every service call below is skipped.
		googlePlayGameServicesReady = GOOGLE_PLAY_SERVICES_ENABLED;
		
		if (googlePlayGameServicesReady) {
			
			// This will init play games services, logging the player in.
			PlayGameServices.init(Configuration.GOOGLE_PLAY_GAME_SERVICES_ID, true, true, true); // Configuration contains client ID now in case we have multiple
			
			// this will force the player to be authenticated (sign in) if they arent suppose to be logged in yet
			PlayGameServices.authenticate();
		}
	}
	
	public bool hasAchievement(string id) {
		return false;
	}
	
	public void reportScore(int points, string leaderBoardId) {
		if (googlePlayGameServicesReady) {
            // leaderBoardId must be a key in GOOGLE_PLAY_GAME_SERVICES_IDS, or ToString runs on
            // null and throws.
            PlayGameServices.submitScore(LeaderboardIds.GOOGLE_PLAY_GAME_SERVICES_IDS[leaderBoardId].ToString(), points);
        }
	}
	
	public void reportAchievement(string id, float percent) {
	}
	
	public void openAchievements() {
	}
	
	public void openLeadeboard(string leaderboardId) {
		
		if (googlePlayGameServicesReady){
			// Opening the leaderboard signs the player in first if needed.
			if (!PlayGameServices.isSignedIn()) PlayGameServices.authenticate();
            PlayGameServices.showLeaderboard(LeaderboardIds.GOOGLE_PLAY_GAME_SERVICES_IDS[leaderboardId].ToString(), GPGLeaderboardTimeScope.AllTime);
		}
	}
	
	private void OnDestroy() {
	}
}
