// Stand-in for the game engine's web requests and asset bundles (the engine is not available here): real HTTP to the hosts WWW_HOSTS maps to this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
	}

	/// <summary>A downloaded bundle: its bytes (the online levels name their scene in the catalogue).</summary>
	public class AssetBundle : Object
	{
		public byte[] bytes;
		public void Unload(bool all) { destroyed = true; }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string url { get; private set; }
		public string error { get; private set; }
		public float progress { get; private set; }
		/// <summary>
		/// Reading this waits up to 50 real milliseconds for the request, while Unity's isDone
		/// returns at once.
		/// </summary>
		public bool isDone { get { Wait(50); return done; } }
		public string text { get { Wait(10000); return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
		public byte[] bytes { get; private set; }
		public AssetBundle assetBundle { get { Wait(10000); return bytes == null ? null : new AssetBundle { name = Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath), bytes = bytes }; } }
		volatile bool done;
		Task task;

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form) { this.url = url; task = Task.Run(() => Fetch(form)); }
		WWW(string url, string cacheFile) { this.url = url; task = Task.Run(() => FetchCached(cacheFile)); }

		/// <summary>The cached copy for this url and version if there is one, else a download that is kept.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			var dir = Path.Combine(Application.persistentDataPath, "wwwcache");
			Directory.CreateDirectory(dir);
			var key = Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(url)));
			return new WWW(url, Path.Combine(dir, key + "_" + version));
		}
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }

		/// <summary>WWW_HOSTS=host=127.0.0.1:port,... : the hosts sent to this machine (over plain http).</summary>
		static Dictionary<string, string> Hosts()
		{
			return (Environment.GetEnvironmentVariable("WWW_HOSTS") ?? "").Split(',').Where(p => p.Contains('='))
				.ToDictionary(p => p.Substring(0, p.IndexOf('=')).Trim().ToLowerInvariant(), p => p.Substring(p.IndexOf('=') + 1).Trim());
		}
		internal static bool Mapped(string url) { Uri u; return Uri.TryCreate(url, UriKind.Absolute, out u) && Hosts().ContainsKey(u.Host.ToLowerInvariant()); }

		async Task FetchCached(string cacheFile)
		{
			if (File.Exists(cacheFile)) { bytes = File.ReadAllBytes(cacheFile); progress = 1f; done = true; return; }
			await Fetch(null);
			if (error == null && bytes != null) File.WriteAllBytes(cacheFile, bytes);
		}
		async Task Fetch(WWWForm form)
		{
			try
			{
				var u = new Uri(url);
				string target;
				// Unity would request any host; this stub fails every host that WWW_HOSTS does not
				// map.
				if (!Hosts().TryGetValue(u.Host.ToLowerInvariant(), out target)) throw new HttpRequestException("Could not resolve host: " + u.Host);
				var req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, "http://" + target + u.PathAndQuery);
				req.Headers.Host = u.Authority;
				if (form != null) req.Content = new FormUrlEncodedContent(form.fields);
				using (var resp = await client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead))
				{
					var total = resp.Content.Headers.ContentLength ?? 0;
					var ms = new MemoryStream();
					var stream = await resp.Content.ReadAsStreamAsync();
					var buf = new byte[8192];
					int n;
					while ((n = await stream.ReadAsync(buf, 0, buf.Length)) > 0) { ms.Write(buf, 0, n); if (total > 0) progress = Math.Min(0.99f, (float)ms.Length / total); }
					if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
					else bytes = ms.ToArray();
				}
			}
			catch (Exception e) { error = e.Message; bytes = null; }
			progress = 1f;
			done = true;
		}
		/// <summary>Gives the request up to the given real milliseconds to finish.</summary>
		internal void Wait(int ms) { if (!done) task.Wait(ms); }
		/// <summary>
		/// This does nothing, so the request keeps running, unlike Unity's Dispose, which aborts
		/// it.
		/// </summary>
		public void Dispose() { }
	}
}
