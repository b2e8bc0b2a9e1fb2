using UnityEngine;

/// <summary>
/// Device tilt from the accelerometer.
/// </summary>
public class TiltUtils {
	
	public static Vector3 tiltDirection() {
		return Input.acceleration;
	}
}
