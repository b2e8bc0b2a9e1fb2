/*
 * Builds one track segment of the runner. init samples three lane paths into shared PathNode rows,
 * then randomly spawns cherries along three fruit paths, obstacles at marker children, and at most
 * one power-up, all scaled by how far the run has gone. PathTaken triggers call
 * setNextModulePosition, which fires the callback stored earlier by setCreateNextModuleCallback.
 * Spawned objects are created without a parent, so OnDestroy removes them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Module : MonoBehaviour
{
	private const int MIN_CHERRY = 5;
	private const int MAX_CHERRY = 10;
	
	public bool startingModule;
	
	public string[] possibleNextModules;
	public string transitionNextModule;
	public string restartModule;
	
	[HideInInspector]public GameObject nextModulePosition;
	
	private Path[] paths;
	public GameObject[] pathObj;
	
	private FruitPath[] fruitPaths;
	public GameObject[] fruitObj;
	
	private Hashtable nextModuleCallback;
	
	private GameObject[] cherries;
	
	private PathNode[] pathNodes;

	private const string TUTORIAL_FIRST_MODULE = "moduleTutorial_1";

	public GameObject obstaclePositionsObj;
	public GameObject[] obstaclesPrefabs;
	private GameObject[] obstacles;
	
	private const int OBSTACLE_DISTANCE_1 = 450;
	private const int OBSTACLE_DISTANCE_2 = 900;
	
	public GameObject[] powerUpPositionObj;
	private GameObject powerUp;
	
	private float currentDistance;
	private bool previousModuleHasPowerUp;
	private float lastPowerUpDistance;

	public PathTaken[] pathTaken;

	public void Start()
	{
		// Static-batches every child renderer except those tagged ignoreBatch, which keep their
		// own meshes so they can still move.
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
    List<GameObject> meshList = new List<GameObject>();
    foreach (Renderer r in renderers)
    {
        if (r.gameObject.tag != "ignoreBatch")
            meshList.Add(r.gameObject);
    }

		StaticBatchingUtility.Combine(meshList.ToArray(), gameObject);
		// On the starting module, when the tutorial is not yet passed, the first next-module
		// choice is replaced by the tutorial module.
		if(startingModule && !Configuration.tutorialPassed())
		{
			possibleNextModules[0] = TUTORIAL_FIRST_MODULE;	
		}
	}
	
	public void reset()
	{
		foreach(PathTaken pt in pathTaken)
    {
			pt.reset();
    }

		foreach(CollisionObject co in collisionObject)
		{
			co.reset();
		}

		foreach(BridgeFall bf in bridgeFall)
		{
			bf.reset();
		}
	}
	
	/// <summary>
	/// Order matters: each Path must be initialised before generateNodes samples it. The fruit and
	/// obstacle steps run only when their objects are assigned, and pathObj and any fruitObj need
	/// exactly three entries.
	/// </summary>
	public void init(float curDistance, bool prevModuleHasPowerUp, float lPowerUpDistance)
	{
		currentDistance = curDistance;
		previousModuleHasPowerUp = prevModuleHasPowerUp;
		lastPowerUpDistance = lPowerUpDistance;
		
		paths = new Path[3];
		
		for(int i = 0; i < 3; i++)
		{
			Path p = pathObj[i].GetComponent<Path>();
			paths[i] = p;
			p.initPath();
		}
		
		generateNodes();
		
		if(fruitObj.Length != 0)
		{
			fruitPaths = new FruitPath[3];
			
			for(int i = 0; i < 3; i++)
			{
				FruitPath p = fruitObj[i].GetComponent<FruitPath>();
				fruitPaths[i] = p;
				p.createAllPathPoints();
			}
			
			generateFruits();
		}
		
		if(obstaclePositionsObj != null)
		{
			generateObstacles();
		}
		
		generatePowerUps();
	}
	
	public bool hasPowerUp()
	{
		return powerUp != null;	
	}
	
	public PathNode[] getPathNodes()
	{
		return pathNodes;
	}
	
	/// <summary>
	/// Produces PATH_WAYPOINTS rows, each holding the waypoint at the same fraction along all three
	/// lanes, so row i lines lanes up side by side.
	/// </summary>
	private void generateNodes()
	{
		pathNodes = new PathNode[Path.PATH_WAYPOINTS];
		
		for(int i = 0; i < Path.PATH_WAYPOINTS; i++)
		{
			PathNode pn = new PathNode();
			
			PathWaypoint[] pw = new PathWaypoint[3];
			
			for(int j = 0; j < 3; j++)
			{
				pw[j] = paths[j].getWaypoint(i);	
			}
			
			pn.setNode(pw);
			
			pathNodes[i] = pn;
		}
	}
	
	/// <summary>
	/// Walks the fruit point indices in runs of 5 to 10 points. Each run picks one lane and, on a
	/// coin flip, either fills it or leaves the whole run empty. Lane choice reads path 0's
	/// indices, so every fruit path needs at least as many points as path 0.
	/// </summary>
	private void generateFruits()
	{
		cherries = new GameObject[fruitPaths[0].getFruitPoints().Length];
		
		int currentIdx = 0;
		
		do
		{
			int chosenPath = UnityEngine.Random.Range(0, fruitPaths.Length);
			int length = UnityEngine.Random.Range(MIN_CHERRY, MAX_CHERRY + 1);
			bool generate = UnityEngine.Random.Range(0, 2) == 1;
			
			// Caps the run at the points left, so a 7-point run starting at index 45 of 50 fills
			// only 5.
			for(int i = 0, l = Mathf.Min((fruitPaths[0].getFruitPoints().Length - currentIdx), length); i < l; i++)
			{
				if(generate)
				{
					if(fruitPaths[chosenPath].getFruitPoints()[currentIdx] != null && ! fruitPaths[chosenPath].getFruitPoints()[currentIdx].isDummy)
					{
						bool goldChance = UnityEngine.Random.Range(0, 2) == 1;
						
						GameObject go;
						
						// Each cherry has a half chance of being yellow, but only past the yellow
						// threshold. That threshold drops by 100 per yellowCherryStart upgrade
						// level.
						if(goldChance && currentDistance > (Configuration.DISTANCE_BEFORE_YELLOW - Configuration.upgrade("yellowCherryStart") * PowerUp.UPDATE_DISTANCE_BEFORE_YELLOW))
						{
							go = Instantiate(Prefabs.instance.yellowCherryPrefab, 
							                 fruitPaths[chosenPath].getFruitPoints()[currentIdx].getPosition()
							                     + new Vector3(UnityEngine.Random.Range(-0.01f, 0.01f),0,UnityEngine.Random.Range(-0.01f, 0.01f)),
							                 fruitPaths[chosenPath].getFruitPoints()[currentIdx].getRotation() * Quaternion.Euler(UnityEngine.Random.Range(-20, 20), UnityEngine.Random.Range(-30, 30), 0)) as GameObject;	
						}
						else
						{
							go = Instantiate(Prefabs.instance.redCherryPrefab,
							                 fruitPaths[chosenPath].getFruitPoints()[currentIdx].getPosition()
							                     + new Vector3(UnityEngine.Random.Range(-0.01f, 0.01f),0,UnityEngine.Random.Range(-0.01f, 0.01f)),
							                 fruitPaths[chosenPath].getFruitPoints()[currentIdx].getRotation() * Quaternion.Euler(UnityEngine.Random.Range(-20, 20), UnityEngine.Random.Range(-30, 30), 0)) as GameObject;	
						}
						
						// Stored by point index, so skipped points leave null slots.
						cherries[currentIdx] = go;
					}
				}
				
				currentIdx++;
			}
		}
		while(currentIdx < fruitPaths[0].getFruitPoints().Length);
	}
	
	/// <summary>
	/// The count scales with distance: under 450 it is 0 or 1, from 450 to 899 it is 0 to 2, and
	/// from 900 it is 1 or 2. It is capped at the number of markers. At 600, Range(0, 3) gives 0, 1
	/// or 2.
	/// </summary>
	private void generateObstacles()
	{
		obstacles = new GameObject[obstaclePositionsObj.transform.childCount];
		
		int lowerLimit = 0;
		int upperLimit = 0;
		
		if(currentDistance < OBSTACLE_DISTANCE_1)
		{
			lowerLimit = 0;
			upperLimit = 1;
		}
		else if(currentDistance >= OBSTACLE_DISTANCE_1 
			&& currentDistance < OBSTACLE_DISTANCE_2)
		{
			lowerLimit = 0;
			upperLimit = 2;
		}
		else
		{
			lowerLimit = 1;
			upperLimit = 2;
		}
		
		int max = UnityEngine.Random.Range(lowerLimit, upperLimit + 1);
		
		max = Mathf.Min(max, obstaclePositionsObj.transform.childCount);
		
		int currentObstacleCount = 0;
		
		// Fills the first max markers in child order, so later markers stay empty.
		foreach(Transform child in obstaclePositionsObj.transform)
		{
			if(max > 0 && obstaclesPrefabs.Length > 0)
			{
				int chosenObstacle = UnityEngine.Random.Range(0, obstaclesPrefabs.Length);
				
				GameObject go = 
					Instantiate(obstaclesPrefabs[chosenObstacle],
							child.position,
							child.rotation) as GameObject;
				
				obstacles[currentObstacleCount] = go;
				
				max--;
				currentObstacleCount++;
			}
		}
	}
	
	/// <summary>
	/// Spawns only after the first-power-up distance, at least the gap distance since the last one,
	/// never in two modules in a row, and only with a marker available.
	/// </summary>
	private void generatePowerUps()
	{
		if(currentDistance > Configuration.DISTANCE_BEFORE_FIRST_POWERUP 
			&& (currentDistance - lastPowerUpDistance) >= Configuration.DISTANCE_BEFORE_NEXT_POWERUP
			&& ! previousModuleHasPowerUp
			&& powerUpPositionObj.Length > 0)
		{
			// Even when allowed, a power-up appears half the time, at a random marker and of a
			// random one of four types.
			bool chance = UnityEngine.Random.Range(0, 2) == 1;
			
			if(chance)
			{
				int position = UnityEngine.Random.Range(0, powerUpPositionObj.Length);
				
				string[] powerUps = {"melon", "magnet", "greenCherry", "flash"};
				
				int chosenIdx = UnityEngine.Random.Range(0, powerUps.Length);
				
				string chosenPowerUp = powerUps[chosenIdx];
				
				switch(chosenPowerUp)
				{
					case "greenCherry":
						  powerUp = Instantiate(Prefabs.instance.greenCherryPrefab, 
						                        powerUpPositionObj[position].transform.position, 
						                        powerUpPositionObj[position].transform.rotation) as GameObject;
						break;	
					case "flash":
						  powerUp = Instantiate(Prefabs.instance.flashPrefab, 
						                        powerUpPositionObj[position].transform.position, 
						                        powerUpPositionObj[position].transform.rotation) as GameObject;
						break;
					case "magnet":
						  powerUp = Instantiate(Prefabs.instance.magnetPrefab, 
						                        powerUpPositionObj[position].transform.position, 
						                        powerUpPositionObj[position].transform.rotation) as GameObject;
						break;
					case "melon":
						  powerUp = Instantiate(Prefabs.instance.melonPrefab, 
						                        powerUpPositionObj[position].transform.position, 
						                        powerUpPositionObj[position].transform.rotation) as GameObject;
						break;
				}
			}
		}
	}
	
	/// <summary>
	/// Must be called before the PathTaken trigger fires setNextModulePosition, which reads this
	/// table.
	/// </summary>
	public void setCreateNextModuleCallback(string function, GameObject go)
	{
		nextModuleCallback = new Hashtable();
		nextModuleCallback["function"] = function;
		nextModuleCallback["target"] = go;
	}
	
	public void setNextModulePosition(GameObject nmp)
	{
		nextModulePosition = nmp;
		
		GameObject go = nextModuleCallback["target"] as GameObject;

		go.SendMessage(nextModuleCallback["function"] as string);
	}

	public CollisionObject[] collisionObject;
	public BridgeFall[] bridgeFall;

	/// <summary>
	/// Destroy also accepts null, so empty cherry slots are fine.
	/// </summary>
	public void OnDestroy()
	{
		if(cherries != null)
		{
		    for(int i = 0; i < cherries.Length; i++)
		    {
			   Destroy(cherries[i]);
		    }
			cherries = null;
		}
		
		if(obstacles != null)
		{
			for(int i = 0; i < obstacles.Length; i++)
			{
				if(obstacles[i] != null)
				{
					Destroy(obstacles[i]);	
				}
			}
			obstacles = null;
		}
		
		if(powerUp != null)
		{
			Destroy(powerUp);	
		}
	}
}
