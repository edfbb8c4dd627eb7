using System.IO;
using UnityEngine;
using LitJson;

namespace SerializedData {
/// <summary>
/// Base of every saved record: JSON files through LitJson, PNG files through Texture2D, and the
/// small integer forms that the records store positions and heights in.
/// </summary>
public class BaseData {

	/// <summary>
	/// Reads a record saved by SaveToFile; null when there is no such file.
	/// </summary>
	public static T LoadFromFile<T>(string file) where T : BaseData {
		if(!File.Exists(file))
			return null;

		return JsonMapper.ToObject<T>(File.ReadAllText(file));
	}

	public void SaveToFile(string file) {
		MakeFolder(file);
		File.WriteAllText(file, JsonMapper.ToJson(this));
	}

	public static Texture2D LoadTextureFromFile(string file) {
		// LoadImage resizes the texture to the image
		Texture2D tex = new Texture2D(2, 2);
		tex.LoadImage(File.ReadAllBytes(file));
		return tex;
	}

	public static void SaveTextureToFile(Texture2D tex, string file) {
		MakeFolder(file);
		File.WriteAllBytes(file, tex.EncodeToPNG());
	}

	// a world position as whole grid cells {x, z}
	public static int[] StoreFakeVector2(Vector3 v) {
		return new int[] { Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.z) };
	}

	public static Vector3 ConvertFakeVector2(int[] v) {
		return new Vector3(v[0], 0, v[1]);
	}

	// whole percent back to 0..1
	public static float ConvertFakeFloat(int i) {
		return i / 100f;
	}

	static void MakeFolder(string file) {
		string folder = Path.GetDirectoryName(Path.GetFullPath(file));
		Directory.CreateDirectory(folder);
	}
}
}
