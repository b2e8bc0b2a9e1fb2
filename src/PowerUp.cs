/*
 * Collectible power-up. When the player touches it, it plays its pickup effect, tells the
 * LevelController, applies its type's effect, and destroys itself. The string constants match the
 * names Module spawns.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour 
{
	public enum PowerUpType {GREEN_CHERRY, MAGNET, MELON, FLASH};

	public const string GREEN_CHERRY = "greenCherry";
	public const string MAGNET = "magnet";
	public const string MELON = "melon";
	public const string FLASH = "flash";
	
	public PowerUpType powerUpType;
	
	public static int BASE_GREEN_CHERRY_AMOUNT = 20;
	public static int UPDATE_DISTANCE_BEFORE_YELLOW = 100;
	public static int UPDATE_YELLOW_CHERRY_AMOUNT = 1;
	public static int UPDATE_SAVE_ME_COST = 1;
	
	public static string[] POWERUPS = {GREEN_CHERRY, MAGNET, MELON, FLASH};
	
	public ParticleEmitter particleStay;
	public ParticleEmitter particleGet;
	public ActivateTrailParticles trailsGet;
public void OnTriggerEnter(Collider collider)
{
	if(collider.gameObject.tag == "Player")
	{
		// Disabled at once so the same pickup cannot trigger twice before Destroy.
		gameObject.collider.enabled = false;
		particleStay.emit = false;
		if(particleGet != null)
		{
			// The effect is detached so it keeps playing after this object is destroyed.
			particleGet.transform.parent = null;
			particleGet.Emit();
		}
		else if(trailsGet != null)
		{
			trailsGet.transform.parent = null;
			trailsGet.BeginSplineParticles();
		}
		GameObject go = GameObject.Find("GameMainScript");
			LevelController lvlController = go.GetComponent<LevelController>();
			lvlController.gotPowerUp();
			
			if(Configuration.vibration())
			{
				Handheld.Vibrate();	
			}
			
			switch(this.powerUpType)
			{
				case PowerUpType.GREEN_CHERRY:
					// Upgrade level 2 grants 20 * 3 = 60 green cherries.
					lvlController.gotCherry(BASE_GREEN_CHERRY_AMOUNT * (Configuration.upgrade("greenCherryAmount") + 1), CherryType.GREEN);
					break;
				case PowerUpType.FLASH:
					print("got flash");
					// Flash is stored as a count for later use, not started here.
					Configuration.lightnings(Configuration.lightnings() + 1);
					break;
				case PowerUpType.MAGNET:
					lvlController.gotMagnet();
					break;
				case PowerUpType.MELON:
					lvlController.gotMelon(1);
					break;
					
			}
			
		Destroy(gameObject);
	}
}

}
