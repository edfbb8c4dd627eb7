// Stand-in for the Unity engine (UnityEngine): Resources.Load from the output's Resources folder (prefab and asset JSON).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, List<string>> index;                    // path less its last extension, lower case -> files
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();  // file -> its asset, loaded once
		static Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// The asset of the file whose path, less its last extension, equals path ignoring case; or null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (index == null) BuildIndex();
			List<string> files;
			if (!index.TryGetValue(path.Replace('\\', '/').ToLowerInvariant(), out files)) return null;
			foreach (string file in files)
			{
				Object asset;
				if (!cache.TryGetValue(file, out asset)) cache[file] = asset = LoadFile(file);
				if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
			}
			return null;
		}

		static void BuildIndex()
		{
			index = new Dictionary<string, List<string>>();
			// Reads loose files under a Resources folder beside the running program, and indexes
			// them once on the first Load, so files added later are never found; Unity instead
			// builds Resources into the player.
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists(root)) return;
			foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
			{
				string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
				string key = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length).ToLowerInvariant();
				if (!index.ContainsKey(key)) index[key] = new List<string>();
				index[key].Add(file);
			}
		}

		static Object LoadFile(string file)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			Object asset;
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				// Prefabs and .asset files are read as JSON through BuildPrefab and BuildAsset,
				// while Unity keeps them in its own serialized form.
				case ".prefab": asset = Json(file, e => BuildPrefab(e, name)); break;
				case ".asset": asset = Json(file, e => BuildAsset(e)); break;
				// Materials, fonts and audio clips come back as empty objects because the file's
				// contents are never read, unlike Unity, which loads the stored asset.
				case ".mat": asset = new Material(); break;
				case ".png":
					Texture2D tex = new Texture2D(1, 1);
					byte[] bytes = File.ReadAllBytes(file);
					if (bytes.Length > 0) tex.LoadImage(bytes);
					asset = tex;
					break;
				case ".ttf": asset = new Font(); break;
				case ".ogg": asset = new AudioClip(); break;
				default: asset = new TextAsset(File.ReadAllText(file)); break;
			}
			if (!(asset is GameObject) || asset.name == "") asset.name = name;
			return asset;
		}

		static Object Json(string file, Func<JsonElement?, Object> build)
		{
			string text = File.ReadAllText(file);
			if (text.Trim().Length == 0) return build(null);
			JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
			using (JsonDocument doc = JsonDocument.Parse(text, options))
			{
				try { return build(doc.RootElement); }
				catch (Exception e) { throw new InvalidDataException(file + ": " + e.Message, e); }
			}
		}

		// A GameObject with its children; members are set once the whole tree exists, so that they
		// can name children. The result is an asset (Host.MakeAsset).
		static Object BuildPrefab(JsonElement? json, string name)
		{
			List<KeyValuePair<object, JsonElement>> members = new List<KeyValuePair<object, JsonElement>>();
			GameObject go = json == null ? new GameObject(name) : BuildObject(json.Value, name, null, members);
			foreach (KeyValuePair<object, JsonElement> m in members) SetMembers(m.Key, m.Value, go);
			return Host.MakeAsset(go);
		}

		static GameObject BuildObject(JsonElement e, string name, Transform parent, List<KeyValuePair<object, JsonElement>> members)
		{
			JsonElement v;
			GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : name);
			if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
			if (e.TryGetProperty("active", out v)) go.activeFlag = v.GetBoolean();
			if (e.TryGetProperty("components", out v))
				foreach (JsonElement c in v.EnumerateArray())
				{
					Type t = FindType(c.GetProperty("type").GetString());
					members.Add(new KeyValuePair<object, JsonElement>(t == typeof(Transform) ? go.transform : go.Attach(t), c));
				}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement c in v.EnumerateArray()) BuildObject(c, "GameObject", go.transform, members);
			return go;
		}

		static Object BuildAsset(JsonElement? json)
		{
			ScriptableObject asset = ScriptableObject.CreateInstance(FindType(json.Value.GetProperty("type").GetString()));
			SetMembers(asset, json.Value, null);
			return asset;
		}

		// Every key but "type" sets the public field or settable property of that name.
		static void SetMembers(object target, JsonElement e, GameObject root)
		{
			Type type = target.GetType();
			foreach (JsonProperty p in e.EnumerateObject())
			{
				if (p.Name == "type") continue;
				FieldInfo f = type.GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
				PropertyInfo prop = f != null ? null : type.GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance);
				if (f != null) f.SetValue(target, Value(p.Value, f.FieldType, root));
				else if (prop != null && prop.SetMethod != null && prop.SetMethod.IsPublic) prop.SetValue(target, Value(p.Value, prop.PropertyType, root));
				else throw new MissingMemberException(type.Name, p.Name);
			}
		}

		static float[] Floats(JsonElement v)
		{
			List<float> list = new List<float>();
			foreach (JsonElement x in v.EnumerateArray()) list.Add(x.GetSingle());
			return list.ToArray();
		}

		static object Value(JsonElement v, Type t, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt32());
			if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
			if (t == typeof(Vector3)) { float[] a = Floats(v); return new Vector3(a[0], a[1], a.Length > 2 ? a[2] : 0); }
			if (t == typeof(AnimationCurve))
			{
				List<Keyframe> keys = new List<Keyframe>();
				foreach (JsonElement k in v.EnumerateArray()) { float[] a = Floats(k); keys.Add(new Keyframe(a[0], a[1])); }
				return new AnimationCurve(keys.ToArray());
			}
			if (t.IsArray)
			{
				List<object> items = new List<object>();
				foreach (JsonElement x in v.EnumerateArray()) items.Add(Value(x, t.GetElementType(), root));
				Array arr = Array.CreateInstance(t.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
				return arr;
			}
			if (v.ValueKind == JsonValueKind.String && typeof(Object).IsAssignableFrom(t)) return Reference(v.GetString(), t, root);
			if (v.ValueKind == JsonValueKind.Object)
			{
				JsonElement tn;
				Type ct = v.TryGetProperty("type", out tn) ? FindType(tn.GetString()) : t;
				object o = typeof(ScriptableObject).IsAssignableFrom(ct) ? ScriptableObject.CreateInstance(ct) : Activator.CreateInstance(ct, true);
				SetMembers(o, v, root);
				return o;
			}
			throw new InvalidDataException("can't read " + v.GetRawText() + " as " + t.Name);
		}

		// A GameObject / Component: a child path from the prefab root ("" is the root), else a
		// Resources path. Any other asset: a Resources path.
		static object Reference(string path, Type t, GameObject root)
		{
			bool scene = t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
			object found;
			if (scene)
			{
				Transform child = root != null ? root.transform.Find(path) : null;
				GameObject go = child != null ? child.gameObject : Load(path) as GameObject;
				found = go == null ? null : t == typeof(GameObject) ? go : (object)go.GetComponent(t);
			}
			else found = Load(path, t);
			if (found == null) throw new InvalidDataException("no " + t.Name + " at '" + path + "'");
			return found;
		}

		// A class by name (or full name) from the engine, then the game's assembly, then any loaded one.
		static Type FindType(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			t = typeof(Object).Assembly.GetType("UnityEngine." + name);
			if (t == null)
			{
				List<Assembly> asms = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
				try { asms.Insert(0, Assembly.Load("Assembly-CSharp")); } catch (IOException) { }
				foreach (Assembly a in asms) if (t == null) t = a.GetType(name);
			}
			if (t == null) throw new TypeLoadException("no class named " + name);
			return types[name] = t;
		}
	}
}
