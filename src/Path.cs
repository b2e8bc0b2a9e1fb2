/*
 * Samples a lane through its child PathPoints as a smooth curve. Each waypoint is flagged dummy
 * when the segment it lies on touches a dummy point.
 */
using UnityEngine;

public class Path : MonoBehaviour 
{
	public static int PATH_WAYPOINTS = 100;
	public const int CENTER = 1;

  private PathPoint[] pathPoints;
	
	public void initPath()
	{
		createAllPathPoints();
	}
	
	private void createAllPathPoints()
	{
		pathPoints = new PathPoint[transform.childCount];
		
		int idx = 0;
		
		// Keeps child order. A child without PathPoint leaves a null entry.
		foreach(Transform t in transform)
		{
			PathPoint pp = t.gameObject.GetComponent<PathPoint>();
			
			pathPoints[idx] = pp;
			
			idx++;
		}
	}
	
	public PathWaypoint getWaypoint(int idx)
	{
		float pointIndex = (float)idx / (float)Path.PATH_WAYPOINTS;
		
		Vector3 waypoint = PathUtils.pointOnPath(pathPoints, pointIndex);
		
		// Finds the end point of the segment holding this fraction. With 5 points and idx 50,
		// 0.5*4 = 2, so tWhich = 3 and points 2 and 3 are checked.
		int tWhich = Mathf.Min(Mathf.FloorToInt(pointIndex * ((float)pathPoints.Length - 1.0f)), pathPoints.Length - 2) + 1;
		
		PathWaypoint pw = new PathWaypoint();
		pw.position = waypoint;
		
		if(pathPoints[tWhich - 1].isDummy || pathPoints[tWhich].isDummy)
		{
			pw.isDummy = true;
		}
		else
		{
			pw.isDummy = false;	
		}
		
		return pw;
	}
}
