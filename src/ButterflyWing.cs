/*
 * Flaps a wing without end: each 0.1-second tween swings local z 30 degrees to one side of the
 * starting angle, and its completion starts the swing to the other side.
 */
using UnityEngine;

public class ButterflyWing : MonoBehaviour {
	
	private Vector3 defRot;
	/// <summary>
	/// Sign of the swing; -1 mirrors which side the first swing goes to.
	/// </summary>
	public  int inverted = 1;
	
	// Use this for initialization
	void Awake () {
		defRot = transform.rotation.eulerAngles;
		goDown();
	}

	
	private void goDown() {		
		iTween.RotateTo(gameObject, iTween.Hash("z", defRot.z + inverted * 30.0f, "time", 0.1f, "easetype",
			"linear", "islocal", true, "onComplete", "onGoDownDone", "onCompleteTarget", gameObject));
	}
	
	
	private void onGoDownDone() {
		goUp();
	}
	
	
	private void goUp() {
		iTween.RotateTo(gameObject, iTween.Hash("z", defRot.z - inverted * 30.0f, "time", 0.1f, "easetype",
			"linear", "islocal", true, "onComplete", "onGoUpDone", "onCompleteTarget", gameObject));
	}
	
	private void onGoUpDone() {
		goDown();
	}
}
