/*
 * Reacts to shots: each hit calls OnHit and pushes any rigidbody away from the shooter, and a
 * damaging hit starts doExplode, which ignites once, waits explodeDelay, then calls OnKill.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("DudeWorld/Destructible (Explosive)")]
/** Ignites when shot, then explodes after a short delay.
 */
public class Explosive : Destructible {
	
	public GameObject igniteEffect;
	
	public float explodeDelay = 3f;
	
	private bool ignited;
	
	void OnShot(DamageEvent d) {
		OnHit();
		if(d.damage > 0) {
			StartCoroutine("doExplode");
		}
		
		if(rigidbody != null) {
			rigidbody.AddForce(100f * d.knockback * (transform.position - d.owner.transform.position).normalized);
		}
	}
	
	IEnumerator doExplode() {
		
		// Later damaging hits start doExplode again, but this flag keeps the countdown single.
		if(!ignited) {
			ignited = true;
			
			if(igniteEffect != null) {
				GameObject fx =
					Instantiate(igniteEffect, transform.position, transform.rotation) as GameObject;
				fx.transform.parent = transform;
			}
			
			yield return new WaitForSeconds(explodeDelay);
			OnKill ();


		}
	}
}
