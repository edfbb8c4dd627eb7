using UnityEngine;

public class Weather : MonoBehaviour {

	public SmoothCoOpFollow camera;
	private Vector3 offset = new Vector3(0f,5f,0f);

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Keeps the weather effect 5 units above the camera's centre every frame.
		transform.position = camera.center + offset;
	}
}
