using UnityEngine;

/// <summary>
/// Small helpers: camera by object name, Unix time.
/// </summary>
public class Utils {
	
	public static Camera getCamera(string name) {
		GameObject go = GameObject.Find(name);
		return go ? go.camera : null;
	}
	
	// seconds since 1970-01-01 UTC
	public static long getTimeStamp(System.DateTime date) {
		return (long)(date.ToUniversalTime() - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;
	}
}
