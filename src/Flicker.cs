using UnityEngine;

/// <summary>
/// Blinks the renderer: on for timeOn seconds, off for timeOff, over and over.
/// </summary>
public class Flicker : MonoBehaviour {
	public float timeOn = 0.5f;
	public float timeOff = 0.5f;

	private float startTime;

	void Start() {
		startTime = Time.time;
	}

	void Update() {
		if(renderer != null)
			renderer.enabled = (Time.time - startTime) % (timeOn + timeOff) < timeOn;
	}
}
