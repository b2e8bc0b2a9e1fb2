/*
 * Holds only a static reference to the first instance; later copies print a warning.
 */
using UnityEngine;

using Prime31;

public class SharingOperations : MonoBehaviour {

	public static SharingOperations instance;
	
	void Awake() {
		if(instance) {
			print("Only one instance of the SharingOperations script in a scene is allowed");
			return;
		}
		instance = this;	
		
	}
	
	void OnDestroy() {
	}
}
