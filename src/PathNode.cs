/*
 * Holds one row of side-by-side lane waypoints.
 */
using UnityEngine;

public class PathNode 
{
	private PathWaypoint[] node;
	
	public void setNode(PathWaypoint[] pw)
	{
		node = pw;
	}
	
	public PathWaypoint[] getNode()
	{
		return node;
	}
}
