using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads a word list from a TextAsset in Resources: values separated by commas or line breaks.
/// </summary>
public class CSVReader {

	public static string[] read(string path) {
		TextAsset asset = Resources.Load(path) as TextAsset;
		List<string> values = new List<string>();
		foreach(string s in asset.text.Split(',', '\n', '\r')) {
			string v = s.Trim();
			if(v.Length > 0)
				values.Add(v);
		}
		return values.ToArray();
	}
}
