using UnityEngine;

// One hit: what a Bullet carries to the thing it touches.
public class DamageEvent {
	public int damage;
	public float knockback;
	public int team;
	public GameObject owner;
	public GameObject victim;
}
