/*
 * Trigger that, on player contact, tells the parent Module to fire its next-module callback with
 * this marker.
 */
using UnityEngine;

public class PathTaken : MonoBehaviour 
{
	public GameObject nextModulePosition;
	
	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Player")
		{
			// Disabling the collider keeps it to one fire until reset.
			collider.enabled = false;
			Module curModule = transform.parent.gameObject.GetComponent<Module>();
			curModule.setNextModulePosition(nextModulePosition);
		}
	}

  public void reset()
  {
    collider.enabled = true;
  }
}
