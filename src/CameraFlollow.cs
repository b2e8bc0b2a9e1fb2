using UnityEngine;

/// <summary>
/// Keeps the camera behind and above its target while following; distance scales the offset
/// (lightning pulls it in).
/// </summary>
public class CameraFlollow : MonoBehaviour
{
	public float distance = 1;
	
	private const float BACK = 1.6f;
	private const float UP = 0.9f;
	
	private GameObject target;
	private bool following;
	
	public void setTarget(GameObject go)
	{
		target = go;
	}
	
	public void setFollowing(bool status)
	{
		following = status;
	}
	
	public void alignCamera()
	{
		Transform t = target.transform;
		transform.position = t.position - t.forward * BACK * distance + Vector3.up * UP * distance;
		transform.LookAt(t.position + Vector3.up * 0.3f);
	}
	
	void LateUpdate()
	{
		if(following)
			alignCamera();
	}
}
