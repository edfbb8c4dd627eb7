/*
 * At start, passes every mesh on this object and its children, together with colors, to
 * MeshUtils.WeaponColor.
 */
using UnityEngine;

public class VertexColorizer : MonoBehaviour {
	
	public Color[] colors;
	
	// Use this for initialization
	void Start () {
		MeshFilter[] mfs = transform.GetComponentsInChildren<MeshFilter>();
		
		foreach(MeshFilter mf in mfs) {
			MeshUtils.WeaponColor(mf.mesh, colors);
		}
	}
}
