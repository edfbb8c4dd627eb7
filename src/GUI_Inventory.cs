/*
 * Updates inventory and equipment slot icons under this object, loading each icon texture from
 * Resources/Icons by name and falling back to Icons/null when it is missing.
 */
using UnityEngine;
using Urverden.Data;

public class GUI_Inventory : MonoBehaviour {
	
	public void OnEquipmentChange(Inventory inventory) {
		
		if (inventory.slots != null) {
			// Slots 0 to 3 map to child paths slot_1 to slot_4; an empty slot clears its icon.
			for (int i=0; i <= 3; i++) {
				
				string icon_name = null;
				if (inventory.slots[i] != null) {
					icon_name = inventory.slots[i].itemType;
				}
				SetIcon(string.Format("inventory/slot_{0}/item", i + 1), icon_name);
				
			}
		}
		
	}
	
	public void OnEquipmentChange(CharacterData data) {
		if (data.equipped != null) {
			for (int i=0; i <= 2; i++) {
				SetIcon(string.Format("equip/slot_{0}/item", i + 1), data.equipped[i]);
			}
		}
		// After the loop, equip slot 2 is redrawn in black with the first equipped item's icon,
		// replacing what index 1 set there.
		if (data.equipped != null && data.equipped[0] != null)
			SetIcon("equip/slot_2/item", data.equipped[0], Color.black);
	}


	public void SetIcon(string location, string icon_name) {
		
		SetIcon(location, icon_name, Color.gray);
		
	}
	public void SetIcon(string location, string icon_name, Color color) {
		
		Transform transform = this.transform.Find(location);
		
		if (! string.IsNullOrEmpty(icon_name)) {
			Texture2D texture = Resources.Load("Icons/"+icon_name) as Texture2D;
		
			if (texture == null) {
				texture = Resources.Load("Icons/null") as Texture2D;
			}
				
		    transform.guiTexture.texture = texture;
			transform.guiTexture.color = color;
		} else {
			transform.guiTexture.texture = null;
		}
	}
}
