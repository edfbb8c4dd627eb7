/*
 * Lets a character dash forward on request: OnDodge starts the doDodge coroutine, which sets the
 * shared status.dodging flag, plays the clip and cuts move speed, then after dodgeTime switches to
 * status.dodgingRecovery and finally restores speed. FixedUpdate reads those flags each physics
 * step to push the character, and OnBodyBulletEnter turns contacts during the dodge into damage or
 * an early stop.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("DudeWorld/Ability : Dodge")]
public class DodgeAbility : DudeAbility
{
	
	public GameObject dodgeEffect;
	public AudioClip dodgeSound;
	
	public string dodgeAnimation = "bjorn_dodge";
	
	public float dodgeForce = 800f;
	public float dodgeTime = 0.3f;
	public float dodgeRecovery = 0.5f;
	public int pushDamage;
	public float pushForce = 8f;
	
	public bool stopOnCollide = false;
	public GameObject stopBullet;
	
	public bool passThroughDudes = false;
	
	public bool noInertia = false;
	
	private float dodgeControl = 0.5f;
	
	private Dude dude;
	private SwordzDude swordzDude;
	private Detector detector;
	
	private GameObject recoveryEffect;
	
	
	private float originalSpeed;
	
	private float dodgeStartTime, dodgeRecoveryStartTime;
	
	
	/// <summary>
	/// Without both Dude and SwordzDude the component disables itself, so the rest can assume they
	/// exist; originalSpeed is cached here as the baseline every later speed change returns to.
	/// </summary>
	void Awake()
	{
		dude = GetComponent(typeof(Dude)) as Dude;
		swordzDude = GetComponent(typeof(SwordzDude)) as SwordzDude;
		detector = gameObject.GetComponentInChildren(typeof(Detector)) as Detector;
		
		recoveryEffect = Resources.Load("Effects/effect_dodgeRecovery") as GameObject;
		
		if(dude == null || swordzDude == null) {
			enabled = false;
		} else {
			originalSpeed = dude.moveSpeed;
		}
	}
	
	/** Apply the dodge force continuously. */
	void FixedUpdate()
	{
		
		float t;
		if(swordzDude.status.dodging) {
			
			// t runs from 0 to 1 across the dodge; with dodgeTime 0.3, a step 0.15 s in gives t =
			// 0.5 for the curve lookups.
			t = (Time.fixedTime - dodgeStartTime) / dodgeTime;
			float f = dodgeForce / dodgeTime;
			if(noInertia) {
				// dm scales speed down as drag rises: drag 10 gives 1, drag 20 gives 0.5.
				float dm = (1 - ((dude.drag - 10) / 20));
				float s = (originalSpeed * 2.5f) * CombatSettings.data.dodgeWalkSpeedCurve.Evaluate(t);
				s *= dm;
				dude.RawMotion( s * transform.forward);
			} else {
				// With the defaults, 800 / 0.3 * 0.004 is about 10.7 per step before the curve
				// factor; y is zeroed so the push stays horizontal.
				f *= 0.004f * CombatSettings.data.dodgeForceCurve.Evaluate(t);
				Vector3 force = f * dude.transform.forward;
				force.y = 0;
				dude.AddForce(force);
			}
		} else if(swordzDude.status.dodgingRecovery) {
			t = (Time.fixedTime - dodgeRecoveryStartTime) / dodgeRecovery;
			
			// Mathf.Lerp clamps t, so speed climbs from half to full over dodgeRecovery and then
			// holds there.
			dude.moveSpeed = Mathf.Lerp(originalSpeed * 0.5f, originalSpeed, t);
		}
			

	}
	
	
	/** Start dodging - call from player input. */
	public void OnDodge()
	{
		// A dodge can't start during recovery, and a request while already dodging is ignored
		// rather than restarting the coroutine.
		if(swordzDude == null || swordzDude.isDisabled || swordzDude.status.dodgingRecovery) {
			return;
		}
		
		
		if(swordzDude.status.blocking) {
			swordzDude.OnBlockEnd();
		}
		
		if(!swordzDude.status.dodging) {
			StartCoroutine("doDodge");
		}
	}
	
	/** Actual dodge process. */
	private IEnumerator doDodge()
	{

		
		if(stopOnCollide && detector != null && detector.target != null) {
			dude.Look(detector.target.position - transform.position);
		}
		
		if(stopOnCollide) {
			swordzDude.OnBlock();
		}
		
		if(passThroughDudes) {
			gameObject.layer = 9;
		}
		
		
		

		Transform weaponTrail = swordzDude.mainWeapon.trail;
		if(pushDamage > 0 && weaponTrail != null) {
			weaponTrail.gameObject.active = true;
		}
		
		Instantiate(dodgeEffect,
			transform.position - new Vector3(0, 0.5f, 0),
			transform.rotation);
		
		AnimationState dodgeClip = swordzDude.animated.animation[dodgeAnimation];
		// The clip speed is scaled so the animation lasts dodgeTime.
		dodgeClip.speed = Utils.ScaleAnimationSpeed(dodgeClip, dodgeTime);
		swordzDude.animated.animation.Play(dodgeAnimation);
		
		if(noInertia) {
			dude.moveSpeed = 0f;
		} else {
			dude.moveSpeed = originalSpeed * dodgeControl;
		}

		dodgeStartTime = Time.fixedTime;
		swordzDude.status.dodging = true;
		
		if(dodgeSound != null) {
			audio.PlayOneShot(dodgeSound);
		}
		
		yield return new WaitForSeconds(dodgeTime);
		
		swordzDude.status.dodging = false;
		
		if(!swordzDude.status.attacking) {
			swordzDude.SendMessage("ResetAnimation");
		}
		
		if(passThroughDudes) {
			gameObject.layer = 8;
		}
		
		swordzDude.status.dodgingRecovery = true;
		dodgeRecoveryStartTime = Time.fixedTime;
		
		
		if(stopOnCollide) {
			swordzDude.OnBlockEnd();
		}
		
		GameObject fx = null;
		
				
		if(pushDamage > 0 && weaponTrail != null) {
			weaponTrail.gameObject.active = false;
		}
		
		swordzDude.SendMessage("OnFollowUp");
		
		
		
		yield return new WaitForSeconds(dodgeRecovery);
		swordzDude.status.dodgingRecovery = false;
		dude.moveSpeed = originalSpeed;
		
		if(fx != null) {
			Destroy(fx);
		}
		
	}
	
	/** When a bullet hits you while dodging, stop the dodge. */
	void OnBodyBulletEnter(Collider c)
	{
		GameObject bullet = c.gameObject;
		if(swordzDude != null && swordzDude.status.dodging) {
			DamageEvent e = new DamageEvent();
			e.damage = pushDamage;
			e.team = dude.team;
			e.owner = gameObject;
			e.knockback = pushForce;
			
			// Against a Dudes-layer contact with stopOnCollide, the damage rides on a spawned
			// stopBullet and the dodge ends; any other contact receives the damage directly
			// through OnShot.
			if(stopOnCollide && bullet.layer == LayerMask.NameToLayer("Dudes")) {
			
			
				// spawn stop
				Vector3 currentPos = transform.position + (transform.forward * 0.5f);
				GameObject sb = Instantiate(stopBullet, currentPos, transform.rotation) as GameObject;
				Bullet b = sb.GetComponent(typeof(Bullet)) as Bullet;
				b.data = e;
			
				StartCoroutine(OnStopDodge());
				
			} else {
				bullet.SendMessage("OnShot", e, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	private IEnumerator OnStopDodge()
	{
		// doDodge keeps running after this early stop, so recovery still begins when its dodgeTime
		// wait ends.
		yield return new WaitForSeconds(0.01f);
		swordzDude.status.dodging = false;
		swordzDude.animated.animation.Rewind();
		dude.velocity = Vector3.zero;
		dude.moveSpeed = originalSpeed;
		swordzDude.OnBlockEnd();
	}
}
