// Stand-in for the Unity engine (UnityEngine): Debug, PlayerPrefs, Screen, Gizmos, Physics, LayerMask, enums and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// To the console.
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[Log] " + message); }
		public static void LogWarning(object message) { Console.WriteLine("[Warning] " + message); }
		public static void LogError(object message) { Console.WriteLine("[Error] " + message); }
	}

	// In memory only; Host.Reset clears it with DeleteAll.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is T t ? t : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1024 by 768 in this stub, while Unity reports the real size of the screen or
		/// game window.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static bool showCursor { get; set; } = true;
	}

	// Editor drawing: nothing happens in a built game.
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	// No physics solver: contacts are not simulated.
	public static class Physics
	{
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) { }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", null, null, null, null, null, null, null, "Dudes", "DudesPassThrough" };

		/// <summary>
		/// Only the names in this array resolve, each to its index, while Unity takes layer names
		/// from the project's settings.
		/// </summary>
		public static int NameToLayer(string layerName) { return layerName == null ? -1 : Array.IndexOf(names, layerName); }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
	public enum FilterMode { Point = 0, Bilinear = 1 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
