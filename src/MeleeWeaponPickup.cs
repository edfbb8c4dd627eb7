/*
 * Presents a MeleeWeapon as a free world pickup. Start finds or spawns the weapon, parents it
 * under "graphics" and labels it with the localized weapon name. On grab by a SwordzDude, it hides
 * the weapon trail, sends OnDisarm with the pickup position, then EquipWeapon with the weapon
 * transform, and removes the pickup.
 */
using UnityEngine;

public class MeleeWeaponPickup : MonoBehaviour
{
	public GameObject weaponPrefab;
	
	private TextMesh label;
	private MeleeWeapon meleeWeapon;
	
	void Start()
	{
		label = GetComponentInChildren(typeof(TextMesh)) as TextMesh;
		meleeWeapon = GetComponentInChildren(typeof(MeleeWeapon)) as MeleeWeapon;
		
		// A weapon already under the pickup wins over weaponPrefab.
		if (meleeWeapon == null && weaponPrefab != null)
		{
			GameObject newWeapon = Instantiate(weaponPrefab, this.transform.position, Quaternion.identity) as GameObject;
			meleeWeapon = newWeapon.GetComponent(typeof(MeleeWeapon)) as MeleeWeapon;
		}
		
		if (meleeWeapon != null)
			OnSetWeapon(meleeWeapon);
		
		Localization.SetFont(label.gameObject);
		if (meleeWeapon == null)
		{
			this.label.text = "Weapon Pickup";
		}
		else
		{
			this.label.text = Localization.Get(meleeWeapon.weaponName);
		}
		
		this.transform.eulerAngles = new Vector3(0, Camera.main.transform.eulerAngles.y, 0);
	}
	
	void OnSetWeapon(MeleeWeapon waffe)
	{
		meleeWeapon = waffe;
		waffe.transform.parent = this.transform.Find("graphics");
		waffe.transform.localPosition = Vector3.zero;
		waffe.transform.localRotation = Quaternion.identity;
	}
	
	void OnGrabbed(Dude dude)
	{
		dude.SendMessage("OnGrabSuccess", this.gameObject);
		
		SwordzDude guy = dude.GetComponent(typeof(SwordzDude)) as SwordzDude;
		
		if (guy == null || meleeWeapon == null)
		{
			return;
		}
		
		Debug.Log("Picking up a "+meleeWeapon.weaponName);
		
		meleeWeapon.trail.gameObject.SetActive(false);
		
		// OnDisarm goes out before EquipWeapon, and both are sent to the grabber's GameObject.
		guy.gameObject.SendMessage("OnDisarm", this.transform.position);
		guy.gameObject.SendMessage("EquipWeapon", meleeWeapon.transform);
		
		Destroy(this.gameObject);
	}
}
