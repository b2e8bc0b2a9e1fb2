using UnityEngine;

/// <summary>
/// A red or yellow cherry pickup: counted once when the player touches it; flies to the character
/// while the magnet is on.
/// </summary>
public class Cherry : MonoBehaviour
{
	public CherryType type;
	
	private const float MAGNET_RANGE = 3f;
	private const float MAGNET_SPEED = 25f;
	
	private bool pulled;
	
	void Update()
	{
		GameObject character = LevelController.instance.character;
		if(!pulled && character.GetComponent<Character>().gotMagnet && Vector3.Distance(transform.position, character.transform.position) < MAGNET_RANGE)
			pulled = true;
		if(pulled)
			transform.position = Vector3.MoveTowards(transform.position, character.transform.position + Vector3.up * 0.25f, MAGNET_SPEED * Time.deltaTime);
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			collider.enabled = false;
			int amount = 1;
			if(type == CherryType.YELLOW)
				amount += Configuration.upgrade("yellowCherryAmount") * PowerUp.UPDATE_YELLOW_CHERRY_AMOUNT;
			LevelController.instance.gotCherry(amount, type);
			Destroy(gameObject);
		}
	}
}
