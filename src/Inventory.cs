using UnityEngine;

// The items a dude carries.
public class Inventory : MonoBehaviour {
	public Item[] slots = new Item[4];
}
