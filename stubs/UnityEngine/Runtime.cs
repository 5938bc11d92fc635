// Stand-in for the game engine's runtime services (the engine is not available here): time, application, resources, log, prefs, input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }

	public class WaitForSeconds { internal float seconds, until; public WaitForSeconds(float s) { seconds = s; } }
	public class WaitForEndOfFrame { }
	public class AsyncOperation { internal string level; internal int frame; public bool isDone; public float progress; }

	public static class Time
	{
		public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
		public static float fixedDeltaTime = Engine.FrameTime;
		public static float time { get; private set; }
		/// <summary>
		/// Here fixedTime is simply time, while Unity's advances in fixedDeltaTime steps.
		/// </summary>
		public static float fixedTime { get { return time; } }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; private set; }
		static float levelStart;
		public static float timeSinceLevelLoad { get { return time - levelStart; } }
		public static int frameCount { get { return Engine.FrameCount; } }
		internal static void Reset() { time = 0; realtimeSinceStartup = 0; levelStart = 0; timeScale = 1f; }
		internal static void Advance() { time += deltaTime; realtimeSinceStartup += Engine.FrameTime; }
		internal static void LevelLoaded() { levelStart = time; }
	}

	public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor, OSXEditor }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// These are fixed answers, never the editor and always Android, where Unity reports the
		/// real platform.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string persistentDataPath
		{
			get
			{
				var p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".paintball-player");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var a = new AsyncOperation { level = name, frame = Engine.FrameCount };
			Engine.pendingAsync.Add(a);
			return a;
		}
		/// <summary>Logged; a link whose host WWW_HOSTS maps is requested, as a browser would.</summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
			if (WWW.Mapped(url)) new WWW(url).Wait(10000);	// the page is loaded before the game goes on (game time is not real time)
		}
		public static bool quitRequested;
		public static void Quit() { Debug.Log("Application.Quit"); quitRequested = true; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Environment.GetEnvironmentVariable("DEVICE_ID") ?? "device-" + Environment.MachineName.ToLowerInvariant(); } }
		public static bool supportsGyroscope { get { return true; } }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
	}

	public static class Resources
	{
		/// <summary>Folder of the data files: RESOURCES_PATH, else the copy of src/Resources beside the program.</summary>
		public static string Folder
		{
			get
			{
				var p = Environment.GetEnvironmentVariable("RESOURCES_PATH");
				return string.IsNullOrEmpty(p) ? Path.Combine(AppContext.BaseDirectory, "Resources") : p;
			}
		}
		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			var o = Engine.Asset(path);
			if (o != null) return o;
			var dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file != null && (type == null || type == typeof(TextAsset) || type == typeof(Object))) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			// Missing art: a blank placeholder of the type asked for, named after the path's last part.
			if (type == null || type == typeof(Object)) type = path.StartsWith("Sons/") ? typeof(AudioClip) : typeof(Texture2D);
			// Unity's Resources.Load gives null for any path it cannot find; this stub makes a new
			// blank asset instead and gives null only for types it cannot create this way.
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return null;
			var a = (Object)Activator.CreateInstance(type, true);
			a.name = Path.GetFileName(path);
			return a;
		}
		/// <summary>
		/// This finishes at once, while Unity's unloading runs over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	public static class Debug
	{
		public static void Log(object m) { Engine.Print("log: " + m); }
		public static void LogWarning(object m) { Engine.Print("log: warning: " + m); }
		public static void LogError(object m) { Engine.Print("log: error: " + m); }
		public static void LogException(Exception e) { Engine.Print("log: exception: " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim()); }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color c) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
		internal static void Reload()
		{
			values.Clear();
			if (System.IO.File.Exists(File))
				foreach (var l in System.IO.File.ReadAllLines(File).Where(l => l.Contains('='))) values[l.Substring(0, l.IndexOf('='))] = l.Substring(l.IndexOf('=') + 1);
		}
		public static string GetString(string key, string def = "") { string v; return values.TryGetValue(key, out v) ? v : def; }
		/// <summary>
		/// Every SetString rewrites the whole file at once; Unity keeps changes in memory until
		/// Save or a normal quit.
		/// </summary>
		public static void SetString(string key, string v) { values[key] = v; Save(); }
		public static void Save() { System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "=" + p.Value)); }
	}

	public enum CursorMode { Auto, ForceSoftware }
	public static class Cursor { public static void SetCursor(Texture2D t, Vector2 hotspot, CursorMode m) { } }

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static bool fullScreen;
		public static int sleepTimeout;
	}
	public static class SleepTimeout { public const int NeverSleep = -1; }
}
