/*
 * Runs the in-game HUD. It shows the cherry and distance counters pushed in through updateCherries
 * and updateDistance, and lets the bolt and magnet icons blink. Pausing, from the button, Escape
 * or the app going to the background, stops the level, the music and the countdown tween, then
 * opens the pause popup with the run's stats. The popup calls onPausePopupClosed by name, which
 * undoes each of those steps. Each icon blink is two iTween ScaleTo calls whose completions chain
 * into each other until enableLightning or enableMagnet stops them.
 */
using UnityEngine;

public class GameHud : MonoBehaviour
{
	public LevelController levelController;
	
	public CCText cherriesLabel;
	public CCText metersLabel;
	public TextMesh currentModuleText;
	public StartCountDown countDownScr;
	
	public GameObject pauseButton;
	public GameObject lightningButton;
	
	public GameObject boltIcon;
	public GameObject magnetIcon;
	
	private void Start()
	{
		boltIcon.SetActive(false);
		magnetIcon.SetActive(false);		
		
		InteractionUtils.addObject(pauseButton, "onPause",
			gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(lightningButton, "onLightningPressed",
			gameObject, Utils.getCamera("HudCam"));
	}
	
	public void OnApplicationPause(bool pauseState) 
	{
		// Only going to the background is handled, and an already paused level is skipped so no
		// second pause popup opens.
		if (pauseState)
		{
			if (!levelController.paused)
			{
				onPause();
			}
			
		} else {
		}
	}
	
	private void onPause()
	{
		SoundManager.playButton();
		
		levelController.pause(true);
        
		BackgroundMusic.instance.pauseMusic(true);
		
		// The countdown's tweens are paused so it can't finish while the popup is open, and
		// onPausePopupClosed resumes them.
		iTween.Pause(countDownScr.gameObject);
		
		PopupManager.instance.hudCam = Utils.getCamera("HudCam");
		PopupManager.instance.showPausePopup((int) levelController.distancePassed,
			levelController.cherries,
			levelController.redCherries,
			levelController.greenCherries,
			levelController.magnets,
			levelController.usedMelons, 
			levelController.usedFlashes, 
			(int)levelController.maxDistanceNoCherries, 
			"onPausePopupClosed", gameObject);
	}
	
	public void onPausePopupClosed()
	{
		levelController.pause(false);
		BackgroundMusic.instance.pauseMusic(false);
		
		iTween.Resume(countDownScr.gameObject);
	}
	
	
	private void onLightningPressed()
	{
		// A lightning is triggered only after the tutorial, when no magnet or lightning is active
		// and at least one lightning is stored.
		if (Configuration.tutorialPassed() && !MagnetContoller.instance.hasMagnet && !LightningController.instance.hasLightning && Configuration.lightnings() > 0)
		{
			levelController.gotLightning();
		}
	}
	
	//
	// boltIcon
	//
	public void enableLightning(bool status)
	{
		// The scale is reset to 1 and the tween stopped, so a blink cut off mid-way doesn't leave
		// the icon shrunk when it is next shown.
		boltIcon.transform.localScale = new Vector3(1, 1, 1);
		iTween.Stop(boltIcon);
		boltIcon.SetActive(status);
	}
	
	public void lightningStartBlink()
	{
		lightningStartScaleUp();
	}
	
	private void lightningStartScaleUp()
	{
		// Shrinks the icon by 0.3 per axis over 0.2 s, then onLightningScaledUp grows it back by
		// 0.3. Each step starts from the current scale, so a cycle returns to the start only when
		// both steps finish.
		iTween.ScaleTo(boltIcon,
            iTween.Hash("x" , boltIcon.transform.localScale.x - 0.3f, 
            "y" , boltIcon.transform.localScale.y - 0.3f, 
            "z" , boltIcon.transform.localScale.z - 0.3f, 
            "time" , 0.2,
                        "easetype", "easeInBack",
                        "onComplete" , "onLightningScaledUp", "onCompleteTarget", gameObject));
	}
	
	private void onLightningScaledUp()
	{
		lightningStartScaleDown();
	}
	
	private void lightningStartScaleDown()
	{
		iTween.ScaleTo(boltIcon,
            iTween.Hash("x" , boltIcon.transform.localScale.x + 0.3f, 
            "y" , boltIcon.transform.localScale.y + 0.3f, 
            "z" , boltIcon.transform.localScale.z + 0.3f, 
            "time" , 0.2,
                        "easetype", "easeOutElastic",
                        "onComplete" , "onLightningScaledDown", "onCompleteTarget", gameObject));
	}
	
	private void onLightningScaledDown()
	{
		lightningStartScaleUp();
	}
	
	
	//
	// magnetIcon
	//
	public void enableMagnet(bool status)
	{
		// This does the same as enableLightning, for the magnet icon.
		magnetIcon.transform.localScale = new Vector3(1, 1, 1);
		iTween.Stop(magnetIcon);
		magnetIcon.SetActive(status);
	}
	
	public void magnetStartBlink()
	{
		magnetStartScaleUp();
	}
	
	private void magnetStartScaleUp()
	{
		// This is the magnet's copy of the bolt blink, with the same 0.3 step and 0.2 s timing.
		iTween.ScaleTo(magnetIcon,
            iTween.Hash("x" , magnetIcon.transform.localScale.x - 0.3f, 
            "y" , magnetIcon.transform.localScale.y - 0.3f, 
            "z" , magnetIcon.transform.localScale.z - 0.3f, 
            "time" , 0.2,
                        "easetype", "easeInBack",
                        "onComplete" , "onMagnetScaledUp", "onCompleteTarget", gameObject));
	}
	
	private void onMagnetScaledUp()
	{
		magnetStartScaleDown();
	}
	
	private void magnetStartScaleDown()
	{
		iTween.ScaleTo(magnetIcon,
            iTween.Hash("x" , magnetIcon.transform.localScale.x + 0.3f, 
            "y" , magnetIcon.transform.localScale.y + 0.3f, 
            "z" , magnetIcon.transform.localScale.z + 0.3f, 
            "time" , 0.2,
                        "easetype", "easeOutElastic",
                        "onComplete" , "onMagnetScaledDown", "onCompleteTarget", gameObject));
	}
	
	private void onMagnetScaledDown()
	{
		magnetStartScaleUp();
	}
	
	//
	// updates
	//
	public void updateCherries(int amount)
	{
		cherriesLabel.Text = amount.ToString();
	}
	
	public void updateDistance(float distancePassed)
	{
		// Truncates, so 12.9 shows as "12m".
		metersLabel.Text = ((int) distancePassed) + "m";
	}
	
	public void startCountDown()
	{	
		countDownScr.startCountDown();
	}
	
	private void Update()
	{
		// pressed in android back
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			// Escape opens the pause popup only when the level isn't already paused.
			if (!levelController.paused)
			{
				onPause();
			}
		}
		else if (Input.GetKeyDown (KeyCode.Escape) && levelController.paused && PopupManager.isPopupActive())
		{
			PopupManager.instance.clearPopups();
		}
	}
	
	public void OnDestroy()
	{
		InteractionUtils.removeObject(pauseButton);
		InteractionUtils.removeObject(lightningButton);
	}
}
