// Stand-in for the Unity engine (UnityEngine): assets (Mesh, Bounds, textures with PNG through BigGustave, Material, Font, AudioClip, TextAsset, ScriptableObject).
using System;
using System.IO;
using BigGustave;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Color[] cols = new Color[0];

		public Mesh() { }

		// As in Unity, the arrays are copied in and out.
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public Color[] colors { get { return (Color[])cols.Clone(); } set { cols = (Color[])value.Clone(); } }

		public Bounds bounds
		{
			get
			{
				if (verts.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				Vector3 lo = verts[0], hi = verts[0];
				foreach (Vector3 v in verts)
				{
					lo = new Vector3(Math.Min(lo.x, v.x), Math.Min(lo.y, v.y), Math.Min(lo.z, v.z));
					hi = new Vector3(Math.Max(hi.x, v.x), Math.Max(hi.y, v.y), Math.Max(hi.z, v.z));
				}
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}

		// The per-object copy MeshFilter.mesh makes.
		internal Mesh Copy()
		{
			return new Mesh { name = name + " Instance", verts = verts, cols = cols };
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	// Pixels in memory, row by row from the bottom left (index = y * width + x), coordinates clamped.
	public class Texture2D : Texture
	{
		Color[] pixels;
		TextureFormat format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			pixels = new Color[width * height];
		}

		bool hasAlpha { get { return format != TextureFormat.RGB24; } }
		Color Store(Color c) { if (!hasAlpha) c.a = 1; return c; }
		int Index(int x, int y) { return Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1); }

		public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = Store(color); }
		public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { for (int i = 0; i < pixels.Length; i++) pixels[i] = Store(colors[i]); }
		/// <summary>
		/// Empty: with no GPU copy there is nothing to upload, which is the work of Unity's Apply.
		/// SetPixel and SetPixels already change the array that GetPixel and EncodeToPNG read.
		/// </summary>
		public void Apply() { }

		static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }

		// PNG rows run top-down, texture rows bottom-up. Always with alpha: BigGustave's RGB-only
		// images don't read back right.
		public byte[] EncodeToPNG()
		{
			PngBuilder png = PngBuilder.Create(width, height, true);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					png.SetPixel(new Pixel(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a), false), x, height - 1 - y);
				}
			using (MemoryStream ms = new MemoryStream())
			{
				png.Save(ms);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Reads PNG only, through BigGustave, where Unity also takes JPG. It answers true whenever
		/// Png.Open succeeds, where Unity returns false for data it cannot load.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			Png png = Png.Open(data);
			width = png.Width;
			height = png.Height;
			pixels = new Color[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Pixel p = png.GetPixel(x, height - 1 - y);
					pixels[y * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, png.HasAlphaChannel ? p.A / 255f : 1f);
				}
			return true;
		}
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			color = source.color;
		}
	}

	public class Font : Object { }

	public class AudioClip : Object { }

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.text = text; }
	}

	public class ScriptableObject : Object
	{
		public ScriptableObject() { }
		/// <summary>
		/// Only constructs the object, unlike Unity, whose CreateInstance also calls its Awake and
		/// OnEnable.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}
