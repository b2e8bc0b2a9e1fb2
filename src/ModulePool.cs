/*
 * Keeps every module prefab from Resources/Modules instantiated once and parked at height 200,
 * handing modules out by name and taking them back. Callers find a module with indexInPool, take
 * it with getFromPool, and return it later through returnToPool or doReturnToPool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModulePool : MonoBehaviour 
{
	private List<GameObject> pool = new List<GameObject>();
	
	public static ModulePool instance;
	
	void Awake()
	{
		if(instance)
		{
			print("Only one instance of the ModulePool script in a scene is allowed");
			return;
		}
		instance = this;
		
		loadAll();
	}
		
	private void loadAll()
	{
		GameObject[] modules = Array.ConvertAll(Resources.LoadAll("Modules", typeof(GameObject)), o => (GameObject)o);
		for(int i = 0; i < modules.Length; i++)
		{
			GameObject module = Instantiate(modules[i], new Vector3(0, 200, i * 10), Quaternion.identity) as GameObject;

			// Stripping the clone suffix makes names match the ids indexInPool searches for.
			module.name = module.name.Replace("(Clone)", string.Empty);
			pool.Add(module);
		}
	
		Resources.UnloadUnusedAssets();
	}
	
	public static int indexInPool(string id)
	{
		for(int i = 0; i < instance.pool.Count; i++)
		{
			if(instance.pool[i].name == id)
			{
				return i;	
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Removing the module means a module in use cannot be found or handed out twice.
	/// </summary>
	public static GameObject getFromPool(int index)
	{
		GameObject go = instance.pool[index];
		
		instance.pool.RemoveAt(index);
		
		go.SetActive(true);
		
		return go;
	}
	
	/// <summary>
	/// A coroutine, so the caller must start it. It parks the module after one second.
	/// </summary>
	public static IEnumerator returnToPool(GameObject module)
	{
		yield return new WaitForSeconds(1);
		doReturnToPool(module);
	}
	
	public static void doReturnToPool(GameObject module)
	{
		module.transform.position = new Vector3(0, 200, instance.pool.Count * 10);
		
		module.SetActive(false);
		
		// A module whose name is already pooled is not added again.
		if(indexInPool(module.name) == -1)
		{
			instance.pool.Add(module);
		}
	}
}
