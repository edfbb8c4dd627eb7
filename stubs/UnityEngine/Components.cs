// Stand-in for the Unity engine (UnityEngine): built-in components with state and no rendering, sound or physics.
using System.Collections.Generic;

namespace UnityEngine
{
	// Records what it is asked to play; nothing is heard.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true;
		public List<AudioClip> playedOneShots = new List<AudioClip>();
		bool? playing;  // null until Play, Stop or Pause: until then the clip plays on awake, as Unity's default

		public bool isPlaying
		{
			get { return playing ?? (playOnAwake && clip != null && enabled && gameObject.activeInHierarchy); }
		}
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void PlayOneShot(AudioClip clip) { playedOneShots.Add(clip); }
	}

	// A clip's state. Its time runs on game time (Time.time) while it plays, once through, then it
	// stops and rewinds (WrapMode.Once, Unity's default).
	public class AnimationState
	{
		float speedValue = 1, timeAt, clockAt;
		bool running;

		public AnimationState(string name) { this.name = name; }
		public string name { get; private set; }
		public float length { get; set; } = 1;
		public float speed
		{
			get { return speedValue; }
			set { float t = time; speedValue = value; time = t; }
		}
		public float time
		{
			get { Check(); return running ? timeAt + (Time.time - clockAt) * speedValue : timeAt; }
			set { timeAt = value; clockAt = Time.time; }
		}
		public float normalizedTime
		{
			get { return length > 0 ? time / length : 0; }
			set { time = value * length; }
		}
		internal bool isPlaying { get { Check(); return running; } }

		internal void Play() { if (!isPlaying) { timeAt = time; clockAt = Time.time; running = true; } }
		internal void Stop() { running = false; time = 0; }

		void Check()
		{
			if (!running) return;
			float t = timeAt + (Time.time - clockAt) * speedValue;
			if (speedValue > 0 && t >= length || speedValue < 0 && t <= 0) Stop();
		}
	}

	// Any clip name gives a state (1 s long unless set) on first use.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState(name);
				return s;
			}
		}
		public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.isPlaying; }

		// Playing a clip stops the others, as Unity's default PlayMode.StopSameLayer.
		public bool Play(string name)
		{
			AnimationState s = this[name];
			foreach (AnimationState o in states.Values) if (o != s && o.isPlaying) o.Stop();
			s.Play();
			return true;
		}
		public void Stop() { foreach (AnimationState s in states.Values) s.Stop(); }
		public void Rewind() { foreach (AnimationState s in states.Values) s.time = 0; }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Font font;
		public Material material;
		public Color color = Color.white;
		public Vector2 pixelOffset;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		// Screen pixels: the object's position is in viewport units (0..1), the inset in pixels.
		public Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool ownMaterial;

		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		// The first read gives this renderer its own copy of the shared material, as in Unity.
		public Material material
		{
			get
			{
				if (!ownMaterial)
				{
					sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
					ownMaterial = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = false; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		bool ownMesh;

		// The first read gives this object its own copy of the shared mesh, as in Unity.
		public Mesh mesh
		{
			get
			{
				if (!ownMesh && sharedMesh != null) { sharedMesh = sharedMesh.Copy(); ownMesh = true; }
				return sharedMesh;
			}
			set { sharedMesh = value; ownMesh = false; }
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		// The first enabled camera on an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		// A perspective projection: (pixel x, pixel y from the bottom left, depth along the view).
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = Screen.height * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(Screen.width * 0.5f + p.x * f / p.z, Screen.height * 0.5f + p.y * f / p.z, p.z);
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		// A force over one physics step.
		public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime; }
	}
}
