using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>The host's part: registers every scene and prefab, runs the frame loop and carries out typed commands.</summary>
public class Player
{
	public bool Quit { get { return Application.quitRequested; } }

	public Player(Action<string> log = null)
	{
		Engine.Reset();
		Application.quitRequested = false;
		Engine.OnLog = log;
		Scenes.Register();
	}

	public void Start(string scene)
	{
		Engine.LoadNow(scene);
		Engine.Tick();
	}

	/// <summary>Carries out one command line and returns what it prints (log lines go to the log as they come).</summary>
	public List<string> Do(string line)
	{
		var a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		var output = new List<string>();
		if (a.Length == 0) return output;
		Func<int, float> f = i => float.Parse(a[i], CultureInfo.InvariantCulture);
		switch (a[0])
		{
			case "wait": Engine.RunFor(f(1)); break;
			case "screen": output.AddRange(GUI.Drawn.Select(e => e.ToString())); break;
			case "tap": Tap(f(1), f(2)); break;
			case "press":
				var e = GUI.Drawn.FirstOrDefault(x => x.index == int.Parse(a[1]));
				if (e == null) output.Add("no element " + a[1]);
				else Tap(e.rect.center.x, e.rect.center.y);
				break;
			case "key":
				Input.HoldKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true), a.Length > 2 ? Mathf.Max(1, Mathf.RoundToInt(f(2) * 30)) : 1);
				Engine.RunFor(a.Length > 2 ? f(2) + 2 * Engine.FrameTime : 2 * Engine.FrameTime);
				break;
			case "drag":
				Input.Drag(f(1), f(2), f(3), f(4), f(5));
				Engine.RunFor(f(5) + 2 * Engine.FrameTime);
				break;
			case "objects":
				foreach (var g in UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(t => t.gameObject))
					if (a.Length < 2 || g.tag == a[1]) output.Add(g.name + " tag=" + g.tag + " at " + g.transform.position + (g.audio != null && g.audio.isPlaying ? " playing " + g.audio.clip.name : ""));
				break;
			case "quit": Application.Quit(); break;
			default: output.Add("unknown command: " + a[0]); break;
		}
		return output;
	}

	/// <summary>A one-frame touch and click at a GUI point; the button under it gets it the frame after.</summary>
	public void Tap(float x, float y)
	{
		Input.Tap(x, y);
		Engine.RunFor(3 * Engine.FrameTime);
	}
}
