using UnityEngine;

// A hit in flight (a swing, a push): what it touches is shot, and its owner told.
public class Bullet : MonoBehaviour {
	public DamageEvent data;
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject == data.owner) {
			return;
		}
		data.victim = other.gameObject;
		other.gameObject.SendMessage("OnShot", data, SendMessageOptions.DontRequireReceiver);
		if (data.owner != null) {
			data.owner.SendMessage("OnShotHit", data, SendMessageOptions.DontRequireReceiver);
		}
	}
}
