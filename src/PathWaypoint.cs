/*
 * One sampled lane position and whether its segment is a dummy.
 */
using UnityEngine;

public class PathWaypoint 
{
	public Vector3 position;
	public bool isDummy;
}
