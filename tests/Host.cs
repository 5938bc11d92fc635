using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh player in its own save folder for each test, and ways to find and press what is on screen.</summary>
public class Host : IDisposable
{
	public readonly Player Player;
	public readonly string Folder = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));

	public Host(string scene = null)
	{
		Directory.CreateDirectory(Folder);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Folder);
		Player = new Player();
		if (scene != null) Player.Start(scene);
	}

	public void Wait(float seconds) { Engine.RunFor(seconds); }
	public string Screen() { return string.Join("\n", GUI.Drawn.Select(e => e.ToString())); }
	public bool Shows(string text) { return GUI.Drawn.Any(e => e.text == text || e.background == text); }
	/// <summary>Taps the centre of the last drawn element whose text or background is the one given.</summary>
	public void Press(string text)
	{
		var e = GUI.Drawn.LastOrDefault(x => (x.text == text || x.background == text) && x.kind == "Button") ?? GUI.Drawn.LastOrDefault(x => x.text == text || x.background == text);
		Assert.True(e != null, "nothing shows '" + text + "' on:\n" + Screen());
		Player.Tap(e.rect.center.x, e.rect.center.y);
	}
	public bool Logged(string part) { return Engine.Log.Any(l => l.Contains(part)); }
	public string Save() { var f = Path.Combine(Folder, "save"); return File.Exists(f) ? File.ReadAllText(f) : ""; }

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", null);
		try { Directory.Delete(Folder, true); } catch (IOException) { }
	}
}
