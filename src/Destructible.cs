using UnityEngine;

// A breakable scene object (a barrel): reacts to hits, and goes away when killed.
public class Destructible : MonoBehaviour {
	
	public void OnHit() {
		if (audio != null) {
			audio.Play();
		}
	}
	
	public void OnKill() {
		Destroy(gameObject);
	}
}
