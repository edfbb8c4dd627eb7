// Stand-in for the Unity engine (UnityEngine): Object (null once destroyed, Destroy, Instantiate, DontDestroyOnLoad, FindObjectsOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public Object() { }

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// As in Unity, a destroyed object compares equal to null.
		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		// Takes effect at the end of the frame (after t seconds of game time, if given).
		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (obj) Host.pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.T + t)); }

		// Marks the root of the object's hierarchy to survive level loads.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go) go.transform.root.gameObject.keep = true;
		}

		// Live components (or GameObjects) of that type on active scene objects, as an array of that type.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Host.objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// Nothing here calls Awake or OnEnable on the copy's scripts, unlike Unity, which runs
		/// them inside Instantiate for active objects.
		/// </summary>
		public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

		// A GameObject (or a component's GameObject) is copied with its children and components, as a
		// root of the scene named "X(Clone)"; references inside the copy point at the copy.
		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is Component oc ? oc.gameObject : original as GameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject root = CloneTree(src, null, map, pairs);
			for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
			root.name = src.name + "(Clone)";
			root.transform.lp = place ? position : src.transform.position;
			root.transform.lr = place ? rotation : src.transform.rotation;
			root.transform.ls = src.transform.lossyScale;
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map, List<Component> pairs)
		{
			GameObject g = new GameObject(s.name);
			g.tag = s.tag;
			g.layer = s.layer;
			g.activeFlag = s.activeFlag;
			map[s] = g;
			map[s.transform] = g.transform;
			g.transform.lp = s.transform.lp;
			g.transform.lr = s.transform.lr;
			g.transform.ls = s.transform.ls;
			if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
			foreach (Component c in s.components)
			{
				if (c is Transform) continue;
				Component n = g.Attach(c.GetType());
				map[c] = n;
				pairs.Add(c);
				pairs.Add(n);
			}
			foreach (Transform child in s.transform.children) CloneTree(child.gameObject, g.transform, map, pairs);
			return g;
		}

		static readonly Assembly engine = typeof(Object).Assembly;

		// Scripts keep what Unity saves (public or [SerializeField] fields of saved types); engine
		// components keep all their fields.
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
			bool all = from.GetType().Assembly == engine;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (all || Saved(f)) f.SetValue(to, Copy(f.GetValue(from), map));
		}

		static bool Saved(FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Savable(f.FieldType);
		}

		static bool Savable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Plain(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Plain(t.GetGenericArguments()[0]);
			return Plain(t);
		}

		static bool Plain(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Assembly == engine || typeof(Object).IsAssignableFrom(t)
				|| t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsArray && !(t.Namespace ?? "").StartsWith("System");
		}

		// Arrays, lists, dictionaries and class values are copied; references to objects of the copied
		// hierarchy are re-pointed, others kept.
		static object Copy(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object done;
			if (v is Object o) return map.TryGetValue(o, out done) ? done : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			// The map makes two fields that share one class value still share one copy, and a
			// cycle ends at the copy already made. Unity instead stores plain class values inline,
			// so each referencing field gets its own instance after Instantiate.
			if (map.TryGetValue(v, out done)) return done;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = n;
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
				return n;
			}
			if (v is IDictionary d)
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(t);
				map[v] = n;
				foreach (DictionaryEntry e in d) n[Copy(e.Key, map)] = Copy(e.Value, map);
				return n;
			}
			if (v is IList l && t.IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (object x in l) n.Add(Copy(x, map));
				return n;
			}
			bool all = t.Assembly == engine;
			if (!all && !Plain(t)) return v;
			object c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			map[v] = c;
			for (Type bt = t; bt != typeof(object); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (all || Saved(f)) f.SetValue(c, Copy(f.GetValue(v), map));
			return c;
		}
	}
}
