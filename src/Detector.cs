/*
 * Keeps the colliders inside this object's trigger, except its parent's, and on each read of
 * target returns the nearest by squared distance, or null when none are inside.
 */
using UnityEngine;
using System.Collections.Generic;

// On a child of a dude: the nearest of the things inside its trigger.
public class Detector : MonoBehaviour {
	
	private List<Transform> inside = new List<Transform>();
	
	public Transform target {
		get {
			// Entries destroyed while inside compare equal to null and are dropped here before the
			// search.
			inside.RemoveAll(t => t == null);
			Transform nearest = null;
			float best = float.MaxValue;
			foreach (Transform t in inside) {
				float d = (t.position - transform.position).sqrMagnitude;
				if (d < best) {
					best = d;
					nearest = t;
				}
			}
			return nearest;
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.transform != transform.parent && !inside.Contains(other.transform)) {
			inside.Add(other.transform);
		}
	}
	
	void OnTriggerExit(Collider other) {
		inside.Remove(other.transform);
	}
}
