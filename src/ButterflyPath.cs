/*
 * Loops the object along the named iTween path at constant speed, facing its direction of travel;
 * time is the seconds for one lap.
 */
using UnityEngine;

public class ButterflyPath : MonoBehaviour {
	public string pathName;
	public int time;
	
	void Start () {
		startPathAnim();
	}
	
	private void startPathAnim(){
		iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath(pathName),
		                                      "movetopath", false, "orienttopath", true,
		                                      "time", time, "easetype", "linear", "islocal", true,
												"looktime", 0.4, "lookahead", 0.1, "looptype", "loop"));
	}
	
	public void destroy() {
		// Stops tweens on this object and its children before it is removed two seconds later.
		iTween.Stop(gameObject, true);
		Object.Destroy(gameObject, 2.0f);
	}
}
