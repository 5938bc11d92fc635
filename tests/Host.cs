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
	/// <summary>A save in the form GameData.SauvegarderXML writes: David and the characters given unlocked.</summary>
	public static string Sauvegarde(int reputation, int argent, params string[] persos)
	{
		string p = "";
		foreach (var n in persos.Concat(new[] { "David" }))
			p += "<Personnage Nom=\"" + n + "\" Utilise=\"False\" Debloque=\"True\" DebloqueBarman=\"True\" Reputation=\"0\" NbrPartie=\"0\" NbrGagnees=\"0\" EnnemisElminies=\"0\" NbrSorties=\"0\" MeilleurTemps=\"0\" TempsTotal=\"0\" NbrBilles=\"0\"></Personnage>";
		return "<Savegame><Joueur Nom=\"Joueur\" Reputation=\"" + reputation + "\" Argent=\"" + argent + "\" TutoBarman=\"False\" TutoField=\"False\" Langue=\"en\" NbrPartie=\"0\" NbrGagnees=\"0\" EnnemisElminies=\"0\" NbrSorties=\"0\" MeilleurTemps=\"0\" TempsTotal=\"0\" NbrBilles=\"0\"></Joueur>"
			+ "<Options Sensibility=\"0.75\" Son=\"True\" Music=\"True\" ></Options><Personnages>" + p + "</Personnages>"
			+ "<Armes><Arme Nom=\"Rookie\" Utilisee=\"False\" Debloquee=\"True\" Equipe=\"True\"></Arme></Armes>"
			+ "<Billes><Bille Nom=\"Abyss\" Utilisee=\"False\" Debloquee=\"True\" Equipe=\"True\" Quantite=\"500\"></Bille></Billes>"
			+ "<Maps><Map Nom=\"CSFieldSmall\" Utilisee=\"False\" Debloquee=\"True\"></Map></Maps><Modes><Mode Nom=\"TimeAttack\" Utilisee=\"False\" Debloquee=\"True\"></Mode></Modes>"
			+ "<ListeHF></ListeHF><Marchages></Marchages></Savegame>";
	}

	/// <summary>A player on "_menu" with that save (none: a first start), past the splash and the title.</summary>
	public static Host Menu(string save = null)
	{
		var host = new Host();
		if (save != null) File.WriteAllText(Path.Combine(host.Folder, "save"), save);
		host.Player.Start("_menu");
		host.Wait(2.5f);
		host.Player.Tap(500, 300);
		host.Wait(0.5f);
		return host;
	}
	/// <summary>Presses and lets the camera travel.</summary>
	public void Go(string what) { Press(what); Wait(3); }
	public bool Logged(string part) { return Engine.Log.Any(l => l.Contains(part)); }
	public string Save() { var f = Path.Combine(Folder, "save"); return File.Exists(f) ? File.ReadAllText(f) : ""; }

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", null);
		try { Directory.Delete(Folder, true); } catch (IOException) { }
	}
}
