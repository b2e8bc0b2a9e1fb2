using UnityEngine;

/// <summary>
/// An obstacle trigger: the player touching it dies with deathType, once until reset() re-arms it.
/// </summary>
public class CollisionObject : MonoBehaviour
{
	public DeathType deathType = DeathType.Collide;
	
	private bool hit;
	
	public void OnTriggerEnter(Collider other)
	{
		if(!hit && other.tag == "Player" && !LevelController.instance.character.GetComponent<Character>().dead)
		{
			hit = true;
			LevelController.instance.StartCoroutine(LevelController.instance.die(deathType));
		}
	}
	
	public void reset()
	{
		hit = false;
	}
}
