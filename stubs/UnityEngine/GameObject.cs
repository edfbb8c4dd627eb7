// Stand-in for the Unity engine (UnityEngine): GameObject (activation, tags, components, Find, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeFlag = true, keep, asset;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = new Transform();
			transform.go = this;
			this.components.Add(transform);
			Host.objects.Add(this);
			foreach (Type t in components) Attach(t);
		}

		internal Component Attach(Type type)
		{
			// Unity calls Awake and OnEnable inside AddComponent when the object is active. Here
			// the script only joins the host's list, so its Awake waits for the next frame the
			// host runs.
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour b && !asset) Host.behaviours.Add(b);
			return c;
		}

		// Self, then descendants depth first.
		internal List<GameObject> Tree(bool activeOnly)
		{
			List<GameObject> list = new List<GameObject>();
			Collect(list, activeOnly);
			return list;
		}
		void Collect(List<GameObject> list, bool activeOnly)
		{
			if (activeOnly && !activeInHierarchy) return;
			list.Add(this);
			foreach (Transform t in transform.children.ToArray()) t.gameObject.Collect(list, activeOnly);
		}

		// After activity changes under this object: OnEnable / OnDisable, and coroutines of
		// objects now inactive stop.
		internal void Changed()
		{
			foreach (GameObject g in Tree(false))
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour b)
					{
						b.Refresh();
						if (!g.activeInHierarchy) Coroutine.Stop(b, null);
					}
		}

		public bool activeSelf { get { return activeFlag; } }
		/// <summary>
		/// A destroyed object reads as inactive here, unlike Unity, which throws when a destroyed
		/// object is accessed.
		/// </summary>
		public bool activeInHierarchy { get { return activeFlag && !destroyed && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); } }
		public bool active { get { return activeFlag; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			activeFlag = value;
			Changed();
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject g in Tree(false)) g.activeFlag = state;
			Changed();
		}

		/// <summary>
		/// A tag that is not defined just compares unequal here, unlike Unity, which logs an error.
		/// </summary>
		public bool CompareTag(string tag) { return this.tag == tag; }

		// Active scene objects; "a/b" is a path from a root object.
		public static GameObject Find(string name)
		{
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			foreach (GameObject go in Host.objects)
			{
				if (!go.activeInHierarchy) continue;
				if (slash < 0) { if (go.name == path && (path == name || go.transform.parentT == null)) return go; continue; }
				if (go.transform.parentT != null || go.name != path.Substring(0, slash)) continue;
				Transform t = go.transform.Find(path.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>
		/// A tag that is not defined gives an empty array here, and FindGameObjectWithTag gives
		/// null, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Host.objects) if (go.activeInHierarchy && go.tag == tag) found.Add(go);
			return found.ToArray();
		}

		public Component AddComponent(Type componentType) { return Attach(componentType); }
		public T AddComponent<T>() where T : Component { return (T)Attach(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		// Self and descendants that are active (inactive ones too only if asked).
		public Component GetComponentInChildren(Type type)
		{
			foreach (GameObject g in Tree(true))
			{
				Component c = g.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Found<Component>(type, Tree(!includeInactive)); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Found<T>(typeof(T), Tree(!includeInactive)); }

		static T[] Found<T>(Type type, List<GameObject> objects)
		{
			List<T> found = new List<T>();
			foreach (GameObject g in objects)
				foreach (Component c in g.components) if (type.IsInstanceOfType(c)) found.Add((T)(object)c);
			return found.ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		public void SendMessage(string methodName) { Host.Send(this, methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value) { Host.Send(this, methodName, value, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, SendMessageOptions options) { Host.Send(this, methodName, null, options, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Host.Send(this, methodName, value, options, false); }
		public void BroadcastMessage(string methodName) { Host.Send(this, methodName, null, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, object value) { Host.Send(this, methodName, value, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Host.Send(this, methodName, null, options, true); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Host.Send(this, methodName, value, options, true); }
	}
}
