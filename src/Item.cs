using UnityEngine;

// Something for sale in a shop, carried in an Inventory slot.
public class Item : MonoBehaviour
{
	public int cost;
	public string displayName;
	public Vector3 pickupRotation;
	public string itemType;
}
