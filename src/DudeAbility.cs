using UnityEngine;

// Base of the dude's abilities (dodge, sprint, combo).
public class DudeAbility : MonoBehaviour {
	public int abilityLevel = 3;
	
	// Sent by SwordzDude when a weapon is equipped, with its swings.
	public virtual void OnLoadAbility(GameObject[] prefabs) {
	}
}
