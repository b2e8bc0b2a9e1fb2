/*
 * Every public call goes through play, which does nothing when there is no instance or sound is
 * off; only then does it ask the selector for the clip. The bug clips take their array slot from
 * the character id.
 */
using UnityEngine;
using System;

/// <summary>
/// Sound effects of the game scene, played one-shot on this object's AudioSource while sound is on;
/// bug clips per character (bug1..bug3).
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager instance;
	
	public AudioClip hit, fall, button, endGame, greenCherry, melon, magnet, movementLeftRight;
	public AudioClip[] bugHit = new AudioClip[3];
	public AudioClip[] bugHappy = new AudioClip[3];
	
	void Awake()
	{
		if(instance)
		{
			print("Only one instance of the SoundManager script in a scene is allowed");
			return;
		}
		instance = this;
	}
	
	private static void play(Func<SoundManager, AudioClip> clip)
	{
		// The selector runs only after this check, so the clip lookup and the id parse in bug
		// happen only when a sound will play.
		if(instance && Configuration.soundIsOn())
			instance.audio.PlayOneShot(clip(instance));
	}
	
	private static int bug(string characterId)
	{
		// Drops the first three characters and counts from 1: bug1 gives 0 and bug3 gives 2. An id
		// with no number at that point throws from int.Parse.
		return int.Parse(characterId.Substring(3)) - 1;
	}
	
	public static void playHit() { play(s => s.hit); }
	public static void playFall() { play(s => s.fall); }
	public static void playButton() { play(s => s.button); }
	public static void playEndGame() { play(s => s.endGame); }
	public static void playGreenCherry() { play(s => s.greenCherry); }
	public static void playMelon() { play(s => s.melon); }
	public static void playMagnet() { play(s => s.magnet); }
	public static void playMovementLeftRight() { play(s => s.movementLeftRight); }
	public static void playBugHit(string characterId) { play(s => s.bugHit[bug(characterId)]); }
	public static void playBugHappy(string characterId) { play(s => s.bugHappy[bug(characterId)]); }
}
