/*
 * Cycles through the textures on each click, wrapping to index 0 after the last, and sends the
 * message with the argument at the same index when a recipient is set.
 */
using UnityEngine;

public class GUIToggleListButton : MonoBehaviour {
	
	public int currentTexture;
	public Texture2D[] textures;
	
	public Transform recipient;
	public string message;
	public string[] arguments;
	
	void Start() {
		guiTexture.texture = textures[currentTexture];
	}
	
	public void OnClicked() {
		
		
		currentTexture++;
		if (currentTexture >= textures.Length) {
			currentTexture = 0;
		}
		
		guiTexture.texture = textures[currentTexture];
		
		if (recipient != null)
			recipient.gameObject.SendMessage(message, arguments[currentTexture]);
	}
}
