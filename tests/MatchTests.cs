/*
 * Plays whole matches through the player's scenes the way a user would. Mission enters a game
 * through the menu's buttons, while Match fills ParamBots and calls Chargement directly; both then
 * reseed Random so that the bots behave the same on every run. Fire, Walk, Sprint, Turn and Face
 * turn intentions into drags at fixed HUD coordinates, and Face converts a heading into a pixel
 * distance. Assertions read state through fresh GameObject lookups (Joueur, Partie, Bots), through
 * GUI.Drawn and the Text helper, and through the save text. Each test owns its Host in a using
 * block, and some tests open a second one after the first is disposed.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The matches through the player's scenes, with the taps and drags a user would make.</summary>
public class MatchTests
{
	/// <summary>David's mission from the menu: the field, David's card, Start; waits for the countdown when asked.</summary>
	static Host Mission(bool countdown = true)
	{
		var host = Host.Menu();
		host.Go("Field");
		host.Go("David");
		host.Press("Start");
		Hasard();
		// Waiting 4.5 s of game time lets the 3, 2, 1 countdown that StartAMissionFromTheMenu
		// watches run out, so callers begin with the match under way; Mission(false) leaves the
		// countdown to the caller.
		if (countdown) host.Wait(4.5f);
		return host;
	}
	/// <summary>A match started as the barman's picker starts one (a test match).</summary>
	static Host Match(string map, ModeJeuData.TypePartie type)
	{
		var host = Host.Menu();
		var p = ParamBots.GetInstance();
		p.type = type;
		p.perso = GameData.GetInstance().GetPersoSaveByName("David");
		p.partieTest = true;
		// The loading image passed is the map's own name, as when a mission's CSFieldSmall load
		// shows CSFieldSmall_0.
		Chargement.GetInstance().Charger(map, map, 3);
		Hasard();
		host.Wait(4.5f);
		return host;
	}

	/// <summary>The match's chances (ads, bot picks and aim) drawn from a known start, whatever the menu drew before.</summary>
	static void Hasard() { Random.InitState(0); }

	/// <summary>
	/// These are looked up again on every use, so after a restart or a scene change they find the
	/// new objects; Bots is empty when no bot exists, as in the Assaut round.
	/// </summary>
	static MainPlayerTactil Joueur { get { return GameObject.Find("Joueur").GetComponent<MainPlayerTactil>(); } }
	static MainScriptPartie Partie { get { return GameObject.Find("MainObject").GetComponent<MainScriptPartie>(); } }
	static Bots[] Bots { get { return Object.FindObjectsOfType(typeof(Bots)).Cast<Bots>().ToArray(); } }
	/// <summary>The text of the last element drawn at that place (within a pixel).</summary>
	static string Text(float x, float y) { var e = GUI.Drawn.LastOrDefault(d => Mathf.Abs(d.rect.x - x) < 1 && Mathf.Abs(d.rect.y - y) < 1); return e == null ? null : e.text; }

	// The HUD's places (MainPlayerTactil's HD layout at 1024x768, the joystick's zone from the prefab).
	static void Fire(Host host, float s) { host.Player.Do("drag 857 614 857 614 " + s); }
	/// <summary>
	/// A 5-pixel pull inside the joystick zone, held for s seconds.
	/// </summary>
	static void Walk(Host host, float s) { host.Player.Do("drag 251 460 251 455 " + s); }
	static void Sprint(Host host, float s) { host.Player.Do("drag 61 402 61 402 " + s); }
	/// <summary>
	/// A horizontal swipe of px pixels over half a second; at 0.25 degree a pixel, 120 pixels turn
	/// the view by about 30 degrees, which the controls test accepts as anywhere from 20 to 40.
	/// </summary>
	static void Turn(Host host, float px) { host.Player.Do("drag 500 300 " + (500 + px) + " 300 0.5"); }
	/// <summary>Turns the view toward a point, as the finger would (0.25 degree a pixel at the default sensitivity).</summary>
	static void Face(Host host, Vector3 p)
	{
		var d = p - Joueur.transform.position;
		// Atan2(x, z) measures the heading from +z toward +x, as eulerAngles.y does, and
		// DeltaAngle wraps the difference into -180..180: facing 350 with the target at 10 gives
		// 20, so Turn is asked for 80 pixels.
		float angle = Mathf.DeltaAngle(Joueur.transform.eulerAngles.y, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg);
		// Differences under one degree send no drag, so calling this again on a target already in
		// sight does nothing.
		if (Mathf.Abs(angle) > 1) Turn(host, angle / 0.25f);
	}
	/// <summary>Aims at each bot still in and fires until it is out.</summary>
	static void HitAll(Host host)
	{
		// Gives up after 40 rounds, and stops as soon as no bot is standing or teamGagnante is no
		// longer 0, which happens once a team has won.
		for (int i = 0; i < 40 && Bots.Any(b => !b.Dead) && Partie.teamGagnante == 0; i++)
		{
			// Aims again at the head before each burst, because the bot may have moved since the
			// last one.
			Face(host, Bots.First(b => !b.Dead).Tete.position);
			Fire(host, 1);
		}
	}

	[Fact]
	public void StartAMissionFromTheMenu()
	{
		using (var host = Mission(false))
		{
			bool chargement = false;
			var decompte = new System.Collections.Generic.List<string>();
			// Each of the 150 ticks records whether CSFieldSmall's loading image was drawn, and
			// adds the text drawn where the countdown appears whenever it is new, keeping the
			// order of first sight.
			for (int i = 0; i < 150; i++)
			{
				Engine.Tick();
				chargement |= GUI.Drawn.Any(e => e.background != null && e.background.StartsWith("CSFieldSmall_0"));
				var t = Text(461, 230);
				if (t != null && !decompte.Contains(t)) decompte.Add(t);
			}
			Assert.True(chargement);
			Assert.Equal("CSFieldSmall", Application.loadedLevelName);
			// A "0" may also appear at that place, so it is dropped before comparing.
			Assert.Equal(new[] { "3", "2", "1" }, decompte.Where(t => t != "0").ToArray());
			Assert.True(host.Shows("GO"));
			Assert.True(Partie.partieLancee);
			Assert.Equal(new Vector3(0, 1, 0), Joueur.transform.position);
			Assert.True(Vector3.Dot(Joueur.transform.forward, Vector3.forward) > 0.99f);
			Assert.Equal(3, Bots.Count(b => b.name == "David(Clone)" && b.tag == "Team2"));
			foreach (var s in new[] { "btn_pause", "TimeAttack", "btn_tir", "btn_cible", "btn_up", "sprint", "Abyss_inter", "50 / 50", "btn_bot_in" }) Assert.True(host.Shows(s), s);
			Assert.True(Joueur.Comp.myJoystick.fondJoystick.guiTexture.enabled);
			Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		}
	}

	[Fact]
	public void TheControlsMoveLookFireAimCrouchSprintAndReload()
	{
		using (var host = Mission())
		{
			// Picks the bot whose start spot lies on x = 0, the same x as the player's spawn at
			// (0, 1, 0).
			var bot = Bots.First(b => b.startPosition.position.x == 0);
			Face(host, bot.Tete.position);
			Assert.True(host.Shows("cible_Lock"), "the aim assist locks on the bot in sight");
			// At most six half-second bursts, aiming again before each one.
			for (int i = 0; i < 6 && !bot.Dead; i++) { Face(host, bot.Tete.position); Fire(host, 0.5f); }
			Assert.True(bot.Dead);
			Assert.True(host.Logged("Touché"));
			Assert.True(host.Shows("Hit") && host.Shows("dollar") && host.Shows("10"));
			// The ammo label reads "n / 50", and the number before the first space is the count of
			// balls left.
			int balles = int.Parse(GUI.Drawn.First(e => e.text.EndsWith(" / 50")).text.Split(' ')[0]);
			Assert.InRange(balles, 40, 49);
			// The saved Abyss stock follows the magazine: with 45 balls left it must read 495.
			Assert.Equal(450 + balles, GameData.GetInstance().GetBilleSaveByName("Abyss").Quantite);
			host.Wait(2);
			Assert.True(Vector3.Distance(bot.transform.position, bot.startPosition.position) < 1, "walked back out");

			// The tap near the top right reloads; after 1.2 s the magazine shows full again.
			host.Player.Tap(900, 50);
			host.Wait(1.2f);
			Assert.True(host.Shows("50 / 50"));

			// The same tap toggles aim mode on and off; while aiming, the vignette shows and the
			// field of view narrows below 50.
			host.Player.Tap(941, 506);
			host.Wait(1);
			Assert.True(Joueur.ModeAim && host.Shows("vignettage") && Joueur.cam.fov < 50);
			host.Player.Tap(941, 506);
			Assert.False(Joueur.ModeAim);

			// The tap at the bottom left toggles crouching, which halves the controller's height
			// from 2 to 1.
			host.Player.Tap(50, 706);
			Assert.Equal(1, Joueur.GetComponent<CharacterController>().height);
			Assert.True(host.Shows("btn_crouch"));
			host.Player.Tap(50, 706);
			host.Wait(1);
			Assert.Equal(2, Joueur.GetComponent<CharacterController>().height);

			float lacet = Joueur.transform.eulerAngles.y;
			Turn(host, 120);
			Assert.InRange(Mathf.DeltaAngle(lacet, Joueur.transform.eulerAngles.y), 20, 40);
			// A 100-pixel upward drag tilts the camera up; that pitch reads as an angle wrapped
			// below 360 (-25 shows as 335), hence the check for more than 300.
			host.Player.Do("drag 500 300 500 200 0.5");
			Assert.True(Joueur.cam.transform.localEulerAngles.x > 300, "looks up");
			var depart = Joueur.transform.position;
			host.Player.Do("drag 251 690 251 695 1");
			Assert.InRange(Vector3.Distance(Joueur.transform.position, depart), 2.5f, 4.5f);
			depart = Joueur.transform.position;
			// This gesture is played out by the ticks of the Wait that follows, so the player is
			// sprinting when the checks run.
			Input.Drag(61, 402, 61, 402, 2);
			host.Wait(1.5f);
			Assert.True(Joueur.ModeCourse && GameObject.FindObjectsOfType(typeof(GUIScript)).Cast<GUIScript>().Count(c => c.Afficher) == 2);
			host.Wait(1);
			Assert.True(Vector3.Distance(Joueur.transform.position, depart) > 9);
		}
		using (var host = Match("Arach", ModeJeuData.TypePartie.Assaut))
		{
			// Hit while sprinting and reloading (no bots here): once back, the reload ends and the sight is as wide as before.
			System.Func<float> viseur = () => GUI.Drawn.Last(e => e.background == "cible" || e.background == "cible_Lock").rect.width;
			// The width of the sight as drawn last, taken before any shot widens it.
			float largeur = viseur();
			Fire(host, 0.5f);
			Input.Drag(61, 402, 61, 402, 1);
			host.Wait(0.3f);
			host.Player.Tap(900, 50);
			Assert.True(Joueur.ModeCourse);
			// Hits the player directly, as a bot's ball would, while he is sprinting and
			// reloading.
			Joueur.Toucher(Joueur.transform);
			host.Wait(4);
			Assert.True(host.Shows("50 / 50"));
			Assert.Equal(largeur, viseur());
		}
	}

	[Fact]
	public void BotsTakeCoverTargetThePlayerFireAndHitHim()
	{
		using (var host = Mission())
		{
			// Five seconds give every bot time to take its cover and open fire.
			host.Wait(5);
			Assert.True(Bots.All(b => b.CouvertCible != null && b.CouvertCible.Occupe) && Bots.Count(b => b.Couvert) >= 2, "covers");
			Assert.True(Bots.Any(b => b.CibleActuelle == Joueur.transform), "one holds the player");
			Assert.True(Bots.Any(b => b.Arme.audio.lastOneShot != null), "one fired");
			// Holds the joystick for 15 s and runs up to 450 ticks, stopping as soon as the player
			// is out.
			Input.Drag(251, 460, 251, 455, 15);
			for (int i = 0; i < 450 && !Joueur.Dead; i++) Engine.Tick();
			Assert.True(host.Logged("Joueur touché par David(Clone)"));
			Assert.True(Joueur.Dead && host.Shows("peinture"));
			host.Wait(1);
			Assert.DoesNotContain(Bots, b => b.CibleActuelle == Joueur.transform);		// none keeps aiming at him while he is out
			// Up to 75 more ticks for the player to come back in, which must be at his spawn.
			for (int i = 0; i < 75 && Joueur.Dead; i++) Engine.Tick();
			Assert.False(Joueur.Dead);
			Assert.Equal(new Vector3(0, 1, 0), Joueur.transform.position);
		}
	}

	[Fact]
	public void TimeAttackWinIsSavedAndUnlocksMarcoThenAReplayedRoundIsLostAndMenuLeaves()
	{
		using (var host = Mission())
		{
			// Hitting all three bots wins the time-attack round, and the save then records 13
			// fame, 130 money, one win, three eliminations and Marco unlocked.
			HitAll(host);
			host.Wait(2.5f);
			foreach (var s in new[] { "victoire", "Victory", "Goals : 1", "Hits : 3", "Outs : 0", "Fame earned : 13", "Money earned : 130", "Play again", "Menu" }) Assert.True(host.Shows(s), s);
			Assert.Contains(GUI.Drawn, e => e.text.StartsWith("Time : 0'"));
			var save = host.Save();
			Assert.Contains("Reputation=\"13\" Argent=\"130\"", save);
			Assert.Contains("<Personnage Nom=\"Marco\" Utilise=\"False\" Debloque=\"True\"", save);
			Assert.Contains("NbrGagnees=\"1\" EnnemisElminies=\"3\"", save);
			Assert.Contains("Quantite=\"4", save);

			// Play again brings the three bots back at once; the new round starts after its
			// countdown.
			host.Press("Play again");
			Assert.Equal(3, Bots.Count(b => !b.Dead));
			host.Wait(4);
			Assert.True(Partie.partieLancee);
			// Walks in one-second steps, 30 at most, until the Defeat screen shows.
			for (int i = 0; i < 30 && !host.Shows("Defeat"); i++) Walk(host, 1);
			host.Wait(2.5f);
			Assert.True(host.Shows("defaite") && host.Shows("Defeat") && host.Shows("Outs : 1"));
			// A lost round earns no goal, so no goal money; the won round's money is kept.
			Assert.True(host.Shows("Goals : 0") && host.Shows("Money earned : 0"));
			Assert.Contains("Argent=\"130\"", host.Save());
			// Both rounds are counted as played, and only the first as won.
			Assert.Contains("NbrPartie=\"2\" NbrGagnees=\"1\"", host.Save());
			host.Go("Menu");
			Assert.Equal("_menu", Application.loadedLevelName);
		}
	}

	[Fact]
	public void OverkillBotsComeBackAndTheMatchEndsAsAWinAfterTheTimeLimit()
	{
		using (var host = Match("PakistanJardin", ModeJeuData.TypePartie.Overkill))
		{
			// An Overkill match shows its time limit from the start.
			Assert.True(host.Shows("Time left : "));
			var bot = Bots[0];
			Face(host, bot.Tete.position);
			for (int i = 0; i < 6 && !bot.Dead; i++) { Face(host, bot.Tete.position); Fire(host, 0.5f); }
			Assert.True(bot.Dead && host.Shows("Hits : 1"));
			// Five seconds later the hit bot is back in play.
			host.Wait(5);
			Assert.False(bot.Dead);
			// 58 more seconds pass the time limit, which ends the match with the win screen and no
			// money earned.
			host.Wait(58);
			Assert.True(host.Shows("palier") && host.Shows("Well done") && host.Shows("Money earned : 0"));
			host.Go("Menu");
			// Leaving sends the player to the map's own menu scene rather than _menu.
			Assert.Equal("_menu_Pakistan", Application.loadedLevelName);
		}
	}

	[Fact]
	public void SurvivalShootSendsWavesFromTheSpawnsAndHitBotsLeaveByTheExit()
	{
		using (var host = Match("CSFieldBig", ModeJeuData.TypePartie.SurvivalShoot))
		{
			// The first wave waits intervalAttente from time 0 of the game, so it is long due: it starts at once.
			Assert.Equal(1, Partie.numeroVague);
			host.Wait(5);
			// The first wave brings five bots, all started from points tagged Spawn.
			Assert.Equal(5, Bots.Length);
			Assert.True(Bots.All(b => b.startPosition.tag == "Spawn"));
			var bot = Bots.OrderBy(b => Vector3.Distance(b.transform.position, Joueur.transform.position)).First();
			for (int i = 0; i < 10 && !bot.Dead; i++) { Face(host, bot.Tete.position); Fire(host, 0.5f); }
			Assert.Equal(1, Partie.nombreBotElimines);
			// At most 60 rounds: fire at the first standing bot, or wait half a second when none
			// is standing, until the match enters Attente between waves.
			for (int i = 0; i < 60 && !Partie.Attente; i++)
			{
				var b = Bots.FirstOrDefault(x => !x.Dead);
				if (b == null) host.Wait(0.5f);
				else { Face(host, b.Tete.position); Fire(host, 0.5f); }
			}
			Assert.True(host.Shows("Next wave 2"));
			host.Wait(5.5f);
			Assert.True(host.Shows("Wave 2 started !") && Partie.numeroVague == 2);
			// The first bot hit has since left through the exit and been destroyed, so it compares
			// equal to null.
			Assert.True(bot == null, "left by SortieBot");
			// Restarted mid-wave, the round starts again from the first wave.
			host.Player.Tap(30, 30);
			host.Press("MenuInGame_restart_off");
			host.Wait(4);
			Assert.Equal(1, Partie.numeroVague);
		}
	}

	[Fact]
	public void SurvivalFlagFlagsArePickedUpByWalkingIntoThem()
	{
		using (var host = Match("CSFieldBig", ModeJeuData.TypePartie.SurvivalFlag))
		{
			var flag = GameObject.FindGameObjectWithTag("Flag");
			// Flag spots are compared at y = 0, since the flag itself sits at ground height.
			var spots = GameObject.FindGameObjectsWithTag("FlagPosition").Select(f => new Vector3(f.transform.position.x, 0, f.transform.position.z)).ToList();
			Assert.Contains(flag.transform.position, spots);
			Assert.True(host.Shows("flag") && Text(466, 27) == "0");
			Face(host, flag.transform.position);
			// Up to four sprints of 3 s each toward the flag; once picked up, the flag is
			// destroyed.
			for (int i = 0; i < 4 && flag != null; i++) Sprint(host, 3);
			Assert.True(flag == null);
			Assert.True(host.Shows("Drapeau ramasse !") && Text(466, 27) == "1");
			var suivant = GameObject.FindGameObjectWithTag("Flag");
			Assert.Contains(suivant.transform.position, spots);
			// The next flag appears at another known spot, more than 30 units away from the
			// player.
			Assert.True(Vector3.Distance(suivant.transform.position, Joueur.transform.position) > 30);
		}
	}

	[Fact]
	public void QGSpawnsTheObjectiveWhoseScoreRisesAndNeitherQGNorAssautEnds()
	{
		using (var host = Match("Arach", ModeJeuData.TypePartie.QG))
		{
			var objectif = GameObject.Find("Objectif");
			// The objective spawns 20 units ahead along z, and its team-2 score is drawn near the
			// top of the screen, starting at 0.
			Assert.Equal(new Vector3(0, 0, 20), objectif.transform.position);
			Assert.Equal("0", Text(412, 38.4f));
			host.Wait(20);
			Assert.True(objectif.GetComponent<Objectif>().scoreTeam2 > 0);
			Assert.Equal(objectif.GetComponent<Objectif>().scoreTeam2.ToString(), Text(412, 38.4f));
			host.Wait(60);
			// After 80 s in all, teamGagnante is still 0: QG has no end.
			Assert.Equal(0, Partie.teamGagnante);
		}
		using (var host = Match("Arach", ModeJeuData.TypePartie.Assaut))
		{
			// After 70 s an Assaut match still runs, and it never has any bots.
			host.Wait(70);
			Assert.Empty(Bots);
			Assert.True(host.Shows("Assaut") && Partie.partieLancee);
		}
	}

	[Fact]
	public void PauseFreezesAndItsMenuResumesRestartsSetsOptionsAndLeaves()
	{
		using (var host = Mission())
		{
			host.Player.Tap(30, 30);
			// Pausing sets timeScale to 0, so each frame's Time.Advance adds FrameTime × 0 and
			// fixedTime, which is Time.time, stays the same through the 2 s waited.
			Assert.Equal(0, Time.timeScale);
			float t = Time.fixedTime;
			host.Wait(2);
			Assert.Equal(t, Time.fixedTime);
			Assert.False(host.Shows("btn_tir"));
			host.Press("MenuInGame_resume_off");
			Assert.Equal(1, Time.timeScale);
			Assert.True(host.Shows("btn_tir"));

			host.Player.Tap(30, 30);
			host.Press("MenuInGame_options_off");
			Assert.True(host.Shows("Sensitivity : 0.75") && host.Shows("On"));
			var curseur = GUI.Drawn.First(e => e.kind == "Slider").rect;
			// Drags the slider's knob from its centre to three quarters of the slider's width; the
			// save then holds a sensitivity of 1.5.
			Input.Drag(curseur.center.x, curseur.center.y, curseur.x + curseur.width * 0.75f, curseur.center.y, 0.3f);
			host.Wait(0.5f);
			// The On button turns the music off, and Francais switches the labels, so "Music" now
			// reads "Musique"; the back arrow closes the options and saves.
			host.Press("On");
			host.Press("Francais");
			Assert.True(host.Shows("Musique"));
			var retour = GUI.Drawn.Where(e => e.background == "FlecheRetour").Last().rect;
			host.Player.Tap(retour.center.x, retour.center.y);
			Assert.Contains("Music=\"False\"", host.Save());
			Assert.Contains("Sensibility=\"1.5\"", host.Save());
			Assert.Contains("Langue=\"fr\"", host.Save());

			// Restarting counts a second round, resumes time and shows the countdown's 3 again
			// before the match starts.
			host.Press("MenuInGame_restart_off");
			Assert.Equal(2, Partie.numeroManche);
			Assert.True(!Partie.partieLancee && Time.timeScale == 1 && Text(461, 230) == "3");
			host.Wait(4);
			host.Player.Tap(30, 30);
			host.Go("MenuInGame_Main_off");
			Assert.Equal("_menu", Application.loadedLevelName);
		}
		using (var host = Mission())
		{
			// The Escape key leaves the match for the menu within 3 s.
			host.Player.Do("key Escape");
			host.Wait(3);
			Assert.Equal("_menu", Application.loadedLevelName);
		}
	}

	/// <summary>Closes the barman's first lines and looks left, right, up and down.</summary>
	static void Regarder(Host host)
	{
		// Two taps on the dialogue box close the barman's first two lines; the drags then look
		// right, left, up and down from the screen's centre.
		host.Player.Tap(512, 720);
		host.Player.Tap(512, 720);
		foreach (var d in new[] { "600 300", "400 300", "500 200", "500 400" }) host.Player.Do("drag 500 300 " + d + " 0.5");
		host.Wait(1.5f);
	}

	/// <summary>The barman's Practice, through its first dialogue and the look step (a drag each way).</summary>
	static Host Tutoriel()
	{
		var host = Host.Menu(Host.Sauvegarde(10, 0));
		host.Go("Eddy");
		host.Go("Practice");
		Assert.Equal("MapTuto", Application.loadedLevelName);
		Assert.True(host.Shows("Hi! Let me show you the basics of paintball.") && host.Shows("Tap to continue"));
		// At first the fire and sprint buttons and the joystick are all hidden.
		Assert.False(host.Shows("btn_tir") || host.Shows("sprint") || Joueur.showJoystick);
		Regarder(host);
		Assert.True(Joueur.showJoystick && host.Shows("Reach the barman."));
		return host;
	}

	[Fact]
	public void TutorialDialoguesUnlockEachControlAndTheEndSavesTutoBarman()
	{
		using (var host = Tutoriel())
		{
			// A tap on the dialogue box moves on to the next line.
			System.Action suite = () => host.Player.Tap(512, 720);
			suite();
			Walk(host, 2);
			host.Wait(1.5f);
			Assert.True(host.Shows("Reach the flag.") && host.Shows("flag"));
			suite();
			Walk(host, 2);
			host.Wait(1.5f);
			Assert.True(host.Shows("Reach the flag crouching.") && Joueur.showAccroupi);
			suite();
			host.Player.Tap(50, 706);
			Walk(host, 4);
			host.Wait(1.5f);
			Assert.True(host.Shows("Reach the flag running.") && Joueur.showSprint);
			suite();
			// The crouch button blinks (1 s on, 1 s off): standing up takes a tap while it shows.
			for (int i = 0; i < 8 && Joueur.ModeAccroupi; i++) { host.Player.Tap(50, 706); host.Wait(0.3f); }
			Sprint(host, 2);
			host.Wait(1.5f);
			Assert.True(host.Shows("Fire 6 balls.") && Joueur.showTir, Joueur.transform.position + " " + Joueur.ModeAccroupi);
			suite();
			Fire(host, 3);
			host.Wait(1.5f);
			Assert.True(host.Shows("Aim and fire 5 more balls.") && Joueur.showAim);
			// Two lines here need two taps before the aim button responds.
			suite(); suite();
			for (int i = 0; i < 4 && !Joueur.ModeAim; i++) host.Player.Tap(941, 506);
			Fire(host, 3);
			host.Wait(1.5f);
			Assert.True(host.Shows("Well done, you know the basics."));
			// Four taps close the closing lines; 4 s later the game is back at _menu, with
			// TutoBarman saved.
			for (int i = 0; i < 4; i++) suite();
			host.Wait(4);
			Assert.Equal("_menu", Application.loadedLevelName);
			Assert.Contains("TutoBarman=\"True\"", host.Save());
		}
	}

	[Fact]
	public void BotTuningPanelChangesAreSavedToDataAndReadBack()
	{
		using (var host = new Host())
		{
			// The bot panel scene is registered before _menu starts, so the panel opens with the
			// menu.
			Scenes.BotsPanel();
			host.Player.Start("_menu");
			host.Wait(3);
			Assert.True(host.Shows("Precision : 0.2") && host.Shows("Aleatoire"));
			Assert.False(host.Logged("exception"));			// its OnGUI waits for its Start
			foreach (var p in new[] { "834 30", "330 90", "150 310", "730 90", "730 130" }) host.Player.Do("tap " + p);
			Assert.True(host.Shows("Precision : 0.25") && host.Shows("Agressif") && host.Shows("Defensif") && host.Shows("Sortie : 21"));
			host.Press("Valider");
			Assert.False(host.Shows("Valider"));
			var data = File.ReadAllText(Path.Combine(host.Folder, "data"));
			// Splitting on "<DataBots " yields one more piece than it has matches: three pieces
			// mean two entries, the default one and the new one.
			Assert.Equal(2, data.Split("<DataBots ").Length - 1);
			Assert.Contains("Precision=\"0.25\"", data);
			Assert.Contains("<Comportement Type=\"Defensif\" Sortie=\"21\"", data);

			// A fresh Player reads the data file back, much as a relaunched game would.
			var encore = new Player();
			Scenes.BotsPanel();
			encore.Start("_menu");
			host.Wait(3);
			host.Player.Do("tap 734 30");
			Assert.True(host.Shows("Precision : 0.25"));
			host.Player.Do("tap 190 30");
			Assert.True(host.Shows("Precision : 0.2") && ParamBots.GetInstance().datas.Count == 1);

			// On a device whose locale writes 0,25 the file (written with points) still reads, and a
			// name typed with quotes and brackets is saved as it is.
			new Player();
			// With the French culture, 0.25 is shown as "0,25", though the file stores it with a
			// point.
			Engine.Culture = new System.Globalization.CultureInfo("fr-FR");
			Scenes.BotsPanel();
			host.Player.Start("_menu");
			host.Wait(3);
			host.Player.Do("tap 734 30");
			Assert.True(host.Shows("Precision : 0,25"), host.Screen());
			// A name with quotes, angle brackets and an ampersand is set directly, then saved and
			// read back unchanged.
			ParamBots.GetInstance().datas[1].nom = "Bot \"<1>\" & co";
			host.Press("Valider");
			new Player();
			Scenes.BotsPanel();
			host.Player.Start("_menu");
			host.Wait(3);
			Assert.Equal(new[] { "Default", "Bot \"<1>\" & co" }, ParamBots.GetInstance().datas.Select(d => d.nom));
			Assert.Equal(0.25f, ParamBots.GetInstance().datas[1].precision);
		}
	}

	/// <summary>Restarted from the pause menu, the tutorial starts over (controls hidden, one dialogue box, no flag) and can still be finished.</summary>
	[Fact]
	public void TutorialRestartedFromThePauseMenuCanStillBeFinished()
	{
		using (var host = Tutoriel())
		{
			host.Player.Tap(512, 720);
			Walk(host, 2);
			host.Wait(1.5f);
			// Before the restart, the tutorial's flag is out and there is exactly one of it.
			Assert.True(host.Shows("Reach the flag.") && Object.FindObjectsOfType(typeof(BillboardFlag)).Length == 1);
			host.Player.Tap(30, 30);
			host.Press("MenuInGame_restart_off");
			host.Wait(1.5f);
			Assert.True(host.Shows("Look left, right, up and down.") && !Joueur.showJoystick, host.Screen());
			// After the restart only one subtitle box is drawn and no flag is left, so the first
			// step's objects are not doubled.
			Assert.Single(GUI.Drawn, e => e.background == "sous_titre");
			Assert.Empty(Object.FindObjectsOfType(typeof(BillboardFlag)));
			Regarder(host);
			Assert.True(Joueur.showJoystick && host.Shows("Reach the barman."));
			host.Player.Tap(512, 720);
			host.Player.Tap(512, 720);
			Walk(host, 2);
			host.Wait(1.5f);
			Assert.True(host.Shows("Reach the flag."));
		}
	}
}
