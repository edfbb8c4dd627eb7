using UnityEngine;

// Health of a dude: hits (OnShot) take it, and at zero the dude dies once.
public class Damageable : MonoBehaviour {
	public int maxHealth = 20;
	
	private int health;
	// Health starts full on first use, which may come before Awake (Director.RespawnPlayer).
	private bool healthSet;
	private bool dead;
	private float invincibleUntil;
	
	public int Health {
		get { return GetHealth(); }
	}
	
	public int GetHealth() {
		if (!healthSet) {
			health = maxHealth;
			healthSet = true;
		}
		return health;
	}
	
	public void AddHealth(int amount) {
		health = Mathf.Min(GetHealth() + amount, maxHealth);
	}
	
	void doInvincible(float seconds) {
		invincibleUntil = Time.time + seconds;
	}
	
	void OnShot(DamageEvent e) {
		Dude dude = GetComponent(typeof(Dude)) as Dude;
		if (dead || Time.time < invincibleUntil || (dude != null && e.team == dude.team)) {
			return;
		}
		
		AddHealth(-e.damage);
		if (dude != null && e.owner != null) {
			Vector3 push = transform.position - e.owner.transform.position;
			push.y = 0;
			dude.AddForce(push.normalized * e.knockback);
		}
		e.victim = gameObject;
		
		Director director = Director.GetSingleton();
		if (director != null) {
			if (CompareTag("Player")) {
				director.gameObject.SendMessage("OnPlayerHit", e, SendMessageOptions.DontRequireReceiver);
			}
			if (e.owner != null && e.owner.CompareTag("Player")) {
				director.gameObject.SendMessage("OnDamageDealt", e, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		if (health <= 0) {
			Die(dude, director);
		}
	}
	
	void Die(Dude dude, Director director) {
		dead = true;
		if (director != null) {
			director.gameObject.SendMessage("OnDudeDeath", dude, SendMessageOptions.DontRequireReceiver);
		}
		// A player's DudeController leaves the corpse; anything else goes away now (out of the
		// Director's tag count) but lives on until the Director has counted the kill (0.5 s).
		SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
		if (GetComponent(typeof(DudeController)) == null) {
			gameObject.SetActiveRecursively(false);
			Destroy(gameObject, 1f);
		}
	}
}
