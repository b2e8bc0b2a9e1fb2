/*
 * Marks a lane control point and exposes its pose.
 */
using UnityEngine;

public class PathPoint : MonoBehaviour 
{
	public bool isDummy = false;
	
	public Vector3 getPosition()
	{
		return transform.position;
	}
	public Quaternion getRotation() { return transform.rotation; }
}
