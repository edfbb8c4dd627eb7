using UnityEngine;

// The body of a player or an enemy: walks, gets pushed, turns, and slows down by its drag.
public class Dude : MonoBehaviour {
	public float moveSpeed = 5f;
	public float drag = 10f;
	public Vector3 velocity;
	public int team;
	
	private Vector3 rawMotion;
	
	public void AddForce(Vector3 force) {
		velocity += force;
	}
	
	// Direct motion at this velocity for the next physics step only.
	public void RawMotion(Vector3 v) {
		rawMotion += v;
	}
	
	public void Look(Vector3 dir) {
		dir.y = 0;
		if (dir.sqrMagnitude > 0.0001f) {
			transform.rotation = Quaternion.LookRotation(dir);
		}
	}
	
	void FixedUpdate() {
		float dt = Time.fixedDeltaTime;
		transform.position += (velocity + rawMotion) * dt;
		velocity *= Mathf.Max(0, 1 - drag * dt);
		rawMotion = Vector3.zero;
	}
	
	void OnTriggerEnter(Collider c) {
		SendMessage("OnBodyBulletEnter", c, SendMessageOptions.DontRequireReceiver);
	}
}
