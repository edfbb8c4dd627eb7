/*
 * Keeps a GUI element over its parent in the world by projecting the parent position plus the
 * starting local offset to viewport coordinates on every GUI pass.
 */
using UnityEngine;

public class GUIWorldToScreen : MonoBehaviour {

	Vector3 worldPosition;
	Vector3 offset;
	
	// Use this for initialization
	void Start () {
		this.worldPosition = this.transform.position;
		this.offset = this.transform.localPosition;
	}
	
	public void AttachTo(Transform newParent) {
		this.transform.parent = newParent;
	}
	
	void OnGUI() {
		Camera cam = Camera.main;
		Vector3 p = cam.WorldToScreenPoint(this.transform.parent.position + offset);
		p.x /= Screen.width;
		p.y /= Screen.height;
		transform.position = p;
	}
}
