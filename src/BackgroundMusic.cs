using UnityEngine;

public class BackgroundMusic : MonoBehaviour {
	public static BackgroundMusic instance = null;
	
	public AudioClip menuMusic;
	public AudioClip playingMusic;
	
	/// <summary>
	/// Kept across scene loads so the music carries on; the first instance to wake stays the shared
	/// one, and a copy that a later load brings is destroyed.
	/// </summary>
	void Awake() {
		DontDestroyOnLoad(gameObject);
		if(instance) {
			print("Only one instance of the BackgroundMusic script in a scene is allowed");
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	
	public void startMenuMusic() {
		audio.clip = menuMusic;
		audio.Play();
	}
	
	public void startPlayMusic() {
		audio.clip = playingMusic;
		audio.Play();
	}
	
	public void stopMusic() {
		audio.Stop();
	}
	
	public void pauseMusic(bool status) {
		if(status) audio.Pause();
		else audio.Play();
	}
}
