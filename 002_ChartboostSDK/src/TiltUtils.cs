// Device tilt from the accelerometer.
using UnityEngine;

public class TiltUtils {
	
	public static Vector3 tiltDirection() {
		return Input.acceleration;
	}
}
