using UnityEngine;

/// <summary>
/// The cursor for taps: a touch that began this frame gives a ray through the camera.
/// </summary>
public class CursorUtils {
	
	public enum HitType { NoHit, NoTap }
	
	static bool tapped() {
		return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began;
	}
	
	// zero ray (origin and direction zero) when there is no fresh tap
	public static Ray ray(Camera cam) {
		if (!tapped()) return new Ray();
		return cam.ScreenPointToRay(Input.GetTouch(0).position);
	}
	
	// NoHit: a fresh tap that nothing has handled yet
	public static HitType hitState() {
		return tapped() ? HitType.NoHit : HitType.NoTap;
	}
}
