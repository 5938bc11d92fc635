/*
 * Runs the online features against a local server process. Serveur starts the built Server.dll,
 * reads the port it chose from its first listening line, and points the game's hosts at it through
 * WWW_HOSTS. Its output lines are collected under a lock, so tests can poll them with Printed
 * while the game runs. OnlineTests drive the level catalogue download, its cache and its failure
 * messages, and a Facebook share after a won match. Environment variables are process wide, so
 * Dispose clears WWW_HOSTS, and tests reassign it to cut off one host.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>The server stand-in on a free loopback port, with WWW_HOSTS sending the code's hosts to it; its output is kept.</summary>
public class Serveur : IDisposable
{
	/// <summary>
	/// Every non-null output line, appended on the reader thread; it is only read under a lock on
	/// itself.
	/// </summary>
	public readonly List<string> Sortie = new List<string>();
	readonly Process process;

	public Serveur(string dossier, string options = "")
	{
		// The build in stubs/Server/bin, found upward from the tests.
		var dossiers = new List<string>();
		// Collects stubs/Server/bin under every ancestor of the test binaries, nearest first, so
		// the closest build is the one found.
		for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent) dossiers.Add(Path.Combine(d.FullName, "stubs", "Server", "bin"));
		var dll = dossiers.Where(Directory.Exists)
			.SelectMany(d => Directory.GetFiles(d, "Server.dll", SearchOption.AllDirectories)).FirstOrDefault();
		Assert.True(dll != null, "build stubs/Server first");
		// Port argument 0 lets the server pick a port; options such as a rate or a name go after
		// the folder.
		process = new Process { StartInfo = new ProcessStartInfo("dotnet", "\"" + dll + "\" 0 \"" + dossier + "\" " + options) { RedirectStandardOutput = true, UseShellExecute = false } };
		var port = new TaskCompletionSource<string>();
		process.OutputDataReceived += (s, e) =>
		{
			if (e.Data == null) return;
			lock (Sortie) Sortie.Add(e.Data);
			if (e.Data.StartsWith("listening on http://")) port.TrySetResult(e.Data.Substring(20).TrimEnd('/'));
		};
		process.Start();
		process.BeginOutputReadLine();
		// Waits up to 20 s of real time for that line.
		Assert.True(port.Task.Wait(20000), "the server stand-in did not start");
		// Maps each of the three hosts to the same host:port, as name=address pairs joined by
		// commas.
		Environment.SetEnvironmentVariable("WWW_HOSTS", string.Join(",", new[] { "www.levels-host.example", "paintball.example", "www.facebook.com" }.Select(x => x + "=" + port.Task.Result)));
	}
	/// <summary>Whether the server printed that, waiting up to the given real milliseconds for its output.</summary>
	public bool Printed(string part, int ms = 5000)
	{
		// Polls every 50 ms and always checks at least once, so ms 0 reports only what has already
		// been printed.
		for (var fin = DateTime.Now.AddMilliseconds(ms); ; System.Threading.Thread.Sleep(50))
		{
			lock (Sortie) if (Sortie.Any(l => l.Contains(part))) return true;
			if (DateTime.Now > fin) return false;
		}
	}
	/// <summary>Stops the server; the hosts stay mapped to its (now closed) port.</summary>
	public void Stop() { if (!process.HasExited) { process.Kill(); process.WaitForExit(); } }
	/// <summary>
	/// Clearing WWW_HOSTS stops a later test from sending requests to this dead port.
	/// </summary>
	public void Dispose() { Stop(); Environment.SetEnvironmentVariable("WWW_HOSTS", null); }
}

public class OnlineTests
{
	/// <summary>
	/// The first drawn text that starts with the prefix, or null.
	/// </summary>
	static string Texte(string debut) { var e = GUI.Drawn.FirstOrDefault(x => x.text != null && x.text.StartsWith(debut)); return e == null ? null : e.text; }
	/// <summary>
	/// Waits at most 300 steps of 0.1 s, 30 s of game time, and returns without failing; the
	/// assertion after it reports a timeout.
	/// </summary>
	static void Attendre(Host host, Func<bool> fait) { for (int i = 0; i < 300 && !fait(); i++) host.Wait(0.1f); }

	[Fact]
	public void CatalogueDownloadWithProgressLoadsTheLevelFailuresAndRefresh()
	{
		using (var host = new Host())
		{
			var dossier = Path.Combine(host.Folder, "niveaux");
			Directory.CreateDirectory(dossier);
			// 200000 zero bytes; the rate option slows the download so that progress can be read
			// part way through.
			File.WriteAllBytes(Path.Combine(dossier, "MarchageVillage.unity3d"), new byte[200000]);
			using (var serveur = new Serveur(dossier, "--rate 100000"))
			{
				host.Player.Start("OnlineLevels");
				Attendre(host, () => host.Shows("Start map"));
				Assert.True(host.Shows("MarchageVillage"), host.Screen());
				Assert.True(serveur.Printed("GET www.levels-host.example/apps/XFPaintball/OnlineLevelsMarchage.xml -> 200"));

				host.Press("Start map");
				// Reads the last word of the progress line, so "42%" gives 42; with no such line
				// yet it gives 0.
				Func<float> pourcent = () => float.Parse((Texte("Loading online content : MarchageVillage ==> ") ?? "0%").Split(' ').Last().TrimEnd('%'));
				Attendre(host, () => pourcent() > 0);
				Assert.InRange(pourcent(), 0.1f, 99.9f);
				host.Press("Refresh");					// mid-download: the list again, and the download that ends later loads nothing
				var cache = Path.Combine(host.Folder, "wwwcache");
				// One file in wwwcache means the abandoned download still finished and was cached.
				Attendre(host, () => Directory.GetFiles(cache).Length == 1);
				host.Wait(0.5f);
				Assert.True(host.Shows("Start map") && !host.Logged("exception"), host.Screen());
				host.Press("Start map");
				Attendre(host, () => Application.loadedLevelName == "MarchageVillage");
				host.Wait(0.5f);
				Assert.NotNull(GameObject.Find("PersoMarchage"));
				host.Press("PauseMenu");				// the first Charger, on a loader it creates
				host.Wait(1);
				Assert.Equal("_menuScenes", Application.loadedLevelName);

				// With the server killed, the catalogue request fails and the French error
				// appears.
				serveur.Stop();
				host.Player.Start("OnlineLevels");
				Attendre(host, () => Texte("Impossible") != null);
				Assert.StartsWith("Impossible de récupérer les données.", Texte("Impossible"));
			}
			// A second level file, which the new server serves alongside the first.
			File.WriteAllBytes(Path.Combine(dossier, "Atelier.unity3d"), new byte[10]);
			using (var serveur = new Serveur(dossier))
			{
				host.Press("Refresh");
				Attendre(host, () => host.Shows("Atelier"));
				var boutons = GUI.Drawn.Where(e => e.text == "Start map").ToList();
				// The second Start button is MarchageVillage, which comes from the cache, so the
				// server never logs a .unity3d request.
				host.Player.Tap(boutons[1].rect.center.x, boutons[1].rect.center.y);	// MarchageVillage: from the cache
				Attendre(host, () => Application.loadedLevelName == "MarchageVillage");
				Assert.False(serveur.Printed(".unity3d", 0));

				host.Player.Start("OnlineLevels");
				Attendre(host, () => host.Shows("Atelier"));
				// The server stops after the list is shown, so only the level download fails.
				serveur.Stop();
				var atelier = GUI.Drawn.First(e => e.text == "Start map");
				host.Player.Tap(atelier.rect.center.x, atelier.rect.center.y);		// not in the cache
				Attendre(host, () => Texte("Impossible de récupérer la map Atelier") != null);
				Assert.NotNull(Texte("Impossible de récupérer la map Atelier"));
				host.Press("Refresh");
				Attendre(host, () => Texte("Impossible de récupérer les données") != null);
				Assert.NotNull(Texte("Impossible de récupérer les données"));
			}
		}
	}

	[Fact]
	public void ShareAWonMatchSignsInThroughTheRelayAndPosts()
	{
		using (var host = Host.Menu(Host.Sauvegarde(20, 0)))
		using (var serveur = new Serveur(host.Folder, "--name Lucie"))
		{
			// Keeps the full mapping so it can be restored after one host is cut off.
			var hotes = Environment.GetEnvironmentVariable("WWW_HOSTS");
			host.Press("btn_facebook");			// the menu's button opens the panel
			Assert.True(host.Shows("Share") && host.Shows("Cancel"), host.Screen());
			host.Press("Cancel");
			Assert.False(host.Shows("Share"));

			foreach (var b in new[] { "Field", "David", "Start" }) host.Go(b);
			host.Wait(1.5f);
			Assert.True(host.Logged("Flurry logEvent Play_CSFieldSmall"));
			var partie = GameObject.Find("MainObject").GetComponent<MainScriptPartie>();
			// Aims at the first live bot and fires until a team wins, for at most 40 rounds.
			for (int i = 0; i < 40 && partie.teamGagnante == 0; i++)
			{
				var bot = UnityEngine.Object.FindObjectsOfType(typeof(Bots)).Cast<Bots>().First(x => !x.Dead);
				var joueur = GameObject.Find("Joueur").transform;
				var d = bot.Tete.position - joueur.position;
				float angle = Mathf.DeltaAngle(joueur.eulerAngles.y, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg);
				// The drag length is angle / 0.25, so a 10 degree turn becomes a 40 pixel drag.
				if (Mathf.Abs(angle) > 1) host.Player.Do("drag 500 300 " + (500 + angle / 0.25f) + " 300 0.5");
				host.Player.Do("drag 857 614 857 614 1");		// fire
			}
			host.Wait(2.5f);
			Assert.True(host.Shows("Victory"), host.Screen());

			// Sign-in page not reachable (OpenURL only logs): GetCode is refused and the panel comes back.
			Environment.SetEnvironmentVariable("WWW_HOSTS", string.Join(",", hotes.Split(',').Where(h => !h.StartsWith("www.facebook.com"))));
			host.Press("GUI_Bouton_Facebook");
			host.Press("Share");
			Assert.False(host.Shows("Share"));
			host.Wait(4);
			Assert.True(host.Logged("OpenURL https://www.facebook.com/dialog/oauth?client_id=") && host.Logged("GetUserError"));
			Assert.True(host.Shows("Share"), host.Screen());
			Assert.False(host.Shows("GUI_Bouton_Facebook"));

			// Restoring the mapping lets the sign-in reach the server.
			Environment.SetEnvironmentVariable("WWW_HOSTS", hotes);
			host.Press("Share");
			host.Wait(4);
			Assert.True(serveur.Printed("signed in: device=" + SystemInfo.deviceUniqueIdentifier + " name=Lucie"));
			Assert.True(serveur.Printed("post 1: joueur=Lucie idUser=1 niveau=CSFieldSmall enemies=3 reputation=13 time=0'"), string.Join("\n", serveur.Sortie));
			Assert.False(host.Shows("Share"));

			// From the menu, with no match running, Share posts the saved profile's totals (20 fame from the save, 13 won).
			host.Go("Menu");
			host.Player.Tap(500, 300);			// the title
			host.Wait(0.5f);
			host.Press("btn_facebook");
			host.Press("Share");
			host.Wait(1);
			Assert.True(serveur.Printed("post 2: joueur=Lucie idUser=1 niveau=_menu enemies=3 reputation=33 time=0'"), string.Join("\n", serveur.Sortie));
			// No exception may have been logged at any point in the run.
			Assert.False(host.Logged("exception"));
		}
	}
}
