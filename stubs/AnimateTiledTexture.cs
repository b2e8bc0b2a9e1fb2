// Small stand-in of the tiled-texture animation and trail-particle add-on scripts, written from how the game calls them.
using System.Collections.Generic;
using UnityEngine;

public class AnimateTiledTexture : MonoBehaviour
{
	public delegate void VoidEvent();

	public int columns = 2;
	public int rows = 1;
	public float framesPerSecond = 10f;
	public bool isPlaying;
	List<VoidEvent> callbacks = new List<VoidEvent>();
	float elapsed;

	public void RegisterCallback(VoidEvent callback) { callbacks.Add(callback); }

	public void UnRegisterCallback(VoidEvent callback) { callbacks.Remove(callback); }

	public void Play()
	{
		isPlaying = true;
		elapsed = 0f;
		showFrame(0);
	}

	void showFrame(int frame)
	{
		if (renderer != null)
			renderer.material.mainTextureOffset = new Vector2((float)(frame % columns) / columns, 1f - (float)(frame / columns + 1) / rows);
	}

	void Update()
	{
		if (!isPlaying)
			return;
		elapsed += Time.deltaTime;
		int frame = (int)(elapsed * framesPerSecond);
		if (frame < columns * rows) {
			showFrame(frame);
			return;
		}
		isPlaying = false;
		showFrame(0);
		foreach (VoidEvent callback in callbacks.ToArray())
			callback();
	}
}

public class ActivateTrailParticles : MonoBehaviour
{
	public void BeginSplineParticles()
	{
		foreach (ParticleEmitter emitter in GetComponentsInChildren<ParticleEmitter>(true))
			emitter.emit = true;
	}
}
