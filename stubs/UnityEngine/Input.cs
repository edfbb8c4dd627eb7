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

		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName) || GetAxis(buttonName) != 0; }
		public static bool GetButtonDown(string buttonName) { return Down("b:" + buttonName); }
		public static bool GetButtonUp(string buttonName) { return Up("b:" + buttonName); }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Down("k:" + key); }
		public static bool GetMouseButton(int button) { return mouse.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return Down("m:" + button); }
		public static bool anyKeyDown { get { foreach (string id in now) if (!before.Contains(id)) return true; return false; } }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Semicolon = 59, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadEnter = 271,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
		JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
	}
}
