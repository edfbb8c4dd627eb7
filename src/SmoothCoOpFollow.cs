using UnityEngine;

/// <summary>
/// The co-op camera: follows the middle of all the players it is given, and shakes on request.
/// </summary>
public class SmoothCoOpFollow : MonoBehaviour {
	// the mean of the live targets' positions, on the ground
	public Vector3 center;
	public Vector3 offset = new Vector3(-8f, 12f, -8f);
	public Transform[] targets = new Transform[4];

	const float followSpeed = 3f;
	const float shakeTime = 0.25f;

	private Vector3 restPosition;
	private float shakeAmount;
	private float shakeEnd;

	void Start() {
		restPosition = transform.position;
	}

	void LateUpdate() {
		Vector3 sum = Vector3.zero;
		int count = 0;
		foreach(Transform t in targets) {
			if(t != null && t.gameObject.activeInHierarchy) {
				sum += t.position;
				count++;
			}
		}
		if(count > 0) {
			center = sum / count;
			center.y = 0;
		}

		restPosition = Vector3.Lerp(restPosition, center + offset, Mathf.Clamp01(followSpeed * Time.deltaTime));
		transform.position = restPosition;
		if(Time.time < shakeEnd) {
			transform.position += Random.insideUnitSphere * shakeAmount;
		}
	}

	// a short camera shake of that size (WrathAbility)
	void DoEffect(float amount) {
		shakeAmount = amount;
		shakeEnd = Time.time + shakeTime;
	}
}
