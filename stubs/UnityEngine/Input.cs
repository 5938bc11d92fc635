// Stand-in for the game engine's input (the engine is not available here): touches, mouse, keys, axes and gyro set by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Escape, Space, Return, LeftArrow, RightArrow, UpArrow, DownArrow, Mouse0, Mouse1 }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public float deltaTime { get; internal set; }
		public int tapCount { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public class Gyroscope
	{
		public bool enabled;
		public Quaternion attitude = Quaternion.identity;
	}

	public static class Input
	{
		/// <summary>A scripted gesture: a touch (and the mouse's left button) along points given in screen pixels, y up, one per frame.</summary>
		class Gesture { public int finger, frame; public List<Vector2> path; }
		static List<Gesture> gestures = new List<Gesture>();
		static Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();
		static HashSet<KeyCode> downKeys = new HashSet<KeyCode>(), upKeys = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static bool mouseHeld, mouseDown, mouseUp;
		static Touch[] current = new Touch[0];
		/// <summary>The GUI points (y down) of a touch that began, and of one that ended, this frame, for the GUI's button delivery.</summary>
		internal static Vector2? tapBegan, tapEnded;
		public static Vector3 mousePosition { get; private set; }
		public static Gyroscope gyro { get; private set; }
		public static Touch[] touches { get { return current; } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int i) { return current[i]; }

		internal static void Reset()
		{
			gestures.Clear(); keys.Clear(); held.Clear(); downKeys.Clear(); upKeys.Clear(); axes.Clear(); current = new Touch[0];
			mouseHeld = mouseDown = mouseUp = false; tapBegan = tapEnded = null; gyro = new Gyroscope(); mousePosition = Vector3.zero;
		}

		/// <summary>A touch at a GUI point (y down) that begins next frame and ends the frame after.</summary>
		public static void Tap(float x, float y) { Drag(x, y, x, y, 0f); }
		/// <summary>A touch from one GUI point to another over the given seconds, then lifted.</summary>
		public static void Drag(float x1, float y1, float x2, float y2, float seconds)
		{
			int n = seconds <= 0 ? 0 : Math.Max(1, Mathf.RoundToInt(seconds * 30f));
			var path = new List<Vector2>();
			for (int i = 0; i <= n; i++) path.Add(Vector2.Lerp(new Vector2(x1, Screen.height - y1), new Vector2(x2, Screen.height - y2), n == 0 ? 1f : (float)i / n));
			int finger = 0;
			while (gestures.Any(g => g.finger == finger)) finger++;
			gestures.Add(new Gesture { finger = finger, frame = 0, path = path });
		}
		/// <summary>Holds a key for the given number of frames (one at least).</summary>
		public static void HoldKey(KeyCode k, int frames) { keys[k] = Math.Max(1, frames); }
		public static void SetAxis(string name, float v) { axes[name] = v; }

		internal static void BeginFrame()
		{
			downKeys.Clear(); upKeys.Clear();
			foreach (var k in held.Where(k => !keys.ContainsKey(k)).ToList()) { held.Remove(k); upKeys.Add(k); }
			foreach (var k in keys.Keys.ToList()) { if (held.Add(k)) downKeys.Add(k); if (--keys[k] <= 0) keys.Remove(k); }

			var list = new List<Touch>();
			bool wasHeld = mouseHeld;
			mouseHeld = false; tapBegan = tapEnded = null;
			foreach (var g in gestures.ToList())
			{
				int f = g.frame++;
				var t = new Touch { fingerId = g.finger, deltaTime = Engine.FrameTime, tapCount = 1 };
				if (f == 0) { t.position = g.path[0]; t.phase = TouchPhase.Began; tapBegan = new Vector2(t.position.x, Screen.height - t.position.y); }
				else if (f < g.path.Count) { t.position = g.path[f]; t.deltaPosition = g.path[f] - g.path[f - 1]; t.phase = t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved; }
				else { t.position = g.path[g.path.Count - 1]; t.phase = TouchPhase.Ended; gestures.Remove(g); tapEnded = new Vector2(t.position.x, Screen.height - t.position.y); }
				list.Add(t);
				if (g.finger == list.Min(x => x.fingerId)) mousePosition = t.position;
				if (t.phase != TouchPhase.Ended && g.finger == 0) mouseHeld = true;
			}
			current = list.ToArray();
			mouseDown = mouseHeld && !wasHeld;
			mouseUp = !mouseHeld && wasHeld;
		}
		static HashSet<KeyCode> held = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return downKeys.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return upKeys.Contains(k); }
		public static bool GetMouseButton(int b) { return b == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && mouseUp; }
		public static bool GetButton(string n) { return n == "Fire1" && mouseHeld; }
		public static bool GetButtonDown(string n) { return n == "Fire1" && mouseDown; }
		public static float GetAxis(string n)
		{
			float v;
			if (axes.TryGetValue(n, out v)) return v;
			if (n == "Horizontal") return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
			if (n == "Vertical") return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1 : 0);
			return 0f;
		}
	}
}
