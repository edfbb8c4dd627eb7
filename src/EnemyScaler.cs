/*
 * Turns an enemy into a stronger variant when OnScale is called. Health, move speed, telegraph
 * rate, stun resistance and swing damage scale with eliteness, body parts can get a new material,
 * and the component then removes itself so the scaling is applied once.
 */
using UnityEngine;

[AddComponentMenu("DudeWorld/AI/Enemy Scaler")]
public class EnemyScaler : MonoBehaviour {
	public Material newMaterial;
	private SwordzDude swordz;
	private Dude dude;
	private Damageable damageable;
	public float eliteness = 1.0f;
	
	// static values
	private float scaleHP = 2.0f;
	private float scaleMoveSpeed = 1.5f;
	private float scaleTelegraph = 0.75f;
	private float scaleDamage = 2.0f;
	private float addStunResist = 1.0f;
    
    public void OnScale(){
		dude = GetComponent<Dude>();
		swordz = GetComponent<SwordzDude>();
		damageable = GetComponent<Damageable>();
		
		// update health
		damageable.maxHealth = (int)(damageable.maxHealth * eliteness * scaleHP);
		
		// update move speed
		dude.moveSpeed *= eliteness * scaleMoveSpeed;
		
		// update telegraph rate
		swordz.telegraphRate *= scaleTelegraph / eliteness;
		
		// update stun resist
		swordz.stunResistance += eliteness * addStunResist;
		
		// The damage factor is floored to an integer, so eliteness 1.0 doubles damage and 1.2
		// still gives floor(2.4) = 2.
		for(int i = 0; i < swordz.mainWeapon.swingDamage.Length; i++){
			swordz.mainWeapon.swingDamage[i] *= Mathf.FloorToInt(eliteness * scaleDamage);	
		}
		
		// update textures and colors
		if(newMaterial != null){
			string[] names = new string[]{
				"torso",
				"r_leg",
				"l_leg",
				"torso/l_forearm",
				"torso/r_forearm",
				"r_forearm"};
	        foreach(string name in names){
				Transform part = swordz.animated.FindChild(name);
				if(part != null){
					part.renderer.sharedMaterial = newMaterial;
				}
			}
		}
		Destroy(this);
    }
}
