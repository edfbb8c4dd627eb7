/*
 * Heals a Player-tagged dude by healthRecharge on contact. A playerNum of 0 accepts any player,
 * and the powerup disappears only when it actually heals someone below maxHealth.
 */
using UnityEngine;

public class Powerup : MonoBehaviour
{
	public int playerNum = 0;
	public int healthRecharge = 10;
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			Dude guy = other.GetComponent(typeof(Dude)) as Dude;
			SwordzPlayer swordz = other.GetComponent(typeof(SwordzPlayer)) as SwordzPlayer;
			Damageable vic = other.GetComponent(typeof(Damageable)) as Damageable;
			
			if (guy != null)
			{
				if (playerNum == 0 || swordz.humanPlayer == playerNum)
				{
					if (vic.GetHealth() < vic.maxHealth)
					{
						vic.AddHealth(healthRecharge);
						Destroy(this.gameObject);
					}
				}
			}
		}
	}
}
