// Stand-in for the Unity engine (UnityEngine): the host side (the Unity player's part): frame loop, scenes, assets, messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();        // scene objects, in creation order
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // scripts of scene objects
		internal static List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		internal static string pendingLevel;
		static string[] scenes = new string[0];
		static Action<string> loader;

		public static bool QuitRequested { get; internal set; }

		// An empty world: every object goes (kept ones too), and input, time, prefs and scenes reset.
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			Coroutine.all.Clear();
			pendingDestroys.Clear();
			pendingLevel = null;
			scenes = new string[0];
			loader = null;
			QuitRequested = false;
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
			Input.Clear();
			Time.Reset();
			PlayerPrefs.DeleteAll();
		}

		public static void RegisterScenes(Action<string> sceneLoader, params string[] sceneNames)
		{
			loader = sceneLoader;
			scenes = sceneNames;
		}

		internal static string SceneName(int index) { return scenes[index]; }

		public static void StartScene(string name) { Load(name); }

		// Every object not kept by DontDestroyOnLoad goes, then the scene loader builds the scene.
		static void Load(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parentT == null && !go.keep) DestroyNow(go);
			Tidy();
			Application.loadedLevel = Array.IndexOf(scenes, name);
			Application.loadedLevelName = name;
			Time.levelStart = Time.T;
			if (loader != null) loader(name);
		}

		// The object and its descendants become an asset: out of the scene, running nothing.
		public static GameObject MakeAsset(GameObject go)
		{
			if (go.transform.parentT != null) { go.transform.parentT.children.Remove(go.transform); go.transform.parentT = null; }
			foreach (GameObject g in go.Tree(false))
			{
				g.asset = true;
				objects.Remove(g);
				foreach (Component c in g.components) if (c is MonoBehaviour b) behaviours.Remove(b);
			}
			return go;
		}

		public static void RunFrames(int frames, float deltaTime = 0.02f)
		{
			for (int f = 0; f < frames; f++)
			{
				Time.Advance(deltaTime);
				Input.NextFrame();
				MonoBehaviour[] all = behaviours.ToArray();
				List<MonoBehaviour> fresh = new List<MonoBehaviour>();
				foreach (MonoBehaviour b in all)
					if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
					{
						b.awoken = true;
						fresh.Add(b);
						Call(b, "Awake");
					}
				foreach (MonoBehaviour b in fresh) b.Refresh();
				DestroyDue(); // as in Unity, what Awake destroys is gone before Start
				foreach (MonoBehaviour b in all)
					if (b.awoken && !b.started && Runs(b))
					{
						b.started = true;
						Call(b, "Start");
					}
				while (Math.Round(Time.FT + Time.fixedDeltaTime, 7) <= Time.T + 1e-6)
				{
					Time.FT = Math.Round(Time.FT + Time.fixedDeltaTime, 7);
					Time.inFixed = true;
					try { Each(all, "FixedUpdate"); }
					finally { Time.inFixed = false; }
				}
				Each(all, "Update");
				Coroutine.RunAll();
				Each(all, "LateUpdate");
				Each(all, "OnGUI");
				EndOfFrame();
			}
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabledFlag && b.gameObject.activeInHierarchy; }

		static void Each(MonoBehaviour[] all, string method)
		{
			foreach (MonoBehaviour b in all) if (b.started && Runs(b)) Call(b, method);
		}

		static void DestroyDue()
		{
			List<KeyValuePair<Object, double>> due = pendingDestroys.FindAll(p => p.Value <= Time.T + 1e-6);
			pendingDestroys.RemoveAll(p => p.Value <= Time.T + 1e-6);
			foreach (KeyValuePair<Object, double> p in due) DestroyNow(p.Key);
			Tidy();
		}

		static void EndOfFrame()
		{
			DestroyDue();
			if (pendingLevel != null)
			{
				string name = pendingLevel;
				pendingLevel = null;
				Load(name);
			}
		}

		static void Tidy()
		{
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.destroyed = true;
				Transform parent = go.transform.parentT;
				if (parent != null) parent.children.Remove(go.transform);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour b)
				{
					if (b.live) { b.live = false; Call(b, "OnDisable"); }
					if (b.awoken) Call(b, "OnDestroy");
					Coroutine.Stop(b, null);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		// Scripts' methods, found by name on the script's own classes (private ones too), most derived first.
		static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] found;
			if (methods.TryGetValue((type, name), out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			return methods[(type, name)] = list.ToArray();
		}

		// Calls a parameterless method if the script has one; an IEnumerator result runs as a coroutine.
		internal static void Call(MonoBehaviour b, string name)
		{
			foreach (MethodInfo m in Methods(b.GetType(), name))
				if (m.GetParameters().Length == 0) { Invoke(b, m, null); return; }
		}

		static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			object result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
			if (result is IEnumerator e) Coroutine.Start(b, e, m.Name);
		}

		// The overload for a message's value: the most specific parameter type that takes it (of equal
		// ones, the most derived class's, as Unity calls only that), then a numeric widening (int to
		// float), then no parameter. Without a value: no parameter, else one parameter given null / default.
		internal static MethodInfo Pick(Type type, string name, object value, out object[] args)
		{
			MethodInfo[] ms = Methods(type, name);
			MethodInfo none = Array.Find(ms, m => m.GetParameters().Length == 0);
			MethodInfo best = null;
			Type bestType = null;
			args = null;
			if (value != null)
			{
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value) && (best == null || bestType != ps[0].ParameterType && bestType.IsAssignableFrom(ps[0].ParameterType)))
					{
						best = m;
						bestType = ps[0].ParameterType;
					}
				}
				if (best != null) { args = new object[] { value }; return best; }
				bool number = value.GetType().IsPrimitive && !(value is bool) && !(value is char);
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					Type p = ps.Length == 1 ? ps[0].ParameterType : null;
					if (number && (p == typeof(float) || p == typeof(double)))
					{
						args = new object[] { Convert.ChangeType(value, p) };
						return m;
					}
				}
				return none;
			}
			if (none != null) return none;
			foreach (MethodInfo m in ms)
			{
				Type p = m.GetParameters()[0].ParameterType;
				args = new object[] { p.IsValueType ? Activator.CreateInstance(p) : null };
				return m;
			}
			return null;
		}

		// SendMessage (the object, if active) and BroadcastMessage (it and its active descendants):
		// every script of those objects, enabled or not, that has a fitting method.
		internal static void Send(GameObject go, string name, object value, SendMessageOptions options, bool broadcast)
		{
			bool received = false;
			List<GameObject> targets = broadcast ? go.Tree(true) : new List<GameObject>();
			if (!broadcast && go.activeInHierarchy) targets.Add(go);
			foreach (GameObject g in targets)
			{
				foreach (Component c in g.components.ToArray())
				{
					if (!(c is MonoBehaviour b) || b.destroyed) continue;
					object[] args;
					MethodInfo m = Pick(b.GetType(), name, value, out args);
					if (m == null) continue;
					received = true;
					Invoke(b, m, args);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
		}
	}
}
