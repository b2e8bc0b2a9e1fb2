/*
 * Watches only the first touch each frame and compares it with where that touch began.
 */
using UnityEngine;

/// <summary>
/// Raises swipeEvent once per touch when touch 0 has been dragged past a threshold.
/// </summary>
public class SwipeDetect : MonoBehaviour {
	
	public enum SwipeDirection {Left, Right, Up, Down}
	
	public static event System.Action<SwipeDirection> swipeEvent;
	
	public float minDistance = 50f;
	
	private Vector2 startPosition;
	/// <summary>
	/// Starts true so nothing fires before a touch has begun.
	/// </summary>
	private bool swiped = true;
	
	void Update() {
		if (Input.touchCount == 0) return;
		Touch touch = Input.GetTouch(0);
		if (touch.phase == TouchPhase.Began) {
			startPosition = touch.position;
			swiped = false;
			return;
		}
		if (swiped) return;
		
		float dx = touch.position.x - startPosition.x;
		float dy = touch.position.y - startPosition.y;
		// The larger axis must reach minDistance from the start point. For example, dx = -60 and
		// dy = 20 passes and gives Left; when the two axes are equal the swipe counts as Up or
		// Down.
		if (Mathf.Max(Mathf.Abs(dx), Mathf.Abs(dy)) < minDistance) return;
		
		swiped = true;
		SwipeDirection dir;
		if (Mathf.Abs(dx) > Mathf.Abs(dy)) dir = dx > 0 ? SwipeDirection.Right : SwipeDirection.Left;
		else dir = dy > 0 ? SwipeDirection.Up : SwipeDirection.Down;
		if (swipeEvent != null) swipeEvent(dir);
	}
}
