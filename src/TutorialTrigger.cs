using UnityEngine;

/// <summary>
/// A tutorial step met on the track; the ending marks the tutorial passed.
/// </summary>
public class TutorialTrigger : MonoBehaviour
{
	public TutorialParts part;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			print("tutorial: " + part);
			if(part == TutorialParts.ENDING)
				Configuration.tutorialPassed(true);
		}
	}
}
