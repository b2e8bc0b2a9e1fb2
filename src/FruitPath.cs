using UnityEngine;

/// <summary>
/// A lane of fruit spots: its child PathPoints in hierarchy order.
/// </summary>
public class FruitPath : MonoBehaviour
{
	private PathPoint[] fruitPoints;
	
	public void createAllPathPoints()
	{
		fruitPoints = new PathPoint[transform.childCount];
		for(int i = 0; i < fruitPoints.Length; i++)
		{
			fruitPoints[i] = transform.GetChild(i).GetComponent<PathPoint>();
		}
	}
	
	public PathPoint[] getFruitPoints()
	{
		return fruitPoints;
	}
}
