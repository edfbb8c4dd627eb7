/*
 * Turns a left mouse click inside this object's GUI texture into OnClicked, which sends the
 * configured message, with its argument when set, to the recipient.
 */
using UnityEngine;

public class GUITextureButton : MonoBehaviour {

	public Transform recipient;
	public string message;
	public string argument;
	
	void Start () {
		
	}
	
	void Update () {
		
		if (Input.GetMouseButtonDown(0))
		if (guiTexture.GetScreenRect().Contains(Input.mousePosition)) {
			gameObject.BroadcastMessage("OnClicked");	
		}
	}
	
	public void OnClicked() {
		
		Debug.Log("Clicked "+gameObject.name);
		
		if (recipient == null) {
			// Falls back to the object named Director and keeps it for later clicks.
			recipient = GameObject.Find("Director").transform;
		}
		
		if (string.IsNullOrEmpty(argument)) {
			recipient.gameObject.SendMessage(message);
		} else {
			recipient.gameObject.SendMessage(message, argument);
		}
		
	}
}
