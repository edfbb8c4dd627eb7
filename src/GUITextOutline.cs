/*
 * Builds an outline for each listed text by adding four child copies shifted up, down, left and
 * right by spacing pixels in the outline font, then removes itself.
 */
using UnityEngine;

public class GUITextOutline : MonoBehaviour {
	
	public Font outlineFont;
	public GUIText[] textObjs;
	public float spacing = 2f;
	
	
	// Use this for initialization
	void Start () {
		
		foreach (GUIText textObj in textObjs) {
			CreateOutline(textObj.gameObject);
		}
		
	}
	
	void CreateOutline(GameObject baseText) {
		
		Vector2[] offsets = new Vector2[4] {
				new Vector2(0, spacing), new Vector2(0, -spacing), new Vector2(-spacing, 0), new Vector2(spacing, 0)
		
		};
		
		// Cloning from this temporary copy rather than from baseText keeps later clones from
		// copying outlines already parented to baseText.
		GameObject newText = Instantiate(baseText, baseText.transform.position, baseText.transform.rotation) as GameObject;
		
		foreach (Vector2 offset in offsets) {

			GameObject outline = Instantiate(newText, newText.transform.position, newText.transform.rotation) as GameObject;
			outline.name = "GUI Text Outline";
			outline.transform.parent = baseText.transform;
			outline.guiText.pixelOffset = offset;
			outline.guiText.font = outlineFont;

		}
		Destroy(newText);
		Destroy(this);
		
	}
}
