using UnityEngine;

/// <summary>
/// Holds a pickup's trail effect; BeginSplineParticles switches on every particle emitter below it,
/// inactive ones included.
/// </summary>
public class ActivateTrailParticles : MonoBehaviour
{
	public void BeginSplineParticles()
	{
		foreach (ParticleEmitter emitter in GetComponentsInChildren<ParticleEmitter>(true))
			emitter.emit = true;
	}
}
