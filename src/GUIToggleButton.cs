using UnityEngine;

public class GUIToggleButton : MonoBehaviour {
	
	public Texture2D onTexture;
	public Texture2D offTexture;
	public bool toggled;
	
	public bool isToggled {
		// gets kinda recursive so it might better to set toggled directly, sometimes..
		// but now bool state is always consistent and texture is always shown
		get { return toggled; }
		// Setting the value also swaps the texture, so state and image never drift apart.
		set { 
			toggled = value;
			if (toggled) {
				guiTexture.texture = onTexture;	
			} else {
				guiTexture.texture = offTexture;
			}
		}
	}
	
	void Start() {
		// Applies the inspector value so the texture matches at load.
		isToggled = toggled;
	}
	
	public void OnClicked() {
		if (isToggled) {
			isToggled = false;
		} else {
			isToggled = true;
		}
	}
}
