/*
 * Runs the timed magnet power-up as a singleton, like the lightning controller but without audio.
 * gotMagnet starts an iTween value countdown sized by the magnetDuration upgrade and the
 * character's bonusMagnet. The update and complete handlers send the caller's named messages to
 * its target. hasMagnet blocks overlapping runs.
 */
using System.Collections;
using UnityEngine;

public class MagnetContoller : MonoBehaviour 
{
	private string completeCallback;
	private string almostCompleteCallback;
	
	private GameObject callbackTarget;
		
	public static MagnetContoller instance;
	
	public static int BASE_MAGNET_TIME = 8;
	public static int UPDATE_MAGNET_TIME = 2;
	
	private bool almostCompleteCallbackSent = false;
	
	public bool hasMagnet = false;
	
	private int magnetBonus = 1;
	
	void Awake()
	{
		if(instance)
		{
			print("Only one instance of the MagnetContoller script in a scene is allowed");
			return;
		}
		instance = this;
	}
	
	
	
	/// <summary>
	/// Cancels the countdown with no callbacks and re-arms the almost-complete message.
	/// </summary>
	public static void stopMagnet()
	{
		if(instance.hasMagnet)
		{
			instance.hasMagnet = false;
			instance.almostCompleteCallbackSent = false;
			iTween.Stop(instance.gameObject);
		}
	}
	
	public static void pauseMagnet(bool status)
	{
		if(instance.hasMagnet)
		{
			if(status)
			{	
				iTween.Pause(instance.gameObject, "value");
			}
			else
			{
				iTween.Resume(instance.gameObject, "value");
			}
		}
	}
	
	public static void gotMagnet(string complete, string almostComplete, GameObject target)
	{
		if(! instance.hasMagnet)
		{
			string characterId = Configuration.currentCharacterId();
			
			Hashtable data = CharacterData.BUGS_DATA[characterId] as Hashtable;	
			
			// A non-positive bonus becomes 1.
			if((int)data["bonusMagnet"] > 0)
			{
				instance.magnetBonus = (int)data["bonusMagnet"];	
			}
			else
			{
				instance.magnetBonus = 1;	
			}
			
			instance.almostCompleteCallbackSent = false;
			
			instance.hasMagnet = true;
			instance.completeCallback = complete;
			instance.almostCompleteCallback = almostComplete;
			instance.callbackTarget = target;
			
			// Upgrade level 1 with bonus 2 gives (8 + 1*2)*2 = 20, so the tween counts from 1 to
			// 20 over 20 seconds.
			iTween.ValueTo(instance.gameObject, 
					new Hashtable(){{"name", "magnetCountdown"},	// name of iTween instance
									{"from", 1},
									{"to", (BASE_MAGNET_TIME + (Configuration.upgrade("magnetDuration") * UPDATE_MAGNET_TIME))*instance.magnetBonus},
									{"time", (BASE_MAGNET_TIME + (Configuration.upgrade("magnetDuration") * UPDATE_MAGNET_TIME))*instance.magnetBonus}, // unit seconds
									{"delay", 0}, 
									{"easetype", "linear"}, 
									{"oncomplete", "onMagnetTimerComplete"},
									{"oncompletetarget", instance.gameObject},
									{"onupdate", "onMagnetTimerUpdate"}, 
									{"onupdatetarget", instance.gameObject}});
		}
	}
	
	private void onMagnetTimerUpdate(int val)
	{
		// Must match the formula in gotMagnet. For the 20-second run it fires once when the value
		// reaches 18.
		if(val == ((BASE_MAGNET_TIME + (Configuration.upgrade("magnetDuration") * UPDATE_MAGNET_TIME))*instance.magnetBonus) - 2)
		{
			if(! almostCompleteCallbackSent)
			{
				callbackTarget.SendMessage(almostCompleteCallback);
				almostCompleteCallbackSent = true;
			}
		}
	}
	
	private void onMagnetTimerComplete()
	{
		// almostCompleteCallbackSent is only cleared by gotMagnet or stopMagnet.
		callbackTarget.SendMessage(completeCallback);
		instance.hasMagnet = false;
	}
}
