// Stand-in for the Unity engine (UnityEngine): Input (buttons, axes, keys and mouse that the host sets) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static HashSet<string> buttons = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static HashSet<int> mouse = new HashSet<int>();
		// What was held at the start of this frame and the last, as "b:name", "k:key", "m:button".
		static HashSet<string> now = new HashSet<string>(), before = new HashSet<string>();

		public static Vector3 mousePosition { get; set; }

		// Host side. A non-zero axis also holds the button of the same name.
		public static void SetButton(string name, bool held) { if (held) buttons.Add(name); else buttons.Remove(name); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetKey(KeyCode key, bool held) { if (held) keys.Add(key); else keys.Remove(key); }
		public static void SetMouseButton(int button, bool held) { if (held) mouse.Add(button); else mouse.Remove(button); }

		internal static void NextFrame()
		{
			before = now;
			now = new HashSet<string>();
			foreach (string b in buttons) now.Add("b:" + b);
			foreach (KeyValuePair<string, float> a in axes) if (a.Value != 0) now.Add("b:" + a.Key);
			foreach (KeyCode k in keys) now.Add("k:" + k);
			foreach (int m in mouse) now.Add("m:" + m);
		}

		internal static void Clear()
		{
			buttons.Clear();
			axes.Clear();
			keys.Clear();
			mouse.Clear();
			now = new HashSet<string>();
			before = new HashSet<string>();
			mousePosition = Vector3.zero;
		}

		static bool Down(string id) { return now.Contains(id) && !before.Contains(id); }
		static bool Up(string id) { return !now.Contains(id) && before.Contains(id); }

		/// <summary>
		/// A button name that is not set reads as not held here, unlike Unity, which throws for
		/// names missing from its input settings.
		/// </summary>
		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName) || GetAxis(buttonName) != 0; }
		public static bool GetButtonDown(string buttonName) { return Down("b:" + buttonName); }
		public static bool GetButtonUp(string buttonName) { return Up("b:" + buttonName); }
		/// <summary>
		/// Unity smooths GetAxis over several frames. Here it gives the set value at once, the same
		/// as GetAxisRaw.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Down("k:" + key); }
		public static bool GetMouseButtonDown(int button) { return Down("m:" + button); }
		public static bool anyKeyDown { get { foreach (string id in now) if (!before.Contains(id)) return true; return false; } }
	}

	public enum KeyCode
	{
		None = 0, Escape = 27, Space = 32, C = 99, F2 = 283,
	}
}
