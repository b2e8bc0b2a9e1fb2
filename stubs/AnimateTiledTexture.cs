// Small stand-in of the tiled-texture animation add-on script, written from how the game calls it.
using System.Collections.Generic;
using UnityEngine;

// Play runs one pass of two frames at ten frames a second (nothing is drawn), then tells the callbacks.
public class AnimateTiledTexture : MonoBehaviour
{
	public delegate void VoidEvent();

	public bool isPlaying;
	List<VoidEvent> callbacks = new List<VoidEvent>();
	float elapsed;

	public void RegisterCallback(VoidEvent callback) { callbacks.Add(callback); }

	public void UnRegisterCallback(VoidEvent callback) { callbacks.Remove(callback); }

	public void Play()
	{
		isPlaying = true;
		elapsed = 0f;
	}

	void Update()
	{
		if (!isPlaying)
			return;
		elapsed += Time.deltaTime;
		if ((int)(elapsed * 10f) < 2)
			return;
		isPlaying = false;
		foreach (VoidEvent callback in callbacks.ToArray())
			callback();
	}
}
