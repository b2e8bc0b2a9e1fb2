/*
 * Singleton holding the pickup prefabs loaded from Resources for Module to instantiate.
 */
using UnityEngine;

public class Prefabs : MonoBehaviour 
{
	[HideInInspector]public GameObject yellowCherryPrefab;
	[HideInInspector]public GameObject redCherryPrefab;
	
	[HideInInspector]public GameObject greenCherryPrefab;
	
	[HideInInspector]public GameObject magnetPrefab;
	
	[HideInInspector]public GameObject melonPrefab;
	
	[HideInInspector]public GameObject flashPrefab;
	
	public static Prefabs instance;
	
	void Awake()
	{
		if(instance)
		{
			print("Only one instance of the prefabs script in a scene is allowed");
			return;
		}
		instance = this;
		
	}
	
	/// <summary>
	/// The fields are loaded in Start, not Awake, so they are null until then. Module spawning must
	/// run after this.
	/// </summary>
	void Start()
	{
		yellowCherryPrefab = Resources.Load("yellow_cherry") as GameObject;
		redCherryPrefab = Resources.Load("red_cherry") as GameObject;
		
		greenCherryPrefab = Resources.Load("GreenCherry") as GameObject;
		
		magnetPrefab = Resources.Load("Magnet") as GameObject;
		
		melonPrefab = Resources.Load("Melon") as GameObject;
		
		flashPrefab = Resources.Load("Flash") as GameObject;
		
		Resources.UnloadUnusedAssets();
	}
}
