// Stand-in for the game engine's assets, rendering, audio, animation and camera (the engine is not available here): state only, no output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { public int width = 64, height = 64; public FilterMode filterMode; public TextureWrapMode wrapMode; }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public class Texture2D : Texture { public Texture2D() { } public Texture2D(int w, int h) { width = w; height = h; } }
	public class RenderTexture : Texture { public RenderTexture(int w, int h, int depth) : base() { width = w; height = h; } }
	public class Font : Object { }
	/// <summary>
	/// Always returns a new shader with the given name, unlike Unity, which returns null for a name
	/// it cannot find.
	/// </summary>
	public class Shader : Object { public static Shader Find(string n) { return new Shader { name = n }; } }
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		public Material() { }
		public Material(Material m) { name = m.name; color = m.color; mainTexture = m.mainTexture; shader = m.shader; }
		public Material(Shader s) { shader = s; }
		/// <summary>
		/// The property name is ignored and the main colour returned, unlike Unity, which reads the
		/// named property.
		/// </summary>
		public Color GetColor(string property) { return color; }
	}
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public int subMeshCount = 1;
		/// <summary>
		/// The submesh index is ignored and all triangles returned, unlike Unity, which returns
		/// only that submesh's triangles.
		/// </summary>
		public int[] GetTriangles(int i) { return triangles; }
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; }
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}
	public class AudioClip : Object { public float length = 1f; }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public Material sharedMaterial { get { return material; } set { material = value; } }
		/// <summary>
		/// Only one material is kept: the getter gives a one-element array and the setter keeps the
		/// first, unlike Unity, which keeps them all.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { material = value.FirstOrDefault(); } }
		public Bounds bounds { get { var c = GetComponent<Collider>(); return c != null ? c.bounds : new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
	public class MeshFilter : Component { public Mesh mesh = new Mesh(); public Mesh sharedMesh { get { return mesh; } set { mesh = value; } } }
	public class TextMesh : Component { public string text = ""; public Color color = Color.white; }
	public class Light : Behaviour { public float intensity = 1f; }
	public class GUITexture : Behaviour { public Texture texture; public Rect pixelInset; public Color color = Color.white; }
	public class ParticleEmitter : Component { public bool emit; public float minEmission, maxEmission; public void Emit() { } public void ClearParticles() { } }
	public class ParticleAnimator : Component { public bool autodestruct; public Color[] colorAnimation = new Color[5]; }

	public class AudioListener : Behaviour { public static float volume = 1f; public static bool pause; }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool mute, loop, playOnAwake = true;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop or Pause, unlike Unity, where it turns false when a
		/// non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c, float v = 1f) { lastOneShot = c; }
		[NonSerialized] public AudioClip lastOneShot;
		/// <summary>
		/// Does nothing, unlike Unity, which creates a temporary object to play the clip.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip c, Vector3 p, float v = 1f) { }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer, StopAll }
	public enum QueueMode { CompleteOthers, PlayNow }
	public class AnimationClip : Object { public float length = 1f; public WrapMode wrapMode; }
	public class AnimationState
	{
		public string name;
		public float speed = 1f, time, weight, length = 1f;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public AnimationClip clip;
		[NonSerialized] internal float fadeAt = -1;
	}
	/// <summary>Which states play, and how far each has gone (Step advances them once a frame).</summary>
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		public List<AnimationState> states = new List<AnimationState>();
		[NonSerialized] string playing;
		public AnimationState this[string n]
		{
			get
			{
				var s = states.FirstOrDefault(x => x.name == n);
				// An unknown name adds a new state, unlike Unity, which returns null.
				if (s == null) states.Add(s = new AnimationState { name = n, wrapMode = wrapMode });
				return s;
			}
		}
		public void AddClip(AnimationClip c, string n) { this[n].clip = c; }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public bool IsPlaying(string n) { var s = states.FirstOrDefault(x => x.name == n); return s != null && s.enabled; }
		public bool Play() { return clip != null && Play(clip.name); }
		/// <summary>Stops the other states of its layer; a state already playing goes on from where it is, else it starts at 0.</summary>
		public bool Play(string n) { var s = this[n]; foreach (var o in states) if (o != s && o.layer == s.layer) Halt(o); Begin(s); return true; }
		/// <summary>
		/// The mode is ignored, so StopAll stops only the same layer, unlike Unity.
		/// </summary>
		public bool Play(string n, PlayMode m) { return Play(n); }
		/// <summary>As Play, but the others of its layer fade out over 0.3 s: one faded back in meanwhile keeps its time.</summary>
		public void CrossFade(string n) { var s = this[n]; foreach (var o in states) if (o != s && o.layer == s.layer && o.enabled && o.fadeAt < 0) o.fadeAt = Time.time + 0.3f; Begin(s); }
		public void CrossFade(string n, float fade) { CrossFade(n); }
		public void CrossFade(string n, float fade, PlayMode m) { CrossFade(n); }
		public void Blend(string n) { this[n].enabled = true; }
		public void Blend(string n, float w) { this[n].weight = w; this[n].enabled = true; }
		public void Blend(string n, float w, float fade) { Blend(n, w); }
		public void Stop() { foreach (var s in states) Halt(s); playing = null; }
		public void Stop(string n) { Halt(this[n]); if (playing == n) playing = null; }
		void Begin(AnimationState s) { if (!s.enabled) { s.enabled = true; s.time = 0; } s.fadeAt = -1; playing = s.name; }
		static void Halt(AnimationState s) { s.enabled = false; s.time = 0; s.fadeAt = -1; }
		/// <summary>One frame: playing states advance by their speed (time is not wrapped); a Once clip stops at its end, a faded one when its fade is over.</summary>
		internal void Step()
		{
			foreach (var s in states.Where(s => s.enabled))
			{
				s.time += Time.deltaTime * s.speed;
				var mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				if ((s.fadeAt >= 0 && Time.time >= s.fadeAt) || ((mode == WrapMode.Once || mode == WrapMode.Default) && s.time >= s.length)) Halt(s);
			}
		}
		public string Playing { get { return playing; } }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	/// <summary>A pinhole (or orthographic) projection from the camera's transform onto the screen.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
		public bool orthographic;
		public Rect rect = new Rect(0, 0, 1, 1);
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); } }
		public int cullingMask = -1;
		public RenderTexture targetTexture;
		public CameraClearFlags clearFlags;
		public Color backgroundColor;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public static Camera main { get { var g = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault(x => x.camera != null && x.camera.enabled); return g == null ? null : g.camera; } }
		public float aspect { get { return pixelWidth / pixelHeight; } }
		public float pixelWidth { get { return Screen.width * rect.width; } }
		public float pixelHeight { get { return Screen.height * rect.height; } }
		float HalfHeight(float dist) { return orthographic ? orthographicSize : dist * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(Mathf.Abs(l.z) < 1e-6f ? 1e-6f : l.z), w = h * aspect;
			if (!orthographic && l.z < 0) { h = -h; w = -w; }
			return new Vector3(0.5f + l.x / (2 * w), 0.5f + l.y / (2 * h), l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var v = WorldToViewportPoint(p);
			return new Vector3(rect.x * Screen.width + v.x * pixelWidth, rect.y * Screen.height + v.y * pixelHeight, v.z);
		}
		public Ray ViewportPointToRay(Vector3 v)
		{
			float h = HalfHeight(1f), w = h * aspect;
			var local = new Vector3((v.x - 0.5f) * 2 * w, (v.y - 0.5f) * 2 * h, 1f);
			if (orthographic) return new Ray(transform.position + transform.rotation * new Vector3(local.x, local.y, 0), transform.forward);
			return new Ray(transform.position, transform.rotation * local);
		}
		public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(new Vector3((s.x - rect.x * Screen.width) / pixelWidth, (s.y - rect.y * Screen.height) / pixelHeight, 0)); }
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			var r = ScreenPointToRay(s);
			return orthographic ? r.origin + r.direction * s.z : r.GetPoint(s.z / Vector3.Dot(r.direction, transform.forward));
		}
	}
}
