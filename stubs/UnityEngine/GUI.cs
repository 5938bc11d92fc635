// Stand-in for the game engine's immediate-mode GUI (the engine is not available here): records what is drawn and delivers taps to buttons.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIStyleState { public Texture2D background; public Color textColor = Color.black; }
	public class RectOffset { public int left, right, top, bottom; }

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public Vector2 contentOffset;
		public RectOffset padding = new RectOffset(), margin = new RectOffset(), border = new RectOffset();
		public GUIStyle() { }
		/// <summary>
		/// Copies only normal, hover, font, fontSize, alignment and wordWrap, and the normal and
		/// hover states stay shared with the other style, so fontStyle, padding, margin, border,
		/// contentOffset and the active and focused states keep their defaults; Unity's copy
		/// constructor carries over all of the style's settings.
		/// </summary>
		public GUIStyle(GUIStyle other) { normal = other.normal; hover = other.hover; font = other.font; fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap; }
		public static GUIStyle none { get { return new GUIStyle(); } }
	}

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public GUIContent() { }
		public GUIContent(string t) { text = t; }
		public GUIContent(Texture i) { image = i; }
		public GUIContent(string t, Texture i) { text = t; image = i; }
	}

	public class GUISkin : Object { public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle(); }

	/// <summary>One thing drawn by the last GUI pass, in screen coordinates (y down).</summary>
	public class GUIElement
	{
		public int index, depth;
		public string kind, text, background;
		public Rect rect;
		internal MonoBehaviour owner;
		internal int ordinal;
		public override string ToString()
		{
			return string.Format("{0} {1} [{2:0} {3:0} {4:0} {5:0}] \"{6}\"{7}", index, kind, rect.x, rect.y, rect.width, rect.height, (text ?? "").Replace("\n", "\\n"), background == null ? "" : " bg=" + background);
		}
	}

	public static class GUI
	{
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static int depth;
		public static bool enabled = true;
		public static GUISkin skin = new GUISkin();
		public static Matrix4x4 matrix = Matrix4x4.identity;
		/// <summary>What the last finished GUI pass drew.</summary>
		public static List<GUIElement> Drawn { get; private set; }
		static List<GUIElement> drawing = new List<GUIElement>();
		static Stack<Vector2> groups = new Stack<Vector2>();
		static MonoBehaviour owner;
		static int ordinal;
		static GUIElement target, pressed, sliding;
		static bool consumed;

		internal static void Reset() { Drawn = new List<GUIElement>(); drawing.Clear(); target = pressed = sliding = null; depth = 0; matrix = Matrix4x4.identity; color = Color.white; }
		internal static void BeginFrame() { drawing = new List<GUIElement>(); consumed = false; }
		internal static void Run(MonoBehaviour mb, Action onGUI)
		{
			owner = mb; ordinal = 0; depth = 0; groups.Clear(); matrix = Matrix4x4.identity; color = Color.white; enabled = true;
			GUILayout.Reset();
			int first = drawing.Count;
			onGUI();
			for (int i = first; i < drawing.Count; i++) drawing[i].depth = depth;
			owner = null;
		}
		internal static void EndFrame()
		{
			for (int i = 0; i < drawing.Count; i++) drawing[i].index = i;
			Drawn = drawing;
			if (sliding != null && !Input.GetMouseButton(0)) sliding = null;
			if (Input.tapBegan == null) { target = null; return; }
			var p = Input.tapBegan.Value;
			target = pressed = drawing.Where(e => e.ordinal >= 0 && e.rect.Contains(p)).OrderBy(e => e.depth).ThenByDescending(e => e.index).FirstOrDefault();
		}

		static GUIElement Record(string kind, Rect r, string text, GUIStyle style, Texture image, bool clickable)
		{
			Vector2 off = Vector2.zero;
			foreach (var g in groups) off += g;
			r = new Rect(r.x + off.x, r.y + off.y, r.width, r.height);
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.xMin, r.yMin, 0)), b = matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax, 0));
			r = Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
			var bg = image != null ? image.name : style != null && style.normal.background != null ? style.normal.background.name : null;
			var e = new GUIElement { kind = kind, rect = r, text = text, background = bg, owner = owner, ordinal = clickable && enabled ? ordinal++ : -1 };
			if (owner != null) drawing.Add(e);
			return e;
		}
		static bool Hit(GUIElement e)
		{
			if (target == null || e.ordinal < 0 || consumed || target.owner != e.owner || target.ordinal != e.ordinal) return false;
			consumed = true; target = null;
			return true;
		}
		/// <summary>As in the engine, a button is pressed when a touch that began on it ends on it.</summary>
		static bool Released(GUIElement e)
		{
			if (pressed == null || Input.tapEnded == null || consumed || pressed.owner != e.owner || pressed.ordinal != e.ordinal || !e.rect.Contains(Input.tapEnded.Value)) return false;
			consumed = true; pressed = null;
			return true;
		}

		static string T(GUIContent c) { return c == null ? "" : c.text; }
		static Texture I(GUIContent c) { return c == null ? null : c.image; }
		public static void Label(Rect r, string t) { Record("Label", r, t, null, null, false); }
		public static void Label(Rect r, string t, GUIStyle s) { Record("Label", r, t, s, null, false); }
		public static void Label(Rect r, Texture i) { Record("Label", r, "", null, i, false); }
		public static void Label(Rect r, Texture i, GUIStyle s) { Record("Label", r, "", s, i, false); }
		public static void Label(Rect r, GUIContent c) { Record("Label", r, T(c), null, I(c), false); }
		public static void Label(Rect r, GUIContent c, GUIStyle s) { Record("Label", r, T(c), s, I(c), false); }
		public static void Box(Rect r, string t) { Record("Box", r, t, null, null, false); }
		public static void Box(Rect r, string t, GUIStyle s) { Record("Box", r, t, s, null, false); }
		public static void Box(Rect r, Texture i) { Record("Box", r, "", null, i, false); }
		public static void Box(Rect r, GUIContent c, GUIStyle s) { Record("Box", r, T(c), s, I(c), false); }
		public static void DrawTexture(Rect r, Texture i) { Record("Texture", r, "", null, i, false); }
		/// <summary>
		/// The scale mode is ignored here, and the texture is recorded as filling the whole rect;
		/// Unity uses the mode to fit, crop or stretch the texture within the rect.
		/// </summary>
		public static void DrawTexture(Rect r, Texture i, ScaleMode m) { Record("Texture", r, "", null, i, false); }
		public static void DrawTexture(Rect r, Texture i, ScaleMode m, bool alpha) { Record("Texture", r, "", null, i, false); }
		public static bool Button(Rect r, string t) { return Released(Record("Button", r, t, null, null, true)); }
		public static bool Button(Rect r, string t, GUIStyle s) { return Released(Record("Button", r, t, s, null, true)); }
		public static bool Button(Rect r, Texture i) { return Released(Record("Button", r, "", null, i, true)); }
		public static bool Button(Rect r, Texture i, GUIStyle s) { return Released(Record("Button", r, "", s, i, true)); }
		public static bool Button(Rect r, GUIContent c) { return Released(Record("Button", r, T(c), null, I(c), true)); }
		public static bool Button(Rect r, GUIContent c, GUIStyle s) { return Released(Record("Button", r, T(c), s, I(c), true)); }
		public static string TextField(Rect r, string t) { return TextField(r, t, null); }
		/// <summary>
		/// Returns the text it was given, so typing never changes it in this stub, unlike Unity,
		/// where the returned string holds the user's edits.
		/// </summary>
		public static string TextField(Rect r, string t, GUIStyle s) { Record("TextField", r, t, s, null, false); return t; }

		static float Slide(string kind, Rect r, float value, float size, float a, float b, bool vertical)
		{
			var e = Record(kind, r, value.ToString("0.00"), null, null, true);
			if (Hit(e)) sliding = e;
			if (sliding == null || sliding.owner != e.owner || sliding.ordinal != e.ordinal || !Input.GetMouseButton(0)) return value;
			sliding = e;
			var m = Input.mousePosition;
			float t = vertical ? Mathf.InverseLerp(e.rect.yMin, e.rect.yMax, Screen.height - m.y) : Mathf.InverseLerp(e.rect.xMin, e.rect.xMax, m.x);
			return Mathf.Lerp(a, b - size, t);
		}
		public static float HorizontalSlider(Rect r, float v, float a, float b) { return Slide("Slider", r, v, 0f, a, b, false); }
		public static float VerticalScrollbar(Rect r, float v, float size, float top, float bottom) { return Mathf.Clamp(Slide("Scrollbar", r, v, size, top, bottom, true), Mathf.Min(top, bottom), Mathf.Max(top, bottom) - size); }	// a scroller keeps its value in range, less the thumb

		/// <summary>
		/// Only shifts later rects by the group's corner and never clips to the group's rect; in
		/// Unity, content outside a group is clipped.
		/// </summary>
		public static void BeginGroup(Rect r) { groups.Push(new Vector2(r.x, r.y)); }
		/// <summary>
		/// The text is dropped and nothing is recorded for it, unlike Unity, which shows the text
		/// on the group.
		/// </summary>
		public static void BeginGroup(Rect r, string t) { BeginGroup(r); }
		public static void BeginGroup(Rect r, GUIStyle s) { Record("Group", r, "", s, null, false); groups.Push(new Vector2(r.x, r.y)); }
		public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }
		/// <summary>
		/// Draws no scrollbars, does not clip and returns the scroll position it was given, so user
		/// input never moves it, unlike Unity.
		/// </summary>
		public static Vector2 BeginScrollView(Rect r, Vector2 scroll, Rect view) { groups.Push(new Vector2(r.x - scroll.x, r.y - scroll.y)); return scroll; }
		public static void EndScrollView() { EndGroup(); }
	}

	public enum EventType { Repaint = 7 }
	/// <summary>The GUI event being handled: the stand-in makes one GUI pass a frame, the repaint.</summary>
	public class Event { public static readonly Event current = new Event(); public EventType type = EventType.Repaint; }

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot)
		{
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, new Vector3(scale.x, scale.y, 1)) * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public class GUILayoutOption { internal float width = -1, height = -1; }

	/// <summary>A plain flow: elements go down (or right, in a horizontal run) from the area's corner.</summary>
	public static class GUILayout
	{
		static Rect area;
		static Vector2 cursor;
		static Stack<bool> horizontal = new Stack<bool>();
		static float rowHeight;
		internal static void Reset() { area = new Rect(0, 0, Screen.width, Screen.height); cursor = Vector2.zero; horizontal.Clear(); rowHeight = 0; }
		static Rect Next(GUILayoutOption[] o)
		{
			// In a horizontal run, an element with no width option gets 100 wide, and every
			// element with no height option gets 20 high; Unity sizes these from the content and
			// style.
			float w = o.Select(x => x.width).Where(x => x >= 0).DefaultIfEmpty(horizontal.Count > 0 && horizontal.Peek() ? 100f : area.width - cursor.x).First();
			float h = o.Select(x => x.height).Where(x => x >= 0).DefaultIfEmpty(20f).First();
			var r = new Rect(area.x + cursor.x, area.y + cursor.y, w, h);
			if (horizontal.Count > 0 && horizontal.Peek()) { cursor.x += w; rowHeight = Mathf.Max(rowHeight, h); }
			else cursor.y += h;
			return r;
		}
		public static GUILayoutOption Width(float w) { return new GUILayoutOption { width = w }; }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption { height = h }; }
		public static void BeginArea(Rect r) { area = r; cursor = Vector2.zero; }
		public static void EndArea() { Reset(); }
		/// <summary>
		/// The options are ignored here; Unity applies them to the group's size.
		/// </summary>
		public static void BeginHorizontal(params GUILayoutOption[] o) { horizontal.Push(true); rowHeight = 0; }
		public static void EndHorizontal() { horizontal.Pop(); cursor.x = 0; cursor.y += rowHeight; }
		public static void BeginVertical(params GUILayoutOption[] o) { horizontal.Push(false); }
		public static void EndVertical() { horizontal.Pop(); }
		public static Vector2 BeginScrollView(Vector2 scroll, params GUILayoutOption[] o) { horizontal.Push(false); return scroll; }
		public static void EndScrollView() { horizontal.Pop(); }
		public static void Label(string t, params GUILayoutOption[] o) { GUI.Label(Next(o), t); }
		public static bool Button(string t, params GUILayoutOption[] o) { return GUI.Button(Next(o), t); }
	}
}
