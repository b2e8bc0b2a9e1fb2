/*
 * Starts loading the first scene in the background as soon as it starts.
 */
using UnityEngine;

public class TheZero : MonoBehaviour {
	
	void Start () {
		Application.LoadLevelAsync(Scenes.THE_FIRST);
	}
}
