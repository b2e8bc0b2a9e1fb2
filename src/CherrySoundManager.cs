using UnityEngine;

/// <summary>
/// Cherry pickup sounds: one clip per step of a pickup streak, played on this object's AudioSource.
/// </summary>
public class CherrySoundManager : MonoBehaviour
{
	public static CherrySoundManager instance;
	public AudioClip[] cherryClips = new AudioClip[0];
	
	void Awake()
	{
		if(instance)
		{
			print("Only one instance of the CherrySoundManager script in a scene is allowed");
			return;
		}
		instance = this;
	}
	
	public static void playCherry(int streak)
	{
		if(instance && Configuration.soundIsOn() && instance.cherryClips.Length > 0)
			instance.audio.PlayOneShot(instance.cherryClips[Mathf.Min(streak, instance.cherryClips.Length - 1)]);
	}
}
