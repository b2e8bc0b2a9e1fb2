/*
 * Runs one endless-runner level in Unity. It chains pooled path modules, moves the character along
 * three lanes of waypoints each frame, and counts per-run stats such as distance and cherries.
 * Modules call createNextModule through a message callback, and its nodes are appended to
 * pathNodes. When currentWaypointIndex reaches zero, Update calls prepareForNextModule, which
 * makes the queued module current and returns the old one to the pool. The intro camera tween must
 * finish before startMoving subscribes to swipes and unpauses. A death offers a paid continue,
 * handled by resetLevel, or ends the run by saving stats and checking goals.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelController : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; static helpers such as getCurrentPath read through it.
	/// </summary>
	public static LevelController instance;
	public GameObject loadingScreen;
	public CameraFlollow cameraScript;
	public GameObject startingModule;
	public GameObject character;
	private Character characterScript;
	private Transform characterTransform;
	public GameHud gameHud;
	/// <summary>
	/// The module being run; nextModule is queued by createNextModule and becomes current once the
	/// waypoint count runs out.
	/// </summary>
	private Module currentModule;
	private Module nextModule;
	/// <summary>
	/// Waypoints left in the current module. It grows by a module's node count when that module
	/// becomes current, and shrinks by one per node passed or by the nodes dropped on a lane
	/// change.
	/// </summary>
	private int currentWaypointIndex;
	[HideInInspector] public float distancePassed;
	/// <summary>
	/// Waypoints ahead, where index 0 is the next target. Each PathNode holds one node per lane,
	/// indexed by currentPath from 0 to 2. It holds the rest of the current module's nodes, then
	/// the queued module's nodes.
	/// </summary>
	private List<PathNode> pathNodes;
	[HideInInspector] public int cherries;
	[HideInInspector] public int redCherries;
	[HideInInspector] public int greenCherries;
	[HideInInspector] public int magnets;
	[HideInInspector] public int usedMelons;
	[HideInInspector] public int usedFlashes;
	/// <summary>
	/// Reset on every cherry; its peak is folded into maxDistanceNoCherries in pause, gotCherry and
	/// processGoals.
	/// </summary>
	private float distanceNoCherries;
	[HideInInspector] public float maxDistanceNoCherries;
	/// <summary>
	/// Distance at the last power-up pickup, handed to each module's init.
	/// </summary>
	private float lastPowerUpDistance;
	/// <summary>
	/// Units per second along the path; Update multiplies it by Time.deltaTime.
	/// </summary>
	private float speed = Configuration.MIN_START_SPEED;
	[HideInInspector] public bool paused = true;
	/// <summary>
	/// Lane index from 0 to 2.
	/// </summary>
	private int currentPath = Path.CENTER;	
	/// <summary>
	/// Both the lookahead index used to test the target lane and the number of nodes dropped on a
	/// lane change.
	/// </summary>
	private const int SKIP = 3;
	private const float SPEED_CHANGE = 0.2f;
	/// <summary>
	/// Distance at which the next transition module is used; with a step of D the thresholds are D,
	/// 2D, 3D and so on.
	/// </summary>
	private int distanceForNextTypeModule = Configuration.MODULE_TYPE_CHANGE_DISTANCE;
	
	/// <summary>
	/// Counts deaths that reached the continue popup; both continue prices grow with it.
	/// </summary>
	private int deaths;
	/// <summary>
	/// Together with cherriesInARow, detects red or yellow pickups less than 0.3 seconds apart.
	/// </summary>
	private float lastCherryTime;
	private int cherriesInARow;
	[HideInInspector] public int saveMeUsed;
	[HideInInspector] public int melons;
	
	/// <summary>
	/// Rebuilt on every module change; holds module names and speed with rich-text color tags.
	/// </summary>
	private string debugModuleName;

	void Awake()
	{
		// A second controller only prints a message and leaves instance pointing at the first one.
		if(instance)
		{
			print("Only one instance of the LevelController script in a scene is allowed");
		}
		else
		{
			instance = this;
			// Skips Unity's automatic GUI layout pass for this behaviour.
			useGUILayout = false;
		}
	}
	
	void Start()
	{
		// init sets speed and caches the character components that the rest of the class
		// dereferences.
		init();
		createStartingModule();		
	}
	
	public static int getCurrentPath()
	{
		return instance.currentPath;
	}
	
	public void playBeginLevelCameraAnim()
	{
		Configuration.lastScreen(FlurryEvents.SCREEN_IN_GAME);
		
		// Temporary parent for the camera, so the tween moves the chair while the camera keeps its
		// local pose.
		GameObject cameraChair = new GameObject();
		cameraChair.name = "CameraChair";
		cameraChair.transform.position = cameraScript.gameObject.transform.position;
		cameraChair.transform.rotation = cameraScript.gameObject.transform.rotation;
		cameraScript.gameObject.transform.parent = cameraChair.transform;
		
		// Computed once, so the camera aims where the character stands at call time.
		Vector3 lookAtTarget = characterTransform.position + new Vector3(0, 0.255f, 0);
		
		// A 3-second eased move along the named iTween path; when it completes,
		// onBeginLevelCameraComplete is sent to this object.
		iTween.MoveTo(cameraChair,iTween.Hash(
			"path", iTweenPath.GetPath("IntroToGameCameraPath"),
			"movetopath", false,
			"orienttopath", false,
			"time", 3,
			"delay", 0,
			"easetype", "easeInCubic",
			"looktarget", lookAtTarget,
			"looktime", 0f,
			"oncomplete", "onBeginLevelCameraComplete",
			"oncompletetarget", this.gameObject
	  	));
	  		
		// The character's start animation plays alongside the camera move.
		characterScript.playStartAnim();		
	}
	
	private void onBeginLevelCameraComplete()
	{
		// Detaches the camera before destroying the chair; destroying a parent in Unity also
		// destroys its children.
		GameObject cameraChair = cameraScript.gameObject.transform.parent.gameObject;
		cameraScript.transform.parent = null;
		GameObject.Destroy(cameraChair);
		
		gameHud.gameObject.SetActive(true);		
		// Movement begins only after the intro, so Update does nothing while paused is still true.
		startMoving();
	}

	/// <summary>
	/// Module callback, registered with setCreateNextModuleCallback. Past the distance threshold it
	/// takes the transition module and raises speed; otherwise it draws a random successor.
	/// </summary>
	public void createNextModule()
	{		
		GameObject go = null;		
		if(distancePassed >= distanceForNextTypeModule)
		{
			
			distanceForNextTypeModule += Configuration.MODULE_TYPE_CHANGE_DISTANCE;
			// go is assigned only when the transition name is found in the pool.
			int index = ModulePool.indexInPool(currentModule.transitionNextModule);
			if(index != -1)
			{
				go = ModulePool.getFromPool(index);				
			}

			// Under lightning, speed carries an extra LightningController.SPEED_CHANGE, so the cap
			// is checked on the base speed and the step is skipped instead of clamped. For
			// example, with MAX 10, a lightning change of 3 and speed 12.5, the base 9.5 + 0.2
			// stays under 10, so speed becomes 12.7.
			if(characterScript.gotLightning)
			{
				float tempSpeed = speed - LightningController.SPEED_CHANGE;
				if((tempSpeed + SPEED_CHANGE) < Configuration.MAX_SPEED)
				{
					speed += SPEED_CHANGE;
				}				
			}
			else
			{
				speed += SPEED_CHANGE;
				if(speed > Configuration.MAX_SPEED)
					speed = Configuration.MAX_SPEED;
			}
		}
		else
		{
			int index;
			// Keeps drawing random names until one is in the pool, so at least one entry of
			// possibleNextModules must be poolable.
			do
			{
				int nextModuleIndex = Random.Range(0, currentModule.possibleNextModules.Length);
				index = ModulePool.indexInPool(currentModule.possibleNextModules[nextModuleIndex]);
			}
			while(index == -1);
			go = ModulePool.getFromPool(index);
		}
		
		// Snapped to the current module's anchor so the track stays continuous.
		go.transform.position = currentModule.nextModulePosition.transform.position;
		go.transform.rotation = currentModule.nextModulePosition.transform.rotation;
		
		nextModule = go.GetComponent<Module>();
		nextModule.reset();
		// reset comes before init; the new nodes are appended after the current module's, which
		// keeps pathNodes in travel order.
		nextModule.init(distancePassed, currentModule.hasPowerUp(), lastPowerUpDistance);
		addMoreNodes(nextModule.getPathNodes());
		debugModuleName +=  "next: "+nextModule.name+"\n";
	}
	
	public void pause(bool status)
	{
		// Folds the running cherry-free stretch in before it can be read while paused.
		maxDistanceNoCherries = Mathf.Max(maxDistanceNoCherries, distanceNoCherries);
		paused = status;
		GameObject titleMain = GameObject.Find("TitleMainScript");
		TitleMain titleMainScript = titleMain.GetComponent<TitleMain>();
		
		if(paused)
		{
			// A timeScale of 0 stops Time.deltaTime-driven movement; the magnet and lightning
			// timers are paused as well.
			Time.timeScale = 0;
			LightningController.pauseLightning(true);
			MagnetContoller.pauseMagnet(true);
			characterScript.stopRotating();
	    }
		else
		{
			Time.timeScale = 1;
			LightningController.pauseLightning(false);
			MagnetContoller.pauseMagnet(false);
			characterScript.startRotating();				
	    }		
    }
    
	/// <summary>
	/// Coroutine. It sets paused and dead first so Update and swipes stop moving the character,
	/// clears power-ups, and stops camera following so the death motion stays visible.
	/// </summary>
	public IEnumerator die(DeathType dt)
	{
		paused = true;
		characterScript.dead = true;		
		characterScript.gotMagnet = false;
		characterScript.gotLightning = false;
		gameHud.enableMagnet(false);
		gameHud.enableLightning(false);
		
		MagnetContoller.stopMagnet();
		LightningController.stopLightning();
		
		characterScript.stopRotating();	//make the character stop rotating during death
		StartCoroutine(characterScript.playDieAnim(dt));
		cameraScript.setFollowing(false);
		
		switch(dt)
		{
			case DeathType.Collide:
				SoundManager.playHit();
				SoundManager.playBugHit(Configuration.currentCharacterId());
				
				iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("y", 0.05f, "time", 0.2f,"easetype","linear"));
			break;
			case DeathType.FallForward:
				SoundManager.playFall();
				
				// Fall time shrinks with speed: at speed 8, FallForward takes 2.4 - 0.8 = 1.6 s
				// and a side fall takes 2.2 - 1.6 = 0.6 s.
				iTween.MoveTo(character, iTween.Hash("y", characterTransform.position.y-2, "time", 2.4f-(speed/10f), "easetype", "linear"));
			break;
			case DeathType.FallLeft:
				SoundManager.playFall();
				// A point 1 unit forward, 2 down and 0.5 left in the character's own axes;
				// FallRight uses +right.
				Vector3 target = characterTransform.forward * 1f + -characterTransform.up * 2f - characterTransform.right * 0.5f + characterTransform.position;
				iTween.MoveTo(character, iTween.Hash("position", target, "time", 2.2f-(speed/5f), "easetype", "linear"));
			break;
			
			case DeathType.FallRight:
				SoundManager.playFall();
				Vector3 target1 = characterTransform.forward * 1f + -characterTransform.up * 2f + characterTransform.right * 0.5f + characterTransform.position;
				iTween.MoveTo(character, iTween.Hash("position", target1, "time", 2.2f-(speed/5f), "easetype", "linear"));
			break;
		}
		// After the tutorial, the shown price is min(deaths + 1, 256) minus the upgrade discount,
		// floored at 1. With no discount, the first death shows 1 and the second shows 2. deaths
		// is incremented after the popup, so each later death costs more.
		if(Configuration.tutorialPassed())
		{
			PopupManager.instance.hudCam = Utils.getCamera("HudCam");
			int price = deaths + 1;
			price = Mathf.Min(price, 256) - Configuration.upgrade("saveMeCost") * PowerUp.UPDATE_SAVE_ME_COST;			
			// WaitForSeconds uses scaled time, and die leaves timeScale unchanged.
			yield return new WaitForSeconds(1f);
			PopupManager.instance.showContinuePopup(Mathf.Max(1, price), "onContinueYes", "onContinueNo", this.gameObject, true);
			deaths++;
		}
		else
		{
			// In the tutorial there is no popup; the level restarts after one second.
			yield return new WaitForSeconds(1f);
			PopupManager.instance.clearPopups();
			resetLevel();
		}
	}
	
	public void onContinueYes()
	{
		// Popup callback sent by method name. deaths was already incremented in die, so the first
		// continue adds 2^1 = 2 before the discount.
		resetLevel();
		// The run's cherry total does not change; only usedMelons grows. For example, with
		// deaths = 3 and no discount, 8 is added.
		int price = Mathf.Max(1, (int)Mathf.Pow(2f, deaths) - Configuration.upgrade("saveMeCost") * PowerUp.UPDATE_SAVE_ME_COST);
		usedMelons += price;
		saveMeUsed++;
	}
	
	public void onContinueNo()
	{		
		// Stats are saved before processGoals, and both read the same run counters.
		saveEndGameStats();
		processGoals();
		PopupManager.instance.hudCam = Utils.getCamera("HudCam");
		
		PopupManager.instance.showEndGamePopup(this);				
		
		BackgroundMusic.instance.stopMusic();
	}
	
	private void saveEndGameStats()
	{
		// Run cherries go into the stored wallet and lifetime totals; records change only when
		// beaten, using truncated distance.
		Configuration.cherries(Configuration.cherries()+cherries);
		int score = LevelUtils.score((int)distancePassed, cherries);
		if(score > Configuration.highestScore())
			Configuration.highestScore(score);
		if((int)distancePassed > Configuration.longestRun())
			Configuration.longestRun((int)distancePassed);
		if(cherries > Configuration.mostCherries())
			Configuration.mostCherries(cherries);
		Configuration.totalGames(Configuration.totalGames()+1);
		Configuration.totalDistance(Configuration.totalDistance()+(int)distancePassed);
		Configuration.totalCherries(Configuration.totalCherries()+cherries);
	}
	
	/// <summary>
	/// Checks every current goal that is set and not yet passed. "single" goals compare this run's
	/// counter with "target". "multiple" goals add this run's value to a stored accumulator,
	/// compare it, and reset it to 0 when passed. For example, with a target of 1000, a stored 700
	/// plus a 350 run gives 1050, so the goal passes and 0 is stored.
	/// </summary>
	private void processGoals()
	{
		// Includes a cherry-free stretch still running at death.
		maxDistanceNoCherries = Mathf.Max(maxDistanceNoCherries, distanceNoCherries);
		int score = LevelUtils.score((int)distancePassed, cherries);
		for(int i=0; i<GoalsData.CURRENT_GOAL_IDS.Length; ++i)
		{
			if(GoalsData.CURRENT_GOAL_IDS[i] != null && !Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i]))
			{
				// Reads the "run", "action", "type" and "target" entries; "target" is unboxed as
				// int.
				Hashtable goal = GoalsData.GOALS_DATA[GoalsData.CURRENT_GOAL_IDS[i]] as Hashtable;
				if((string)goal["run"] == "single")
				{
					switch((string)goal["action"])
					{
						case "run":
							switch((string)goal["type"])
							{
								case "meters":
									if((int)distancePassed >= (int)goal["target"])
									{										
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i], true);										
										LevelUtils.passedLevel();
									}
								break;
								
								case "meters_no_cherries":
									if((int)maxDistanceNoCherries >= (int)goal["target"])
									{										
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i], true);										
										LevelUtils.passedLevel();
									}
								break;							
							}
						break;
					
						case "collect":
							switch((string)goal["type"])
							{
								case "red_cherries":
									if(redCherries >= (int)goal["target"])
									{										
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i], true);										
										LevelUtils.passedLevel();
									}
								break;
							
								case "green_cherries":
									if(greenCherries >= (int)goal["target"])
									{										
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i], true);										
										LevelUtils.passedLevel();
									}
								break;
							
								case "magnets":
									if(magnets >= (int)goal["target"])
									{										
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i], true);										
										LevelUtils.passedLevel();
									}
								break;							
							}
						break;
						
						case "use":
							switch((string)goal["type"])
							{
								case "melons":
									if(usedMelons >= (int)goal["target"])
									{										
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i], true);										
										LevelUtils.passedLevel();
									}
								break;
								
								case "flashes":
									if(usedFlashes >= (int)goal["target"])
									{										
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i], true);										
										LevelUtils.passedLevel();
									}
								break;							
							}
						break;
						
						case "score":
							if(score >= (int)goal["target"])
							{								
								Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i], true);								
								LevelUtils.passedLevel();
							}
						break;
					}
				}
				else if((string)goal["run"] == "multiple")
				{
					switch((string)goal["action"])
					{
						case "run":
							Configuration.distanceMultipleRuns(Configuration.distanceMultipleRuns()+(int)distancePassed);
							if(Configuration.distanceMultipleRuns() >= (int)goal["target"])
							{								
								Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i], true);								
								LevelUtils.passedLevel();
								Configuration.distanceMultipleRuns(0);
							}
						break;					
						
						case "collect":
							switch((string)goal["type"])
							{
								case "cherries":
									Configuration.cherriesMultipleRuns(Configuration.cherriesMultipleRuns()+cherries);
									if(Configuration.cherriesMultipleRuns() >= (int)goal["target"])
									{										
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i], true);										
										LevelUtils.passedLevel();
										Configuration.cherriesMultipleRuns(0);
									}
								break;
							
								case "green_cherries":
									Configuration.greenCherriesMultipleRuns(Configuration.greenCherriesMultipleRuns()+greenCherries);
									if(Configuration.greenCherriesMultipleRuns() >= (int)goal["target"])
									{										
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i], true);
										LevelUtils.passedLevel();
										Configuration.greenCherriesMultipleRuns(0);
									}
								break;
							
								case "magnets":
									Configuration.magnetsMultipleRuns(Configuration.magnetsMultipleRuns()+magnets);
									if(Configuration.magnetsMultipleRuns() >= (int)goal["target"])
									{										
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i], true);
										LevelUtils.passedLevel();
										Configuration.magnetsMultipleRuns(0);
									}
								break;							
							}
						break;
						
						case "use":
							switch((string)goal["type"])
							{								
								case "flashes":
									Configuration.flashesMultipleRuns(Configuration.flashesMultipleRuns()+usedFlashes);
									if(Configuration.flashesMultipleRuns() >= (int)goal["target"])
									{
										
										Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i], true);
										LevelUtils.passedLevel();
										Configuration.flashesMultipleRuns(0);
									}
								break;							
							}
						break;
						
						case "score":
							Configuration.scoreMultipleRuns(Configuration.scoreMultipleRuns()+score);
							if(Configuration.scoreMultipleRuns() >= (int)goal["target"])
							{								
								Configuration.passedGoal(GoalsData.CURRENT_GOAL_IDS[i], true);
								LevelUtils.passedLevel();
								Configuration.scoreMultipleRuns(0);
							}
						break;
					
					}
				}
				
			}
		}
	}
	
	/// <summary>
	/// Restart after a death or a continue. Clears power-ups and the node queue, returns both
	/// modules to the pool, and loads the current module's restart module. Its first successor is
	/// set to the module the player died in.
	/// </summary>
	private void resetLevel()
	{		
		characterScript.gotMagnet = false;
		characterScript.gotLightning = false;
		gameHud.enableMagnet(false);
		gameHud.enableLightning(false);
		
		MagnetContoller.stopMagnet();
		LightningController.stopLightning();
		
		pathNodes = new List<PathNode>();
		currentWaypointIndex = 0;
		currentPath = Path.CENTER;
		
		
		// Unity appends "(Clone)" to instantiated names; it is stripped so the name matches a pool
		// key. Both names are read before the module goes back to the pool.
		string currentModuleName = currentModule.name.Replace("(Clone)", string.Empty);
		string restartModuleName = currentModule.restartModule;
		// Stops coroutines started by this controller, such as pending ModulePool.returnToPool
		// calls from prepareForNextModule.
		StopAllCoroutines();
		if(currentModule != null)
		{
			currentModule.OnDestroy();
			ModulePool.doReturnToPool(currentModule.gameObject);
		}
		
		if(nextModule != null)
		{
			nextModule.OnDestroy();
			ModulePool.doReturnToPool(nextModule.gameObject);
		}
		
		GameObject go = ModulePool.getFromPool(ModulePool.indexInPool(restartModuleName));
		go.transform.position = new Vector3(10, 0, 0);
		go.transform.rotation = Quaternion.identity;
		
		currentModule = go.GetComponent<Module>();
		currentModule.reset();
		currentModule.possibleNextModules[0] = currentModuleName;
		currentModule.init(distancePassed, false, lastPowerUpDistance);
		currentModule.setCreateNextModuleCallback("createNextModule", this.gameObject);
		// The index becomes the restart module's node count; the first 10 nodes are then dropped.
		// A 40-node module leaves an index of 30 and 30 queued nodes.
		currentWaypointIndex += currentModule.getPathNodes().Length;		
		addMoreNodes(currentModule.getPathNodes());
		
		// Stops any fall tween before the character is repositioned.
		iTween.Stop(character);
		
		currentWaypointIndex -= 10;		
		pathNodes.RemoveRange(0, 10);		

		characterTransform.position = pathNodes[0].getNode()[currentPath].position;
		//changing the character rotation, otherwise the camera will be inclined by x-axis
		characterTransform.rotation = Quaternion.Euler(0,90,0);
		cameraScript.alignCamera();
		
		// Restores the normal field of view and distance that lightning tweens change.
		cameraScript.gameObject.camera.fieldOfView = 60;
		cameraScript.distance = 1;
		cameraScript.setFollowing(true);
		characterScript.restoreEyes();		
		characterScript.startRotating();
		// Unpauses without touching Time.timeScale; the HUD countdown starts.
		paused = false;
		characterScript.dead = false;
		gameHud.startCountDown();
		
		debugModuleName = "<color=lime>current: "+currentModule.name+"</color>\n";
		debugModuleName +=  "speed: "+speed.ToString()+"\n";
	}
	
	private void init()
	{
		if(Configuration.tutorialPassed())
		{
			speed = Configuration.MIN_START_SPEED;
		
		}
		else
		{
			speed = Configuration.MIN_START_SPEED_TUTORIAL;
		}
		
		cameraScript.setTarget(character);
		pathNodes = new List<PathNode>();
		characterScript = character.GetComponent<Character>();
		characterTransform = character.transform;
	}
	
	/// <summary>
	/// Uses the scene's startingModule directly instead of the pool. Its nodes are added only in
	/// startMoving, so pathNodes stays empty during the intro.
	/// </summary>
	private void createStartingModule()
	{
		currentModule = startingModule.GetComponent<Module>();
		currentModule.reset();
		currentModule.init(distancePassed, false, lastPowerUpDistance);
		currentModule.setCreateNextModuleCallback("createNextModule", this.gameObject);
		
		debugModuleName = "<color=lime>current: "+currentModule.name+"</color>\n";
		debugModuleName +=  "speed: "+speed.ToString()+"\n";
	}
	
	/// <summary>
	/// Tilt (swipe false) moves as far left as real lanes allow; a swipe moves one lane. Lanes are
	/// tested SKIP nodes ahead, and dummy nodes mark lanes that do not exist there. From lane 2,
	/// with lanes 0 and 1 real at [3], a tilt ends on lane 0.
	/// </summary>
	private void goLeft(bool swipe)
	{
		int prevPath = currentPath;
		if(!swipe)
		{
			while(currentPath > 0 && !pathNodes[SKIP].getNode()[currentPath-1].isDummy)
			{
				currentPath--;
			}
		}
		else
		{
			if(((currentPath - 1) >= 0) && !pathNodes[SKIP].getNode()[currentPath-1].isDummy)
			{
				currentPath--;
			}
		}
		
		if(prevPath != currentPath)
		{
			// Dropping SKIP nodes makes the character head straight for the node SKIP ahead in the
			// new lane. The index drops by the same count to stay in step.
			currentWaypointIndex -= SKIP;
			pathNodes.RemoveRange(0,SKIP);
			SoundManager.playMovementLeftRight();
		}
	}
	/// <summary>
	/// Called every editor frame while tilt is near zero; it does nothing when the character is
	/// already centered or the center lane is a dummy at the lookahead.
	/// </summary>
	private void goCenter()
	{
		int prevPath = currentPath;
		if(!pathNodes[SKIP].getNode()[Path.CENTER].isDummy)
		{
			currentPath = Path.CENTER;
		}
		
		if(prevPath != currentPath)
		{
			currentWaypointIndex -= SKIP;
			pathNodes.RemoveRange(0,SKIP);
			SoundManager.playMovementLeftRight();
		}
	}
	/// <summary>
	/// Mirror of goLeft, with lane 2 as the upper bound.
	/// </summary>
	private void goRight(bool swipe)
	{
		int prevPath = currentPath;
		if(!swipe)
		{
			while(currentPath < 2 && !pathNodes[SKIP].getNode()[currentPath+1].isDummy)
			{
				currentPath++;
			}
		}
		else
		{
			if(((currentPath + 1) <= 2) && !pathNodes[SKIP].getNode()[currentPath+1].isDummy)
			{
				currentPath++;
			}			
		}
		
		if(prevPath != currentPath)
		{
			currentWaypointIndex -= SKIP;
			pathNodes.RemoveRange(0, SKIP);
			SoundManager.playMovementLeftRight();
		}
	}
	
	bool atEndOfPath {
        // True once the current module's nodes are used up; any nodes left in pathNodes belong to
        // the queued module.
        get { return currentWaypointIndex <= 0; }
    }
 	
    float DistanceToNextWaypoint()
	{
        return Vector3.Distance(characterTransform.position, pathNodes[0].getNode()[currentPath].position);
    }
    
    /// <summary>
    /// Subscribed in startMoving. Ignored while paused, dead or in the editor, where tilt and the
    /// space key are used instead. Down does nothing.
    /// </summary>
    void swipeDetected(SwipeDetect.SwipeDirection dir) 
    {
		if(!paused && !characterScript.dead && !Application.isEditor)
		{
	        switch( dir )
	        {
				case SwipeDetect.SwipeDirection.Left:
					goLeft(true);
				break;
				case SwipeDetect.SwipeDirection.Right:
					goRight(true);
				break;
				case SwipeDetect.SwipeDirection.Up:
					characterScript.jump();	            
				break;
				case SwipeDetect.SwipeDirection.Down:
				break;
			}
			
		}
    }
    
    private void startMoving()
    {	
		SwipeDetect.swipeEvent += swipeDetected;
		paused = false;       
		cameraScript.setFollowing(true);
        // Queues the starting module's nodes and snaps the character to the first node of its
        // lane.
        currentWaypointIndex += currentModule.getPathNodes().Length;
        addMoreNodes(currentModule.getPathNodes());
        characterTransform.position = pathNodes[0].getNode()[currentPath].position;
        characterScript.startRotating();
	}
		
	/// <summary>
	/// At a module boundary, if the character's lane is a dummy at the new module's first node,
	/// lanes are cycled 2 to 0 until a real one is found, so some lane must be real. The new count
	/// is added to an index that is zero or below.
	/// </summary>
	private void prepareForNextModule()
	{
		Module prevModule = currentModule;
		currentModule = nextModule;
		currentModule.setCreateNextModuleCallback("createNextModule", this.gameObject);
		while(pathNodes[0].getNode()[currentPath].isDummy)
		{
			currentPath++;
			if(currentPath > 2)
			{
				currentPath = 0;
			}
		}
		
		currentWaypointIndex += currentModule.getPathNodes().Length;
        
		debugModuleName = "old: "+prevModule.name+"\n<color=lime>current: "+currentModule.name+"</color>\n";
        debugModuleName +=  "speed: "+speed.ToString()+"\n";
        
		prevModule.OnDestroy();
		// The old module goes back through a coroutine owned by this controller.
		StartCoroutine(ModulePool.returnToPool(prevModule.gameObject));
	}
	
	void Update()
	{
		if(!paused && !characterScript.dead)
		{		
			if(Application.isEditor)
			{
				// Editor tilt bands: -0.17 or less goes left, strictly between -0.15 and 0.15
				// centers, and 0.17 or more goes right. Magnitudes from 0.15 to under 0.17 leave
				// the lane unchanged.
				if(TiltUtils.tiltDirection().x <= -0.17f)
				{
					goLeft(false);
				}
				else if(TiltUtils.tiltDirection().x > -0.15f && TiltUtils.tiltDirection().x < 0.15f)
				{
					goCenter();
				}
				else if(TiltUtils.tiltDirection().x >= 0.17f)
				{
					goRight(false);
				}
			}
			if(atEndOfPath)
			{									
				// This frame only switches modules; movement resumes next frame.
				prepareForNextModule();				
			}
			else
			{				
				// The frame's travel budget. The loop snaps through every node closer than the
				// remaining budget. For example, at speed 10 and dt 0.02 the budget is 0.2; a node
				// 0.05 away is reached, and the remaining 0.15 moves toward the next node.
				float newDistance = speed * Time.deltaTime;
				float nextDistance = DistanceToNextWaypoint();				
				Vector3 currPosition = characterTransform.position;
				
				while(nextDistance < newDistance && !atEndOfPath)
				{
					newDistance -= nextDistance;
					characterTransform.position = pathNodes[0].getNode()[currentPath].position;
					currentWaypointIndex--;
					pathNodes.RemoveAt(0);					
					
					nextDistance = DistanceToNextWaypoint();
				}
				// At a module end, the leftover budget is dropped.
				if(!atEndOfPath)
				{
					characterTransform.position += Vector3.Normalize(pathNodes[0].getNode()[currentPath].position - characterTransform.position) * newDistance;
				}
				
				// Calculating the distance traveled			
				if(Configuration.tutorialPassed())
				{
					// Counted only after the tutorial, as the straight line from the frame's start
					// position to its end position.
					distancePassed += Vector3.Distance(currPosition,characterTransform.position);			
					distanceNoCherries += Vector3.Distance(currPosition,characterTransform.position);		
					gameHud.updateDistance(distancePassed);
				}
				
				//Rotating the character
				Vector3 directionToLook = pathNodes[10].getNode()[currentPath].position - characterTransform.position;
				directionToLook.y = 0;
				characterTransform.rotation=Quaternion.Slerp(characterTransform.rotation,Quaternion.LookRotation(directionToLook), Time.deltaTime * 7f);
				
				//In case user lands on the lightning box it should force him to go to lightning box in the forward path				
				if(characterScript.gotLightning)
				{
					int tempCurrPath = currentPath;
					// Lightning checks 20 nodes ahead and cycles lanes past dummies there. A
					// change drops 20 nodes, like a lane change with a longer lookahead.
					while(pathNodes[20].getNode()[currentPath].isDummy)
					{
						currentPath++;
						if(currentPath > 2)
						{
							currentPath = 0;
						}
					}
					
					if(tempCurrPath != currentPath)
					{
						currentWaypointIndex -= 20;
						pathNodes.RemoveRange(0,20);
					}					
				}
			}
			
			// The space key jumps in any build while the character is moving.
			if(Input.GetKeyDown(KeyCode.Space))
			{
				characterScript.jump();				
			}
		}
	}
	
	private void addMoreNodes(PathNode[] pn)
	{
		for(int i=0; i<pn.Length; i++)
        {
        	pathNodes.Add(pn[i]);
        }		
	}
	
	/// <summary>
	/// Every cherry resets the cherry-free counter after folding in its peak. Red and yellow both
	/// add to redCherries and share the streak: pickups under 0.3 s apart raise cherriesInARow, and
	/// each multiple of 10 plays a happy sound. A longer gap resets the streak to 0.
	/// </summary>
	public void gotCherry(int amount, CherryType type)
	{
		maxDistanceNoCherries = Mathf.Max(maxDistanceNoCherries, distanceNoCherries);
		distanceNoCherries = 0;

		cherries += amount;
		gameHud.updateCherries(cherries);
		switch(type)
		{		
			case CherryType.RED:
				redCherries += amount;
				if(Time.time - lastCherryTime < 0.3)
				{
					cherriesInARow++;
					if(cherriesInARow % 10 == 0)
					{
						SoundManager.playBugHappy(Configuration.currentCharacterId());
					}
				}
				else
				{
					cherriesInARow = 0;
				}
				lastCherryTime = Time.time;
				CherrySoundManager.playCherry(cherriesInARow);
			break;
			
			case CherryType.YELLOW:
				redCherries += amount;
				if(Time.time - lastCherryTime < 0.3)
				{
					cherriesInARow++;
					if(cherriesInARow % 10 == 0)
					{
						SoundManager.playBugHappy(Configuration.currentCharacterId());
					}
				}
				else
				{
					cherriesInARow = 0;
				}
				lastCherryTime = Time.time;
				CherrySoundManager.playCherry(cherriesInARow);
			break;
			
			case CherryType.GREEN:
				// A green pickup adds 1 to greenCherries whatever the amount, and leaves the
				// streak and lastCherryTime untouched.
				greenCherries++;
				redCherries += amount;
				SoundManager.playGreenCherry();
				SoundManager.playBugHappy(Configuration.currentCharacterId());
			break;
		}
		
	}
	
	public void gotMelon(int amount)
	{
		melons += amount;
		SoundManager.playMelon();
		SoundManager.playBugHappy(Configuration.currentCharacterId());
		// Unlike cherries, melons are written to stored config immediately rather than at run end.
		Configuration.melons(Configuration.melons()+amount);
	}
	
	public void gotPowerUp()
	{
		// Passed to later modules' init.
		lastPowerUpDistance = distancePassed;
	}
	
	public void gotMagnet()
	{
		// Counted for goals even when the effect does not start; the effect starts only with no
		// magnet or lightning active.
		magnets++;
		SoundManager.playMagnet();
		SoundManager.playBugHappy(Configuration.currentCharacterId());
		
		if(!characterScript.gotMagnet && !characterScript.gotLightning)
		{
			characterScript.gotMagnet = true;
			gameHud.enableMagnet(true);
			// The completion callbacks are named for MagnetContoller to send back to this object.
			MagnetContoller.gotMagnet("magnetComplete", "magnetAlmostComplete", this.gameObject);
		}
	}
	
	public void magnetComplete()
	{
		characterScript.gotMagnet = false;
		gameHud.enableMagnet(false);
	}
	
	public void magnetAlmostComplete()
	{
		gameHud.magnetStartBlink();
	}
	
	public void gotLightning()
	{
		// Requires no magnet, no lightning and a living character. It spends one stored lightning
		// and counts a flash.
		if(!characterScript.gotMagnet &&  !characterScript.gotLightning && !characterScript.dead)
		{
			Configuration.lightnings(Configuration.lightnings() - 1);
			usedFlashes++;
			
			// Three 0.5 s tweens raise speed, widen the field of view and pull the camera in to
			// 0.6, each feeding an onupdate setter below.
			iTween.ValueTo(this.gameObject, iTween.Hash("from", speed, "to", speed + LightningController.SPEED_CHANGE, "time", 0.5f, "easetype", "linear", "onupdate", "onLightningSpeedUpdate", "onupdatetarget", this.gameObject));			
			iTween.ValueTo(this.gameObject, iTween.Hash("from", cameraScript.gameObject.camera.fieldOfView, "to", cameraScript.gameObject.camera.fieldOfView + LightningController.CAMERA_FOV_CHANGE, "time", 0.5f, "easetype", "linear", "onupdate", "onLightningFovUpdate", "onupdatetarget", this.gameObject));
			iTween.ValueTo(this.gameObject, iTween.Hash("from", cameraScript.distance, "to", 0.6f, "time", 0.5f, "easetype", "linear", "onupdate", "onLightningDistanceUpdate", "onupdatetarget", this.gameObject));
			
			
			characterScript.playLightningBeginAnim();
			characterScript.setupEngine(true);
			characterScript.gotLightning = true;
			gameHud.enableLightning(true);
			LightningController.gotLightning("lightningComplete", "lightningAlmostComplete", this.gameObject);
		}
	}
	
	public void lightningComplete()
	{
		characterScript.gotLightning = false;
		gameHud.enableLightning(false);
	}
	
	/// <summary>
	/// Over 1 s it reverses the effect: speed is lowered by SPEED_CHANGE from its current value,
	/// the field of view is narrowed by the same change, and distance goes back to 1.
	/// </summary>
	public void lightningAlmostComplete()
	{
		characterScript.playLightningEndAnim();
		characterScript.setupEngine(false);
		
		iTween.ValueTo(this.gameObject, iTween.Hash("from", speed, "to", speed - LightningController.SPEED_CHANGE, "time", 1, "easetype", "linear", "onupdate", "onLightningSpeedUpdate", "onupdatetarget", this.gameObject));
		iTween.ValueTo(this.gameObject, iTween.Hash("from", cameraScript.gameObject.camera.fieldOfView, "to", cameraScript.gameObject.camera.fieldOfView - LightningController.CAMERA_FOV_CHANGE, "time", 1, "easetype", "linear", "onupdate", "onLightningFovUpdate", "onupdatetarget", this.gameObject));
		iTween.ValueTo(this.gameObject, iTween.Hash("from", cameraScript.distance, "to", 1f, "time", 1, "easetype", "linear", "onupdate", "onLightningDistanceUpdate", "onupdatetarget", this.gameObject));
		
		
		gameHud.lightningStartBlink();
	}
	
	/// <summary>
	/// Each frame of the tween assigns speed outright.
	/// </summary>
	private void onLightningSpeedUpdate(float val)
	{
		speed = val;
	}
	
	private void onLightningFovUpdate(float val)
	{
		cameraScript.gameObject.camera.fieldOfView = val;
	}
	
	private void onLightningDistanceUpdate(float val)
	{
		cameraScript.distance = val;
	}
	
    /// <summary>
    /// Removes the static swipe handler so the event no longer calls this destroyed controller.
    /// </summary>
    public void OnDestroy()
    {
		SwipeDetect.swipeEvent -= swipeDetected;
    }	
}
