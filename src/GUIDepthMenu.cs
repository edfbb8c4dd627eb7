/*
 * Trims a depth menu to the unlocked depths stored in player prefs and labels each remaining
 * button with the localized depth word and its number.
 */
using UnityEngine;

public class GUIDepthMenu : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		
		int maxLevel = PlayerPrefs.GetInt("unlocked_depth");
		if (maxLevel <= 0) {
			maxLevel = 1;
			PlayerPrefs.SetInt("unlocked_depth", 1);
		}
		
		string levelPath = "button_{0}"; 
		
		// Buttons are numbered 1 to 5; with maxLevel 3, button_5 and button_4 are destroyed.
		for (int i=5; i > maxLevel; i--) {
			Transform element = transform.Find(string.Format(levelPath, i));
			Object.Destroy(element.gameObject);
		}
			
		for (int i=1; i <= maxLevel; i++) {
			
			GameObject text = transform.Find(string.Format(levelPath, i) + "/text").gameObject;
			Localization.SetFont(text);
			string txt = string.Format("{0} {1}", Localization.Get("depth"), i);
			text.guiText.text = txt;
		}
	}
}
