/*
 * Shows the end-of-run summary. Start localizes every label, shows the run's score, distance,
 * cherries and multiplier, and reports them to the score boards. It then marks the distance
 * milestones and logs analytics events, all read from levelController, which must be assigned
 * before Start runs. Each button calls a handler on this object by name. The exits remove the
 * popup, show the loading screen and load a scene, and OnDestroy unregisters the same six buttons.
 * A badge counting affordable upgrades pulses through two iTween callbacks that restart each
 * other, and it is recounted whenever the upgrades popup closes.
 */
using UnityEngine;
using System.Collections;

public class EndGamePopup : MonoBehaviour
{
	/// <summary>
	/// Makes onHomePressed run once, so a second tap or Escape press during the scene load can't
	/// remove the popup or start the load again.
	/// </summary>
	private bool homePressed = false;
	
	/// <summary>
	/// The same name is passed to Application.CaptureScreenshot and then looked up under
	/// persistentDataPath in sendShare, so both uses rely on this one value.
	/// </summary>
	public string screenshotFilename = "endgameshareshot.png";
	
	[HideInInspector]public LevelController levelController;
	
	public GameObject homeButton;
	public GameObject tryAgainButton;
	
	public CCText scoreText;
	public CCText distanceText;
	public CCText cherriesText;
	public CCText multiplierText;
	
	public GameObject upgradesButton;
	public CCText upgradesCountText;
	public GameObject upgradesCount;
	/// <summary>
	/// The badge's resting scale, captured in Start before any pulse runs, so calcUpgradesCount can
	/// put it back before starting a new pulse.
	/// </summary>
	private Vector3 upgradesCountScale;
	
	public CCText scoreLabel;
	public CCText distanceLabel;
	public CCText cherriesLabel;
	public CCText multiplierLabel;
	public CCText goalsLabel;
	public CCText upgradesButonLabel;
	public CCText tryAgainButtonLabel;
	
	public GameObject bug1;
	public GameObject bug2;
	public GameObject bug3;
	
	public GameObject chooseHeroButton;
	
	public CCText tapToChangeText;
	
	public GameObject leaderboardButton;
	
	public GameObject shareButton;
	
	private void Start()
	{
		SoundManager.playEndGame();
		
		Configuration.lastScreen(FlurryEvents.SCREEN_SUMMARY);
		
		scoreLabel.Font = FontLocalizer.getFont();
		// Headings and button labels get a shadow plus a black outline, while the stat captions
		// get only the smooth material.
		scoreLabel.renderer.materials = new Material[] {FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		scoreLabel.Text = Localizer.getString("endGame_score");
		
		distanceLabel.Font = FontLocalizer.getFont();
		distanceLabel.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		distanceLabel.Text = Localizer.getString("endGame_distance");
		
		cherriesLabel.Font = FontLocalizer.getFont();
		cherriesLabel.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		cherriesLabel.Text = Localizer.getString("endGame_cherries");
		
		multiplierLabel.Font = FontLocalizer.getFont();
		multiplierLabel.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		multiplierLabel.Text = Localizer.getString("endGame_multiplier");
		
		goalsLabel.Font = FontLocalizer.getFont();
		goalsLabel.renderer.materials = new Material[] {FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		goalsLabel.Text = Localizer.getString("goals_goals");
		
		upgradesButonLabel.Font = FontLocalizer.getFont();
		upgradesButonLabel.renderer.materials = new Material[] {FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		upgradesButonLabel.Text = Localizer.getString("chooseHero_upgrades");
		
		tryAgainButtonLabel.Font = FontLocalizer.getFont();
		tryAgainButtonLabel.renderer.materials = new Material[] {FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
		tryAgainButtonLabel.Text = Localizer.getString("endGame_tryAgain");
		
		tapToChangeText.Font = FontLocalizer.getFont();
		tapToChangeText.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		tapToChangeText.Text = Localizer.getString("mainMenu_tapToChange");
		
		// Distance is truncated before scoring, and the same truncated value goes to the
		// metersOneRun board and the distance text, so all three agree.
		int score = LevelUtils.score((int)levelController.distancePassed, 
			levelController.cherries);
		scoreText.Text = score.ToString();
		// Each value goes to its own board, but onLeaderboardPressed opens only the "score" board.
		AchievementsAndScoresOperations.instance.reportScore(score, "score");
		AchievementsAndScoresOperations.instance.reportScore((int)levelController.distancePassed, "metersOneRun");
		AchievementsAndScoresOperations.instance.reportScore(levelController.cherries, "giftsOneRun");
		
		distanceText.Font = FontLocalizer.getFont();
		distanceText.renderer.materials = new Material[] {FontLocalizer.getSmooth()};
		distanceText.Text = Localizer.getString("endGame_meters", 
			new string[] {((int)levelController.distancePassed).ToString()});
		
		cherriesText.Text = levelController.cherries.ToString();	
		
		multiplierText.Text = "x" + LevelUtils.multiplier();
		
		// This must come before calcUpgradesCount, which restores this scale every time it starts
		// the pulse.
		upgradesCountScale = upgradesCount.transform.localScale;
		calcUpgradesCount();
			
		// The handler is passed as a method-name string, so renaming a handler without changing
		// its string leaves the button dead.
		InteractionUtils.addObject(homeButton, "onHomePressed", 
			gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(tryAgainButton, "onTryAgainPressed",
			gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(upgradesButton, "onUpgradesPressed",
			gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(chooseHeroButton, "onChooseHeroPressed",
			gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(leaderboardButton, "onLeaderboardPressed",
			gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(shareButton, "onSharePressed",
			gameObject, Utils.getCamera("HudCam"));
		
		createCharacter();
		
		// Both checks can pass in one run: 120 m sets the 50 m and the 100 m flags.
		if (levelController.distancePassed >= 50 && !Configuration.actionCompleted(Actions.DISTANCE_50M))
		{
			Configuration.actionCompleted(Actions.DISTANCE_50M, true);
		}
		
		if (levelController.distancePassed >= 100 && !Configuration.actionCompleted(Actions.DISTANCE_100M))
		{
			Configuration.actionCompleted(Actions.DISTANCE_100M, true);
		}
		
		// flurry events
		var saveMeUsedParams = new System.Collections.Generic.Dictionary<string,string>();
		saveMeUsedParams[FlurryEvents.SAVE_ME_USED ] = levelController.saveMeUsed + "";
		Prime31.FlurryAnalytics.logEvent(FlurryEvents.SAVE_ME_USED, saveMeUsedParams, false);
		
		var longestDistanceParams = new System.Collections.Generic.Dictionary<string,string>();
		int metersPassed = (int) levelController.distancePassed;
		string range;
		// The distance is truncated, and each bucket includes its lower bound but not its upper
		// one. For example, 99.9 m becomes 99, giving "50-100", and exactly 100 gives "100-200".
		if (metersPassed < 50)
		{
			range = "<50";
		}
		else if (metersPassed >= 50 && metersPassed < 100)
		{
			range = "50-100";
		}
		else if (metersPassed >= 100 && metersPassed < 200)
		{
			range = "100-200";
		}
		else if (metersPassed >= 200 && metersPassed < 500)
		{
			range = "200-500";
		}
		else if (metersPassed >= 500 && metersPassed < 1000)
		{
			range = "500-1000";
		}
		else if (metersPassed >= 1000 && metersPassed < 2000)
		{
			range = "1000-2000";
		}
		else if (metersPassed >= 2000 && metersPassed < 5000)
		{
			range = "2000-5000";
		}
		else if (metersPassed >= 5000)
		{
			range = "5000+";
		}
		else
		{
			range = "error..";
		}
		
		// The same bucket goes under a different key depending on whether save-me was used at
		// least once, so runs with it and without it are logged apart.
		if (levelController.saveMeUsed > 0)
		{
			longestDistanceParams[FlurryEvents.WITH_SAVE_ME ] = range;
		}
		else
		{
			longestDistanceParams[FlurryEvents.WITHOUT_SAVE_ME ] = range;
		}
		
		Prime31.FlurryAnalytics.logEvent(FlurryEvents.LONGEST_DISTANCE, longestDistanceParams, false);
		
		var turboUsedParams = new System.Collections.Generic.Dictionary<string,string>();
		turboUsedParams[FlurryEvents.TURBO_USED ] = levelController.usedFlashes + "";
		Prime31.FlurryAnalytics.logEvent(FlurryEvents.TURBO_USED, turboUsedParams, false);
		
		var collectMelonsparams = new System.Collections.Generic.Dictionary<string,string>();
		collectMelonsparams[FlurryEvents.BY_SESSION] = levelController.melons + "";
		Prime31.FlurryAnalytics.logEvent(FlurryEvents.COLLECTED_MELONS, collectMelonsparams, false);
		
		var collectCherriesParams = new System.Collections.Generic.Dictionary<string,string>();
		int cherries = levelController.cherries;
		// Integer division floors the cherries into a 100-wide bucket. For example, 250 gives
		// "200-300", 0 gives "0-100" and 100 gives "100-200".
		int lowerLimit = (cherries / 100) * 100;
		int upperLimit = ((cherries / 100) + 1) * 100;
		string cherriesCollected = lowerLimit + "-" + upperLimit;
		collectCherriesParams[FlurryEvents.BY_SESSION] = cherriesCollected;	
		Prime31.FlurryAnalytics.logEvent(FlurryEvents.COLLECTED_CHERRIES, collectCherriesParams, false);
	}
	
	private void createCharacter()
	{
		// This only activates the model whose id matches and never deactivates the other two; any
		// other id leaves all three as they are.
		string id = Configuration.currentCharacterId();
		switch (id)
		{
			case "bug1":
				bug1.SetActive(true);
				break;
			case "bug2":
				bug2.SetActive(true);
				break;
			case "bug3":
				bug3.SetActive(true);
				break;
		}
	}
	
	public void onHomePressed()
	{
		if(homePressed)
			return;
		homePressed = true;
		SoundManager.playButton();
		// When ads aren't removed and a Heyzap interstitial is ready, only a flag is set here for
		// the next scene; no ad is shown from this method.
		if(!Configuration.adsRemoved() && Heyzap.HZInterstitialAd.IsAvailable()){
			Configuration.SHOW_HOME_BUTTON_AD = true;
		}

		PopupManager.instance.removePopup(gameObject);
		levelController.loadingScreen.SetActive(true);
		Application.LoadLevel(Scenes.GAME);
	}
	
	public void onTryAgainPressed()
	{
		SoundManager.playButton();
		// Home and try-again both load Scenes.GAME and differ only in the flag set first: this one
		// sets tryAgain, Home may set SHOW_HOME_BUTTON_AD.
		Configuration.tryAgain(true);
		
		PopupManager.instance.removePopup(gameObject);
		levelController.loadingScreen.SetActive(true);
		Application.LoadLevel(Scenes.GAME);
	}
	
	private void calcUpgradesCount()
	{
		// Counts the upgrades that are unlocked at the real level, still below level 5, and whose
		// next level the current cherries can pay for.
		int count = 0;
		
		for (int i = 0; i < Upgrades.UPGRADE_IDS.Length; i++)
		{
			int requiredLevel = (int) Upgrades.REQUIRED_LEVEL[Upgrades.UPGRADE_IDS[i]];
			
			if (LevelUtils.getRealLevel() >= requiredLevel)
			{
				int currentLevel = Configuration.upgrade(Upgrades.UPGRADE_IDS[i]);
				int price = (int) Upgrades.PRICE_BASE[Upgrades.UPGRADE_IDS[i]];
				
				if (currentLevel < 5)
				{
					// At level L the next price is base + (base*(L+1) + base*COEF)*L, so L = 0
					// costs exactly base. For example, with base 100, COEF 2 and L = 1, the price
					// is 100 + (200 + 200)*1 = 500.
					int nextLevelPrice = price + ((((price * (currentLevel + 1)) + (price * Upgrades.COEF)) * currentLevel));
					if (Configuration.cherries() >= nextLevelPrice)
					{
						count++;
					}			
				}
			}
		}
		
		upgradesCountText.Text = count.ToString();
		// With nothing affordable, the pulse is stopped and the badge hidden.
		if (count == 0)
		{
			iTween.Stop(upgradesCount);
			upgradesCount.SetActive(false);
		}
		else
		{
			upgradesCount.SetActive(true);
			// A pulse already running is stopped and its scale restored, so a recount doesn't drift it.
			iTween.Stop(upgradesCount);
			upgradesCount.transform.localScale = upgradesCountScale;
			startScaleUp();
		}
	}
	
	public void onUpgradesPressed()
	{
		SoundManager.playButton();
		
		// The camera is set on the manager before showing the popup, the same way GameHud does for
		// the pause popup.
		PopupManager.instance.hudCam = Utils.getCamera("HudCam");
		// When the upgrades popup closes, it calls onUpgradesClosed by name on this object.
		PopupManager.instance.showUpgradesPopup("onUpgradesClosed", gameObject);
	}
	
	public void onUpgradesClosed()
	{
		// Update handles Escape only while lastScreen is the summary, so this is set back before
		// recounting, and the recount picks up any change in cherries or upgrade levels.
		Configuration.lastScreen(FlurryEvents.SCREEN_SUMMARY);
		calcUpgradesCount();
	}
	
	public void onChooseHeroPressed()
	{
		SoundManager.playButton();
		
		PopupManager.instance.removePopup(gameObject);
		LevelController.instance.loadingScreen.SetActive(true);
		Application.LoadLevel(Scenes.CHOOSE_HERO);
	}
	
	public void onLeaderboardPressed()
	{
		print("onLeaderboardPressed");
		SoundManager.playButton();
		AchievementsAndScoresOperations.instance.openLeadeboard("score");
	}
	
	public void onSharePressed()
	{
		SoundManager.playButton();
		// The capture isn't written at once, so the share is sent from a coroutine after a wait
		// instead of here.
		Application.CaptureScreenshot(screenshotFilename);
		
		StartCoroutine(sendShare());
		
		var parameters = new System.Collections.Generic.Dictionary<string,string>();
		parameters[FlurryEvents.SHARE_SUMMARY] = "Count";
		Prime31.FlurryAnalytics.logEvent(FlurryEvents.SHARE_CLICK, parameters, false);
	}
	
	private IEnumerator sendShare()
	{
		// After one second, if the capture file still isn't there, a text-only share is sent
		// instead of the image.
		yield return new WaitForSeconds(1);
		print("sendShare");
		string pathToImage = System.IO.Path.Combine(Application.persistentDataPath, screenshotFilename);
		if(!System.IO.File.Exists(pathToImage))
        {
            print("there is no screenshot avaialable at path: " + pathToImage);
            NativeShareAndroid.ShareText(string.Empty, Configuration.GOOGLE_LINK + " " + Localizer.getString("shareMsg_screenshot"));
        }
        else
        {
            NativeShareAndroid.ShareImageAndText (pathToImage, string.Empty, Configuration.GOOGLE_LINK + " " + Localizer.getString("shareMsg_screenshot"));
        }
	}
	
	private void startScaleUp()
	{
		// Shrinks the badge by 0.2 per axis over 0.5 s. onScaledUp then grows it by 0.2 over 1 s,
		// whose completion calls back here, so the pulse runs until iTween.Stop. Each step is
		// relative to the current scale, which is why calcUpgradesCount restores the stored scale
		// after stopping.
		iTween.ScaleTo(upgradesCount,
            iTween.Hash("x" , upgradesCount.transform.localScale.x - 0.2f, 
            "y" , upgradesCount.transform.localScale.y - 0.2f, 
            "z" , upgradesCount.transform.localScale.z - 0.2f, 
            "time" , 0.5f,
                        "easetype", "easeInBack",
                        "onComplete" , "onScaledUp", "onCompleteTarget", gameObject));
	}
	
	private void onScaledUp()
	{
		startScaleDown();	
	}
	
	private void startScaleDown()
	{
		iTween.ScaleTo(upgradesCount,
            iTween.Hash("x" , upgradesCount.transform.localScale.x + 0.2f, 
            "y" , upgradesCount.transform.localScale.y + 0.2f, 
            "z" , upgradesCount.transform.localScale.z + 0.2f, 
            "time" , 1,
                        "easetype", "easeOutElastic",
                        "onComplete" , "onScaledDown", "onCompleteTarget", gameObject));
	}
	
	private void onScaledDown()
	{
		startScaleUp();
	}
	
	private void Update()
	{
		// para nao chamar este evento outras veses e duplicar o evento na Flurry.
		if(Configuration.lastScreen() == FlurryEvents.SCREEN_SUMMARY)
		{
			// pressed android back
			if (Input.GetKeyDown (KeyCode.Escape)) 
			{
				// Escape acts as the Home button, and the homePressed guard absorbs repeated
				// presses.
				onHomePressed();
			}
		}
	}
	
	private void OnDestroy()
	{
		// Goals are set up again whichever exit destroyed the popup.
		GoalsData.setupCurrentGoals();
		
		InteractionUtils.removeObject(homeButton);
		InteractionUtils.removeObject(tryAgainButton);
		InteractionUtils.removeObject(upgradesButton);
		InteractionUtils.removeObject(chooseHeroButton);
		InteractionUtils.removeObject(leaderboardButton);
		InteractionUtils.removeObject(shareButton);
	}
}
