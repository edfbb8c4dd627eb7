/*
 * Copies the inspector text into the TextMesh and sets a fixed 45 degree yaw.
 */
using UnityEngine;

public class Label3D : MonoBehaviour
{
	public string text;
	TextMesh textMesh;

	void Start()
	{
		textMesh = GetComponent(typeof(TextMesh)) as TextMesh;
		textMesh.text = text;
		this.transform.eulerAngles = new Vector3(0, 45, 0);
	}
}
