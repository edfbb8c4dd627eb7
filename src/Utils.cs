using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Small helpers shared by the scripts.
/// </summary>
public static class Utils {

	// the text of a TextAsset in Resources
	public static string LoadJsonFromFile(string name) {
		TextAsset asset = Resources.Load(name) as TextAsset;
		return asset.text;
	}

	/// <summary>
	/// Breaks the text at spaces into lines of at most width characters; a longer word gets a line
	/// of its own. Line breaks already in the text are kept.
	/// </summary>
	public static string WordWrap(string text, int width) {
		List<string> lines = new List<string>();
		foreach(string paragraph in text.Split('\n')) {
			string line = "";
			foreach(string word in paragraph.Split(' ')) {
				if(word.Length == 0)
					continue;
				if(line.Length > 0 && line.Length + 1 + word.Length > width) {
					lines.Add(line);
					line = "";
				}
				line = line.Length == 0 ? word : line + " " + word;
			}
			lines.Add(line);
		}
		return string.Join("\n", lines.ToArray());
	}

	// (x, height, z) points to grid[x,z] = height
	public static float[,] Gridify(Vector3[] points) {
		int w = 0;
		int h = 0;
		foreach(Vector3 p in points) {
			w = Mathf.Max(w, (int)p.x + 1);
			h = Mathf.Max(h, (int)p.z + 1);
		}

		float[,] grid = new float[w,h];
		foreach(Vector3 p in points) {
			grid[(int)p.x, (int)p.z] = p.y;
		}
		return grid;
	}

	// prefab names in Resources/MeleeWeapons/
	public static string GetDefaultWeaponNameAtDepth(int depth) {
		if(depth <= 2)
			return "longsword";
		if(depth <= 4)
			return "broadsword";
		return "greatsword";
	}

	// gold to start at a depth; the first depth is free
	public static int GetDepthCost(int depth) {
		return (depth - 1) * 50;
	}

	// the confirm button of any player, keyboard (0) and pads (1..4)
	public static bool GetSelectButtonDown() {
		for(int i = 0; i <= 4; i++) {
			if(Input.GetButtonDown("Attack_" + i))
				return true;
		}
		return false;
	}

	// the speed that plays the clip in that many seconds
	public static float ScaleAnimationSpeed(AnimationState state, float seconds) {
		return state.length / seconds;
	}
}
