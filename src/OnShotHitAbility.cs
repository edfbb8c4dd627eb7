/*
 * When a shot hits an EnemyMob-tagged victim, sends the Director a separate OnDamageDealt event
 * that carries only extraWrath damage.
 */
using UnityEngine;

[AddComponentMenu("DudeWorld/Ability : Coins On Hit")]
public class OnShotHitAbility : MonoBehaviour
{
	public float coinChance = 0.5f;
	public int extraWrath = 10;
	
	void Start()
	{
		
	}
	
	void OnShotHit(DamageEvent data)
	{
		if (data != null && data.victim != null)
		{
			if (data.victim.CompareTag("EnemyMob"))
			{
				DamageEvent extraDamage = new DamageEvent();
				extraDamage.damage = extraWrath;
				
				Director.GetSingleton().SendMessage("OnDamageDealt", extraDamage);
			}
		}
	}
}
