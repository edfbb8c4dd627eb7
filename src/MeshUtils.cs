using UnityEngine;

/// <summary>
/// Tints meshes through their vertex colours, and readies imported parts.
/// </summary>
public static class MeshUtils {

	/// <summary>
	/// The mesh's own vertex colours are the mask: a vertex goes to colors[0], [1] or [2] by its
	/// strongest channel (red, green, blue). With four colours a dark vertex (no channel above 0.5)
	/// gets colors[3].
	/// </summary>
	public static void WeaponColor(Mesh mesh, Color[] colors) {
		Color[] mask = mesh.colors;
		Color[] result = new Color[mesh.vertices.Length];

		for(int i = 0; i < result.Length; i++) {
			Color m = mask[i];
			float strongest = Mathf.Max(m.r, Mathf.Max(m.g, m.b));
			if(colors.Length >= 4 && strongest <= 0.5f)
				result[i] = colors[3];
			else if(m.r == strongest)
				result[i] = colors[0];
			else if(m.g == strongest)
				result[i] = colors[1];
			else
				result[i] = colors[2];
		}
		mesh.colors = result;
	}

	/// <summary>
	/// Clears the rotation the model import leaves on the part and on its meshes.
	/// </summary>
	public static GameObject ProcessOriginAlignedFBX(GameObject part) {
		part.transform.localRotation = Quaternion.identity;
		foreach(MeshFilter mf in part.GetComponentsInChildren<MeshFilter>()) {
			mf.transform.localRotation = Quaternion.identity;
		}
		return part;
	}
}
