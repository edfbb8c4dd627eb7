using UnityEngine;

/// <summary>
/// Gives the GUITexture a new random mid-range color about ten times a second.
/// </summary>
public class RandomizeColor : MonoBehaviour {
	
	private GUITexture me;
	private float count;
	
	// Use this for initialization
	void Start () {
		me = gameObject.GetComponent<GUITexture>();
	}
	
	// Update is called once per frame
	void Update () {
		if(me != null) {
			count+=Time.deltaTime;
			
			// The counter resets to zero instead of subtracting 0.1, so leftover time is lost and
			// frame rate changes the speed.
			if(count>0.1f) {
				count=0f;
				
				// The 0.1 to 0.9 range avoids very dark or fully saturated channels.
				me.color = new Color(Random.Range(0.1f,0.9f),Random.Range(0.1f,0.9f),Random.Range(0.1f,0.9f));
			}
		}
		
	}
}
