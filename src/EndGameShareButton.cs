/*
 * Shows the Android share icon and hides the iOS one when the button starts.
 */
using UnityEngine;

public class EndGameShareButton : MonoBehaviour
{
	public GameObject androidIcon;
	public GameObject iosIcon;
	
	private void Start()
	{
		androidIcon.SetActive(true);
		iosIcon.SetActive(false);
	}
}
