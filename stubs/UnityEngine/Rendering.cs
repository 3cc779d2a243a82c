// Stand-in for the Unity engine's rendering, audio, animation and particles: nothing is drawn or heard;
// each keeps the values it is given and changes nothing else. A Camera turns screen and viewport points
// into rays and points by its position, rotation and field of view.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Every name gives a new shader in this stub, unlike Unity, which returns null for a
		/// shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { ARGB32, RGB24, RGBA32, Alpha8 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void Apply() { }
	}

	public class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; renderQueue = source.renderQueue; }
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public int renderQueue { get; set; } = 2000;
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		public void SetColor(string prop, Color c) { if (prop == "_Color") color = c; m_props[prop] = c; }
		public void SetFloat(string prop, float f) { m_props[prop] = f; }
		public float GetFloat(string prop) { object v; return m_props.TryGetValue(prop, out v) ? (float)v : 0f; }
		public void SetTexture(string prop, Texture t) { if (prop == "_MainTex") mainTexture = t; m_props[prop] = t; }
	}

	public class Renderer : Component
	{
		Material m_material;
		public bool enabled { get; set; } = true;
		public Material material { get { return m_material ?? (m_material = new Material((Shader)null)); } set { m_material = value; } }
		/// <summary>
		/// Here sharedMaterial and material are one object, unlike Unity, where reading material
		/// gives this renderer its own copy of the shared one.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		/// <summary>
		/// This stub holds one material and ignores the rest of an assigned array, unlike Unity,
		/// which keeps every material slot.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { if (value != null && value.Length > 0) material = value[0]; } }
		/// <summary>
		/// Visibility here follows only enabled and the active hierarchy, unlike Unity, which
		/// reports whether any camera sees the renderer.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
	}
	public class LineRenderer : Renderer { }

	public class Mesh : Object
	{
		public Bounds bounds { get; set; } = new Bounds(Vector3.zero, new Vector3(1, 1, 0));
		public Color[] colors { get; set; } = new Color[0];
		public void Clear() { }
	}
	public class MeshFilter : Component
	{
		Mesh m_mesh;
		public Mesh mesh { get { return m_mesh ?? (m_mesh = new Mesh()); } set { m_mesh = value; } }
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Any camera found counts as main in this stub, unlike Unity, which returns the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return FindObjectOfType<Camera>(); } }
		public static Camera mainCamera { get { return main; } }
		public float fieldOfView { get; set; } = 60f;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ViewportPointToRay(Vector3 v)
		{
			if (orthographic)
				return new Ray(transform.position + transform.right * (v.x - 0.5f) * 2f * orthographicSize * aspect + transform.up * (v.y - 0.5f) * 2f * orthographicSize, transform.forward);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 dir = transform.forward + transform.right * (v.x - 0.5f) * 2f * h * aspect + transform.up * (v.y - 0.5f) * 2f * h;
			return new Ray(transform.position, dir);
		}
		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z)); }
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Ray r = ViewportPointToRay(v);
			if (orthographic) return r.origin + r.direction * v.z;
			return r.origin + r.direction * (v.z / Math.Max(Vector3.Dot(r.direction, transform.forward), 1e-5f));
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			if (orthographic) return new Vector3(l.x / (2f * orthographicSize * aspect) + 0.5f, l.y / (2f * orthographicSize) + 0.5f, l.z);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), z = Math.Max(l.z, 1e-5f);
			return new Vector3(l.x / (z * h * aspect) * 0.5f + 0.5f, l.y / (z * h) * 0.5f + 0.5f, l.z);
		}
	}

	public enum LightType { Spot, Directional, Point }
	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public LightType type { get; set; }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}
	public class GUIText : Behaviour
	{
		public string text { get; set; }
		public Color color { get; set; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool enableEmission { get; set; } = true;
		public bool loop { get; set; }
		public float duration { get; set; } = 5f;
		public int particleCount { get; private set; }
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { Play(); }
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) { Stop(); }
		public void Pause() { isPlaying = false; }
		public void Clear() { particleCount = 0; }
		public void Clear(bool withChildren) { Clear(); }
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		public string name { get; set; }
		public AnimationClip clip { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public bool enabled { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public WrapMode wrapMode { get; set; }
	}

	// Plays nothing; a clip is "playing" until its length has passed, unless it loops.
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		AnimationState m_playing;
		float m_playStart;
		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }
		public bool isPlaying
		{
			get
			{
				if (m_playing == null) return false;
				if (m_playing.wrapMode == WrapMode.Loop || wrapMode == WrapMode.Loop) return true;
				return Time.time - m_playStart < m_playing.length / Math.Max(m_playing.speed, 1e-4f);
			}
		}
		/// <summary>
		/// An unknown name makes a new state here, unlike Unity, whose indexer returns null for a
		/// clip it does not hold.
		/// </summary>
		public AnimationState this[string name] { get { return State(name); } }
		AnimationState State(string name)
		{
			AnimationState s;
			if (!m_states.TryGetValue(name, out s))
			{
				AnimationClip c = clip != null && (clip.name == name || string.IsNullOrEmpty(name)) ? clip : new AnimationClip { name = name };
				m_states[name] = s = new AnimationState { name = name, clip = c, wrapMode = c.wrapMode };
			}
			return s;
		}
		public bool Play() { return Play(clip != null ? clip.name : ""); }
		/// <summary>
		/// This stub always returns true, even for a name with no clip, unlike Unity, which returns
		/// false when it cannot play the animation.
		/// </summary>
		public bool Play(string name) { m_playing = State(name); m_playStart = Time.time; return true; }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string name, PlayMode mode) { return Play(name); }
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop() { m_playing = null; }
		public void Stop(string name) { if (m_playing != null && m_playing.name == name) m_playing = null; }
		public System.Collections.IEnumerator GetEnumerator() { return m_states.Values.GetEnumerator(); }
	}

	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}

	// Hears nothing; a clip is "playing" until its length has passed, unless it loops.
	public class AudioSource : Behaviour
	{
		float m_startTime = -1f;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public float time { get { return isPlaying ? Time.time - m_startTime : 0f; } set { m_startTime = Time.time - value; } }
		public bool isPlaying
		{
			get { return m_startTime >= 0f && clip != null && (loop || Time.time - m_startTime < clip.length / Math.Max(Math.Abs(pitch), 1e-4f)); }
		}
		public void Play() { m_startTime = Time.time; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { m_startTime = -1f; }
		/// <summary>
		/// Pausing forgets the position here, just as Stop does, unlike Unity, where UnPause
		/// resumes from where the clip paused.
		/// </summary>
		public void Pause() { m_startTime = -1f; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
