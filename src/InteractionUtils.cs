using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends a message when a registered object is tapped, using a raycast through that object's
/// camera. The registry is static and shared across the scene.
/// </summary>
public class InteractionUtils : MonoBehaviour
{
    /// <summary>
    /// While true, Update checks no taps at all.
    /// </summary>
    public static bool interactionDisabled;
	
	private static float raycastDepth = 100;
    private static List<Hashtable> objects = new List<Hashtable>();
	
	/// <summary>
    /// Add object to interactions / GameObject needs colldier or rigidbody; camera will be main camera
    /// </summary>
    /// <param name="go">gameObject to be added</param>
    /// <param name="callback">function name to call when it's clicked</param>
    /// <param name="callbackTarget">gameObject where the function is</param>
	public static void addObject(GameObject go, string callback, GameObject callbackTarget) {
		addObject(go, callback, callbackTarget, Camera.main, null, true);
    }
	
	/// <summary>
    /// Add object to interactions / GameObject needs colldier or rigidbody
    /// </summary>
    /// <param name="go">gameObject to be added</param>
    /// <param name="callback">function name to call when it's clicked</param>
    /// <param name="callbackTarget">gameObject where the function is</param>
    /// <param name="cam">which camera should be used for raycast</param>
    public static void addObject(GameObject go, string callback, GameObject callbackTarget, Camera cam) {
        addObject(go, callback, callbackTarget, cam, null, true);
    }
	
	/// <summary>
    /// Add object to interactions / GameObject needs colldier or rigidbody
    /// </summary>
    /// <param name="go">gameObject to be added</param>
    /// <param name="callback">function name to call when it's clicked</param>
    /// <param name="callbackTarget">gameObject where the function is</param>
    /// <param name="cam">which camera should be used for raycast</param>
    /// <param name="parameters">HashTable with parametrs needed for callback method</param>
    /// <param name="unique">if true - checks if gameobject already exist, doesn't add it again</param>
    public static void addObject(GameObject go, string callback, GameObject callbackTarget, Camera cam, Hashtable parameters, bool unique) {
		
        // The raycast can only hit something with a collider or rigidbody. Without one the object
        // is never added.
        if (go.collider == null && go.rigidbody == null) {
            print("YOU NEED TO ADD COLLIDER OR RIGIDBODY TO THE OBJECT YOU WANT TO CLICK !!! " + go.name);
            return;
        }

		if (!unique || (unique && !hasObject(go))) {
			Hashtable obj = new Hashtable() {
                {"go", go},
                {"callback", callback},
                {"callbackTarget", callbackTarget},
                {"cam", cam},
                {"params", parameters},
				{"layerMask", 1 << go.layer},
            };
			objects.Add(obj);	
		}
    }
	
	/// <summary>
    /// Check if gameObject is set for click
	/// Return true if exist
    /// </summary>
    /// <param name="go">GameObject</param>
    public static bool hasObject(GameObject go) {
		for (int n=0; n < objects.Count; n++)
		{
			Hashtable obj = objects[n];
			
			GameObject goTest = (GameObject)obj["go"];
			if (go == goTest) return true;
		}
		return false;
    }
	
	/// <summary>
    /// Removes gameObject from list of click events
    /// </summary>
    /// <param name="go">GameObject</param>
    public static void removeObject(GameObject go) {
		
		for (int n=0; n < objects.Count; n++)
		{
			Hashtable obj = objects[n];
			
			GameObject goTest = obj["go"] as GameObject;
			// Removes only the first matching entry, so an object added with unique false may
			// still have more entries.
			if (go == goTest) {
				objects.RemoveAt(n);
				return;
			}
		}
    }
	
	public void Update()
    {
        if (interactionDisabled) return;

		for (int n=0; n < objects.Count; n++)
        {			
			Hashtable obj = objects[n];
				
			Camera cam = obj["cam"] as Camera;
			// A zero origin or direction is taken to mean there is no cursor this frame.
			if (CursorUtils.ray(cam).origin == Vector3.zero) continue;
			if (CursorUtils.ray(cam).direction == Vector3.zero) continue;
			if (CursorUtils.hitState() != CursorUtils.HitType.NoHit) continue;
				
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(CursorUtils.ray(cam), out hit, raycastDepth, (int)obj["layerMask"]))
	        {		
				GameObject go = obj["go"] as GameObject;
				// Another object on the same layer may be hit first, and then this entry doesn't
				// fire.
				if ((go.collider != null && hit.collider == go.collider) || (go.rigidbody != null && hit.rigidbody == go.rigidbody)) {
					
					GameObject callbackTarget = obj["callbackTarget"] as GameObject;
					callbackTarget.SendMessage(obj["callback"] as string, obj["params"], SendMessageOptions.DontRequireReceiver);
					// At most one callback runs per frame.
					break;
				}
			}
       	}
    }
	
	// MEMORY LEAKS !!
	public void OnDestroy() {
		// The list is static and would otherwise hold references to objects from destroyed scenes.
		objects.Clear();
	}
}
