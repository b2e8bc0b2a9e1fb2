/*
 * Runs the timed lightning power-up as a scene-wide singleton. gotLightning starts the flash audio
 * and an iTween value countdown whose length comes from the lightningDuration upgrade and the
 * character's bonusFlash. The countdown's update and complete handlers send named messages back to
 * the GameObject that started it. hasLightning blocks a second start while one runs, and every
 * static method reads instance, so Awake must have run first.
 */
using System.Collections;
using UnityEngine;

public class LightningController : MonoBehaviour 
{
	private string completeCallback;
	private string almostCompleteCallback;
	
	private GameObject callbackTarget;
		
	public static LightningController instance;
	
	public static int BASE_LIGHTNING_TIME = 8;
	public static int UPDATE_LIGHTNING_TIME = 2;
	
	private bool almostCompleteCallbackSent = false;
	
	public bool hasLightning = false;
	
	public const int SPEED_CHANGE = 3;
	public const int CAMERA_FOV_CHANGE = 30;
	
	private int flashBonus = 1;
	
	public AudioClip flashBeginSound;
	public AudioClip flashLoopSound;
	public AudioClip flashEndSound;
	
	/// <summary>
	/// A second copy leaves the first as instance and is never registered itself.
	/// </summary>
	void Awake()
	{
		if(instance)
		{
			print("Only one instance of the LightningController script in a scene is allowed");
			return;
		}
		instance = this;
	}
	
	/// <summary>
	/// Ends a running countdown without sending either callback, and clears the flag so the next
	/// run can send its almost-complete message.
	/// </summary>
	public static void stopLightning()
	{
		if(instance.hasLightning)
		{
			instance.hasLightning = false;
			instance.almostCompleteCallbackSent = false;
			iTween.Stop(instance.gameObject);

			instance.audio.Stop();
		}
	}
	
	public static void pauseLightning(bool status)
	{
		if(instance.hasLightning)
		{
			if(status)
			{	
				iTween.Pause(instance.gameObject, "value");

                instance.audio.Pause();
            }
			else
			{
				iTween.Resume(instance.gameObject, "value");
		
				// Play restarts the source's current clip, which by now is the loop clip.
				instance.audio.Play();
			}
		}
	}
	
	public static void gotLightning(string complete, string almostComplete, GameObject target)
	{
		if(! instance.hasLightning)
		{
            // Schedules the loop on the DSP clock to start 0.6 seconds before the begin one-shot
            // ends, so the two overlap with no gap.
            double flashLoopTime = AudioSettings.dspTime + instance.flashBeginSound.length - 0.6;

            instance.audio.loop = true;
            instance.audio.clip = instance.flashLoopSound;
		    instance.audio.PlayScheduled(flashLoopTime);
            instance.audio.PlayOneShot(instance.flashBeginSound, Mathf.Min(AudioListener.volume, 1));

			string characterId = Configuration.currentCharacterId();
			
			Hashtable data = CharacterData.BUGS_DATA[characterId] as Hashtable;	
			
			// A zero or negative bonus falls back to 1, so the duration is never zeroed.
			if((int)data["bonusFlash"] > 0)
			{
				instance.flashBonus = (int)data["bonusFlash"];	
			}
			else
			{
				instance.flashBonus = 1;	
			}

			instance.almostCompleteCallbackSent = false;
			
			instance.hasLightning = true;
			instance.completeCallback = complete;
			instance.almostCompleteCallback = almostComplete;
			instance.callbackTarget = target;
			
			// Counts from 1 up to the duration in seconds: upgrade level 2 with bonus 1 gives (8 +
			// 2*2)*1 = 12, counted over 12 seconds.
			iTween.ValueTo(instance.gameObject, 
					new Hashtable(){{"name", "lightningCountdown"},	// name of iTween instance
									{"from", 1},
									{"to", (BASE_LIGHTNING_TIME + (Configuration.upgrade("lightningDuration") * UPDATE_LIGHTNING_TIME))*instance.flashBonus},
									{"time", (BASE_LIGHTNING_TIME + (Configuration.upgrade("lightningDuration") * UPDATE_LIGHTNING_TIME))*instance.flashBonus}, // unit seconds
									{"delay", 0}, 
									{"easetype", "linear"}, 
									{"oncomplete", "onLightningTimerComplete"},
									{"oncompletetarget", instance.gameObject},
									{"onupdate", "onLightningTimerUpdate"}, 
									{"onupdatetarget", instance.gameObject}});
		}
	}
	
	private void onLightningTimerUpdate(int val)
	{
		// Recomputes the end value with the same formula as gotLightning, so both must change
		// together. For a 12-second run this fires at 10, about two seconds before the end. The
		// flag limits it to one send even if that value arrives on several updates.
		if(val == ((BASE_LIGHTNING_TIME + (Configuration.upgrade("lightningDuration") * UPDATE_LIGHTNING_TIME))*instance.flashBonus) - 2)
		{
			if(! almostCompleteCallbackSent)
			{
				callbackTarget.SendMessage(almostCompleteCallback);
				almostCompleteCallbackSent = true;
				instance.audio.Stop();
                instance.audio.PlayOneShot(instance.flashEndSound, Mathf.Min(AudioListener.volume, 1));
			}
		}
	}
	
	private void onLightningTimerComplete()
	{
		callbackTarget.SendMessage(completeCallback);
		instance.hasLightning = false;

		instance.audio.Stop();
	}
}
