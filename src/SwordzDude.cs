using UnityEngine;

// A sword fighter: its weapon, its state flags, its pockets, and the grab of the thing in reach.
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
	
	// True while a Book holds the player (between OnDisable and OnEnable).
	public bool isDisabled {
		get;
		private set;
	}
	
	private GameObject inReach;
	private GameObject held;
	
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
		Transform mount = animated.Find("weapon");
		if (mount == null) {
			mount = animated;
		}
		weapon.parent = mount;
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
	
	// The grab: SwordzPlayer calls Grab when Attack goes down and Release when it comes up.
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
