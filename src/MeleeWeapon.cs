using UnityEngine;

// A sword: its name, its swings with their damage, and its trail.
public class MeleeWeapon : MonoBehaviour
{
	public string weaponName;
	public GameObject[] swingPrefabs;
	public int[] swingDamage;
	public Transform trail;
}
