/*
 * Presents an Item as a world pickup. Start finds or spawns the item, parents it under the
 * "graphics" child, labels it with its localized name and cost, and turns the pickup to the
 * camera's yaw. OnGrabbed charges Director tokens when the item has a cost, then hands the item to
 * a SwordzDude and removes the pickup.
 */
using UnityEngine;

public class ItemPickup : MonoBehaviour
{
	public GameObject itemPrefab;
	public GameObject pickupEffect;
	
	private TextMesh label;
	private Item item;
	
	void Start()
	{
		label = GetComponentInChildren(typeof(TextMesh)) as TextMesh;
		
		item = GetComponentInChildren<Item>();
		
		// An Item already under the pickup wins over itemPrefab; a spawned copy has its "(Clone)"
		// suffix removed.
		if (item == null && itemPrefab != null)
		{
			GameObject newItem = Instantiate(itemPrefab, this.transform.position, Quaternion.identity) as GameObject;
			newItem.name = newItem.name.Replace("(Clone)", string.Empty);
			item = newItem.GetComponent<Item>();
		}
		
		// In arcade mode every item is free.
		if (Director.GetSingleton().arcade && item != null)
		{
			item.cost = 0;
		}
		
		if (item != null)
			OnSetItem(item);
		
		Localization.SetFont(label.gameObject);
		
		if (item == null)
		{
			this.label.text = "Item Pickup";
		}
		else
		{
			this.label.text = Localization.Get(item.displayName);
		}
		
		if (item != null && item.cost > 0)
		{
			// The "gold" translation is a format string whose {0} receives a line break plus the
			// cost, so the cost shows on its own line.
			this.label.text += string.Format(Localization.Get("gold"), "\n"+item.cost);
		}
		
		this.transform.eulerAngles = new Vector3(0, Camera.main.transform.eulerAngles.y, 0);
	}
	
	void OnSetItem(Item newItem)
	{
		item = newItem;
		item.transform.parent = this.transform.Find("graphics");
		item.transform.localPosition = Vector3.zero;
		item.transform.localRotation = Quaternion.identity;
		
		// A zero pickupRotation keeps the identity rotation set just above.
		if (item.pickupRotation != Vector3.zero)
		{
			item.transform.localRotation = Quaternion.Euler(item.pickupRotation);
		}
	}
	
	void OnGrabbed(Dude dude)
	{
		// Grab success is reported before any check, so it is sent even when the grabber is no
		// SwordzDude or cannot pay.
		dude.SendMessage("OnGrabSuccess", this.gameObject);
		
		SwordzDude guy = dude.GetComponent(typeof(SwordzDude)) as SwordzDude;
		
		if (guy == null || item == null)
		{
			return;
		}
		
		if (item.cost > 0)
		{
			Director director = Director.GetSingleton();
			
			// With too few tokens the method returns early, leaving both the pickup and the tokens
			// untouched.
			if (director.tokens >= item.cost)
			{
				director.AddTokens(-item.cost);
			}
			else
			{
				return;
			}
		}
		
		Debug.Log("Picking up a "+item.displayName);
		
		guy.OnPickup(item.transform);
		
		if (pickupEffect != null)
		{
			Object.Instantiate(pickupEffect, this.transform.position, this.transform.rotation);
		}
		
		Destroy(this.gameObject);
	}
}
