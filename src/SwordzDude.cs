using System.Collections;
using UnityEngine;

// A sword fighter: its weapon and its combo of swings, its state flags, its pockets, and the grab of
// the thing in reach.
public class SwordzDude : MonoBehaviour {
	
	[System.Serializable]
	public class Status {
		public bool dodging;
		public bool dodgingRecovery;
		public bool blocking;
		public bool attacking;
		public bool running;
	}
	
	public Status status = new Status();
	public Transform animated;
	public MeleeWeapon mainWeapon;
	public GameObject startingWeaponPrefab;
	public float telegraphRate = 1f;
	public float stunResistance = 0f;
	// How long one swing of the combo lasts, and how long after it the next press still follows on.
	public float swingTime = 0.3f;
	public float comboTime = 0.5f;
	
	// True while a Book holds the player (between OnDisable and OnEnable).
	public bool isDisabled {
		get;
		private set;
	}
	
	private GameObject inReach;
	private GameObject held;
	
	private int nextSwing;
	private bool swingPressed;
	private float lastSwingEnd;
	
	void Start() {
		// Director may have equipped one already.
		if (mainWeapon == null && startingWeaponPrefab != null) {
			EquipWeaponPrefab(startingWeaponPrefab);
		}
	}
	
	void Update() {
		if (held != null) {
			held.SendMessage("OnCharge", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void EquipWeaponPrefab(GameObject prefab) {
		if (mainWeapon != null) {
			Destroy(mainWeapon.gameObject);
		}
		GameObject weapon = (GameObject) Instantiate(prefab);
		EquipWeapon(weapon.transform);
	}
	
	public void EquipWeapon(Transform weapon) {
		weapon.parent = animated.Find("weapon");
		weapon.localPosition = Vector3.zero;
		weapon.localRotation = Quaternion.identity;
		weapon.gameObject.SetActive(true);
		mainWeapon = weapon.GetComponent(typeof(MeleeWeapon)) as MeleeWeapon;
		SendMessage("OnLoadAbility", mainWeapon.swingPrefabs, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnDisarm(Vector3 pos) {
		if (mainWeapon == null) {
			return;
		}
		mainWeapon.transform.parent = null;
		mainWeapon.transform.position = pos;
		mainWeapon = null;
	}
	
	void ResetAnimation() {
		animated.animation.Play("bjorn_idle");
	}
	
	public void OnPickup(Transform item) {
		Inventory inventory = GetComponent(typeof(Inventory)) as Inventory;
		// The first free slot; with none free, the last one is replaced.
		int i = 0;
		while (i < inventory.slots.Length - 1 && inventory.slots[i] != null) {
			i++;
		}
		if (inventory.slots[i] != null) {
			Destroy(inventory.slots[i].gameObject);
		}
		inventory.slots[i] = item.GetComponent(typeof(Item)) as Item;
		
		item.parent = transform;
		item.localPosition = Vector3.zero;
		item.gameObject.SetActiveRecursively(false);
		
		GUI_Inventory gui = FindObjectOfType(typeof(GUI_Inventory)) as GUI_Inventory;
		if (gui != null) {
			gui.OnEquipmentChange(inventory);
		}
	}
	
	public void OnBlock() {
		status.blocking = true;
	}
	
	public void OnBlockEnd() {
		status.blocking = false;
	}
	
	void OnDisable() {
		isDisabled = true;
	}
	
	void OnEnable() {
		isDisabled = false;
	}
	
	// The grab: SwordzPlayer calls Grab when Attack goes down (a swing if nothing takes it) and
	// Release when it comes up.
	void OnTriggerEnter(Collider other) {
		inReach = other.gameObject;
	}
	
	void OnTriggerExit(Collider other) {
		if (other.gameObject == inReach) {
			inReach = null;
		}
	}
	
	public void Grab() {
		if (inReach != null) {
			// A receiver that accepts answers OnGrabSuccess.
			inReach.SendMessage("OnGrabbed", GetComponent(typeof(Dude)) as Dude, SendMessageOptions.DontRequireReceiver);
		}
		// Nothing took the grab: the press is a swing.
		if (held == null) {
			Attack();
		}
	}
	
	// A press during a swing or a dodge is kept for when it ends.
	public void Attack() {
		if (status.attacking || status.dodging) {
			swingPressed = true;
		} else {
			StartCoroutine(Swing());
		}
	}
	
	// Sent by DodgeAbility when the dodge ends.
	void OnFollowUp() {
		if (swingPressed) {
			swingPressed = false;
			Attack();
		}
	}
	
	IEnumerator Swing() {
		// After the last swing, or a pause without presses, the combo starts over.
		if (nextSwing >= mainWeapon.swingPrefabs.Length || Time.time - lastSwingEnd > comboTime) {
			nextSwing = 0;
		}
		status.attacking = true;
		GameObject swing = (GameObject) Instantiate(mainWeapon.swingPrefabs[nextSwing], transform.position, transform.rotation);
		Destroy(swing, swingTime);
		Bullet bullet = swing.GetComponent(typeof(Bullet)) as Bullet;
		bullet.data = new DamageEvent();
		bullet.data.damage = mainWeapon.swingDamage[nextSwing];
		bullet.data.team = (GetComponent(typeof(Dude)) as Dude).team;
		bullet.data.owner = gameObject;
		nextSwing++;
		
		yield return new WaitForSeconds(swingTime);
		status.attacking = false;
		lastSwingEnd = Time.time;
		if (!status.dodging) {
			OnFollowUp();
		}
	}
	
	void OnGrabSuccess(GameObject obj) {
		held = obj;
	}
	
	public void Release() {
		if (held != null) {
			held.SendMessage("OnGrabEnd", SendMessageOptions.DontRequireReceiver);
		}
		OnGrabEnd();
	}
	
	void OnGrabEnd() {
		held = null;
	}
}
