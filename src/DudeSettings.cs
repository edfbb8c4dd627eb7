using UnityEngine;

/// <summary>
/// Holds the colour scheme and weapon prefab name for a dude.
/// </summary>
public class DudeSettings : MonoBehaviour {
	
	/** Primary color scheme */
	public ColorSettings colors;
	
	/** Main weapon prefab name */
	public string weaponPrefab;
	
}
