/*
 * Drives the menu scenes end to end through a Host that starts the player, waits in game time,
 * taps drawn elements and reads the log and the save file. Each test starts from no save or from a
 * profile built by Host.Sauvegarde, then checks GUI.Drawn after each press, the loaded level name
 * and the XML the menus write. Value and PressNth find elements by their position in GUI.Drawn, so
 * they rely on the draw order of the current frame. Every scene change is followed by a Wait
 * before anything is checked.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menus through the player's scenes, pressing what a user would press.</summary>
public class MenuTests
{
	/// <summary>The text drawn right after a label (the resource panel's values).</summary>
	static string Value(string label) { return GUI.Drawn.SkipWhile(e => e.text != label).ElementAt(1).text; }
	/// <summary>Taps the n-th element drawn with that background (the picker's arrows have no text).</summary>
	static void PressNth(Host host, string background, int n) { var r = GUI.Drawn.Where(e => e.background == background).ElementAt(n).rect; host.Player.Tap(r.center.x, r.center.y); }

	[Fact]
	public void FirstStartShowsTheSplashThenTheBlinkingTitleWithTheDefaultProfile()
	{
		using (var host = new Host("_menu"))
		{
			// Waiting only 0.2 s means the splash is still up; 2 more seconds later it has given
			// way to the title.
			host.Wait(0.2f);
			Assert.True(host.Shows("splash"));
			host.Wait(2);
			Assert.False(host.Shows("splash"));
			Assert.True(host.Shows("accueil"));
			// Ticks 75 frames and counts how many different visibility states the prompt had; a
			// count of 2 means it was both shown and hidden in that span, so it blinks.
			var seen = Enumerable.Range(0, 75).Select(i => { Engine.Tick(); return host.Shows("Tap the screen to start"); }).Distinct().Count();
			Assert.Equal(2, seen);
			Assert.Equal("0", Value("Fame : "));
			Assert.Equal("0", Value("Money : "));
			// A new Host folder holds no save, so the default profile is loaded.
			Assert.True(host.Logged("Load defaut"));
			Assert.False(host.Logged("Object reference"), "a save that is not there is not parsed");
		}
		using (var host = new Host())
		{
			Engine.Culture = new System.Globalization.CultureInfo("fr-FR");		// a device whose numbers take a comma
			host.Player.Start("_menu");
			// The player is started by hand here, so the full splash plus title time is waited
			// before the panel is read.
			host.Wait(2.5f);
			Assert.True(host.Shows("accueil") && Value("Fame : ") == "0");
		}
	}

	[Fact]
	public void TappingTheTitleShowsTheMainViewItsBillboardsAndTheBottomStrip()
	{
		using (var host = Host.Menu())
		{
			foreach (var s in new[] { "Field", "Eddy", "Roger", "Marchage", "btn_sponsors", "btn_facebook", "btn_credits", "btn_pause" }) Assert.True(host.Shows(s), s);
			// The "Juan" billboard is missing with the default profile; it appears only when the
			// save unlocks it, as the Pakistan test does.
			Assert.False(host.Shows("Juan"));
			Assert.False(host.Shows("accueil") && host.Shows("Tap the screen to start"));
		}
	}

	[Fact]
	public void BillboardsLeadToTheFieldAndTheCharacterCards()
	{
		// Sauvegarde takes fame, money and then names to unlock; the two extra characters here
		// must show up on the field.
		using (var host = Host.Menu(Host.Sauvegarde(0, 0, "Marco", "Ben")))
		{
			host.Go("Roger");
			Assert.True(host.Shows("Roger") && host.Shows("CSFieldBig") && host.Shows("Decline"));
			// The "Roger" card offers Decline but no Start, unlike a character card on the field.
			Assert.False(host.Shows("Start"));
			host.Press("Decline");					// back to the main view
			host.Wait(2);
			// host.Screen() is the failure message, so a wrong view prints what was drawn.
			Assert.True(host.Shows("Eddy") && !host.Shows("Pit"), host.Screen());
			host.Go("Roger");
			// FlecheRetour is the second way back from a card, and it must also return to the main
			// view.
			host.Press("FlecheRetour");
			host.Wait(2);
			host.Go("Field");
			foreach (var s in new[] { "Pit", "David", "Marco", "Ben" }) Assert.True(host.Shows(s), s);
			host.Go("Ben");
			Assert.True(host.Shows("Bring back the flags without being hit.") && host.Shows("Games played") && host.Shows("Wins"));
			host.Press("Decline");
			host.Wait(2);
			host.Go("Marco");
			Assert.True(host.Shows("Arach"));
			host.Press("FlecheRetour");
			host.Wait(2);
			host.Go("David");
			host.Press("Start");
			host.Wait(0.5f);
			// Start loads the card's field and hands the chosen character to ParamBots, with
			// partieTest false for a real match.
			Assert.Equal("CSFieldSmall", Application.loadedLevelName);
			Assert.Equal("David", ParamBots.GetInstance().perso.Nom);
			Assert.False(ParamBots.GetInstance().partieTest);
		}
	}

	[Fact]
	public void JuanOpensThePakistanFieldWhoseBackReloadsTheMenu()
	{
		using (var host = Host.Menu(Host.Sauvegarde(0, 0, "Juan", "Tony")))
		{
			host.Go("Juan");
			host.Press("Enter");
			host.Wait(2);
			Assert.Equal("_menu_Pakistan", Application.loadedLevelName);
			Assert.True(host.Shows("Tony") && !host.Shows("Brad"));
			host.Go("Tony");
			Assert.True(host.Shows("PakistanJardin") && host.Shows("Start"));
			host.Press("FlecheRetour");
			host.Wait(2);
			// The first back leaves the card, and the second leaves the Pakistan menu and reloads
			// _menu.
			host.Press("FlecheRetour");
			host.Wait(1);
			Assert.Equal("_menu", Application.loadedLevelName);
		}
	}

	[Fact]
	public void PitCrewBuysAndEquipsWeaponsAndBallsAndSavesOnLeaving()
	{
		// Fame 10 and money 200: enough money for Flash at 100, while some cards still show the
		// fame lock.
		using (var host = Host.Menu(Host.Sauvegarde(10, 200)))
		{
			host.Go("Field");
			host.Go("Pit");
			Assert.True(host.Shows("Welcome to the pit") && host.Shows("Not enough fame"));
			float neon = GUI.Drawn.First(e => e.background == "Neon").rect.x;
			host.Player.Do("drag 420 400 900 400 0.3");		// a swipe from a card only scrolls the cards
			host.Wait(1);
			// The card must have moved left by more than 200 and no buy dialog may be open, so the
			// drag was not taken as a tap on the card.
			Assert.True(GUI.Drawn.First(e => e.background == "Neon").rect.x < neon - 200 && !host.Shows("Yes"), host.Screen());
			host.Press("Flash");
			Assert.True(host.Shows("Buy Flash \n for 100 $ ?"));
			host.Press("Yes");
			Assert.Equal("100", Value("Money : "));
			// Buying unlocks the weapon without equipping it, and the save is written at once.
			Assert.Contains("<Arme Nom=\"Flash\" Utilisee=\"False\" Debloquee=\"True\"", host.Save());
			host.Press("Flash");
			Assert.True(host.Shows("Equip Flash ?"));
			host.Press("Yes");
			Assert.Equal("Flash", GameData.GetInstance().GetEquippedArme().Nom);
			host.Press("marqueur_fluo_ON");
			host.Press("sousmenu_stock_OFF");
			Assert.True(host.Shows("Trooper") && host.Shows("Not enough money"));
			float x = GUI.Drawn.First(e => e.background == "Trooper").rect.x;
			// Key Q scrolls the card row the way a swipe does, again by more than 200.
			host.Player.Do("key Q");
			host.Wait(1);
			Assert.True(GUI.Drawn.First(e => e.background == "Trooper").rect.x < x - 200);
			host.Press("billes_OFF");
			Assert.True(host.Shows("Inf") && host.Shows("Cerise"));
			host.Press("Buy");
			Assert.True(host.Shows("Buy 500 balls \nCerise \n for 50 $ ?"));
			host.Press("Yes");
			// The 500 balls cost 50 of the 100 left after Flash.
			Assert.Equal("50", Value("Money : "));
			// Leaving the pit writes the equip state and the ball quantity, as the next two checks
			// show.
			host.Press("FlecheRetour");
			Assert.Contains("<Arme Nom=\"Flash\" Utilisee=\"False\" Debloquee=\"True\" Equipe=\"True\">", host.Save());
			Assert.Contains("<Bille Nom=\"Cerise\" Utilisee=\"False\" Debloquee=\"True\" Equipe=\"False\" Quantite=\"500\">", host.Save());
		}
	}

	[Fact]
	public void BarmanIsLockedUntilFameThenPicksModeMapAndOpponentOrPractice()
	{
		using (var host = Host.Menu())
		{
			host.Go("Eddy");
			// With zero fame the barman shows the required fame 10 and offers neither Enter nor
			// Practice.
			Assert.True(host.Shows("10") && !host.Shows("Enter") && !host.Shows("Practice"));
		}
		using (var host = Host.Menu(Host.Sauvegarde(10, 0)))
		{
			host.Go("Eddy");
			host.Press("Enter");
			Assert.True(host.Shows("Make your choice") && host.Shows("TimeAttack") && host.Shows("CSFieldSmall") && host.Shows("David"));
			// One right arrow on each of the three pickers moves mode, field and opponent onto
			// locked entries.
			for (int i = 0; i < 3; i++) PressNth(host, "TXT_fleche_droite", i);
			Assert.True(host.Shows("Mode locked") && host.Shows("Field locked") && host.Shows("Opponent locked"));
			host.Press("Start");
			Assert.True(host.Shows("The mode, the field and the opponent must be unlocked."));
			host.Press("oui_off");
			Assert.False(host.Shows("oui_off"));
			// Left arrows bring all three back to their unlocked defaults, so Start now loads the
			// field.
			for (int i = 0; i < 3; i++) PressNth(host, "TXT_fleche_gauche", i);
			host.Press("Start");
			host.Wait(0.5f);
			Assert.Equal("CSFieldSmall", Application.loadedLevelName);
			Assert.Equal(ModeJeuData.TypePartie.TimeAttack, ParamBots.GetInstance().type);
		}
		using (var host = Host.Menu(Host.Sauvegarde(10, 0)))
		{
			host.Go("Eddy");
			host.Press("Practice");
			host.Wait(0.5f);
			Assert.Equal("MapTuto", Application.loadedLevelName);
			Assert.Equal(ModeJeuData.TypePartie.Tutorial, ParamBots.GetInstance().type);
		}
	}

	[Fact]
	public void OptionsChangeSensitivityLanguageAndMusicAndBackSaves()
	{
		using (var host = Host.Menu())
		{
			host.Press("btn_pause");
			Assert.True(host.Shows("Sensitivity : 0.75"));
			var r = GUI.Drawn.First(e => e.kind == "Slider").rect;
			// Dragging across the whole slider, from its left edge to xMax, moves sensitivity from
			// the default 0.75 to the maximum 2.
			host.Player.Do("drag " + r.x + " " + r.center.y + " " + r.xMax + " " + r.center.y + " 0.3");
			Assert.True(host.Shows("Sensitivity : 2"));
			host.Press("Français");
			Assert.True(host.Shows("Langue") && host.Shows("Musique"));
			var music = GameObject.Find("MusicPlayer").audio;
			Assert.True(music.isPlaying);
			host.Press("On");
			Assert.True(host.Shows("Off") && !music.isPlaying);
			host.Press("FlecheRetour");
			// Back writes the language and the options to the save.
			Assert.Contains("Langue=\"fr\"", host.Save());
			Assert.Contains("<Options Sensibility=\"2\" Son=\"True\" Music=\"False\"", host.Save());
			// The main view's labels are redrawn in French.
			Assert.True(host.Shows("Notoriété : "));
		}
	}

	[Fact]
	public void ProfileIsAsLeftAfterARestartAndADamagedSaveFallsBackToDefaults()
	{
		// The same purchases as the pit test, then French and music off, then quit, so that the
		// next Player reads the written save.
		using (var host = Host.Menu(Host.Sauvegarde(10, 200)))
		{
			host.Go("Field");
			host.Go("Pit");
			host.Press("Flash");
			host.Press("Yes");
			host.Press("Flash");
			host.Press("Yes");
			host.Press("btn_pause");
			host.Press("Français");
			host.Press("On");
			host.Press("FlecheRetour");
			host.Player.Do("quit");

			// A new Player on the same Host folder restarts the game from that save.
			new Player().Start("_menu");
			host.Wait(2);
			Assert.Equal("10", Value("Notoriété : "));
			Assert.Equal("100", Value("Argent : "));
			Assert.Equal("Flash", GameData.GetInstance().GetEquippedArme().Nom);
			Assert.False(GameData.GetInstance().options.music);

			// Truncated XML makes the load fail, so the defaults come back, in English and with 0
			// money.
			File.WriteAllText(Path.Combine(host.Folder, "save"), "<Savegame><Joueur Nom=\"Joueur\"");
			new Player().Start("_menu");
			host.Wait(2);
			Assert.True(host.Logged("Load defaut"));
			Assert.Equal("0", Value("Money : "));
			Assert.Equal("Rookie", GameData.GetInstance().GetEquippedArme().Nom);

			// A save that fails part way (an Arme without Equipe) gives the defaults only, each once, as a first start does.
			File.WriteAllText(Path.Combine(host.Folder, "save"), Host.Sauvegarde(10, 0, "Juan").Replace(" Equipe=\"True\"></Arme>", "></Arme>"));
			new Player().Start("_menu");
			host.Wait(2.5f);
			// Taps the title to reach the main view.
			host.Player.Tap(500, 300);
			host.Wait(0.5f);
			Assert.Equal("0", Value("Fame : "));
			Assert.False(host.Shows("Juan"));
			host.Press("btn_pause");
			host.Press("FlecheRetour");
			// The save written by the options Back must hold each default name exactly once:
			// splitting on its attribute must leave exactly one piece after the first.
			foreach (var nom in new[] { "Rookie", "Abyss", "David", "CSFieldSmall", "TimeAttack" })
				Assert.Single(host.Save().Split("Nom=\"" + nom + "\"").Skip(1));
		}
	}

	[Fact]
	public void BottomStripOpensSponsorsFacebookAndCreditsAndEscapeQuits()
	{
		using (var host = Host.Menu())
		{
			host.Press("btn_facebook");
			Assert.True(host.Shows("Share") && host.Shows("Cancel"));
			host.Press("Cancel");
			host.Press("btn_sponsors");
			host.Wait(1);
			Assert.Equal("_Sponsors", Application.loadedLevelName);
			Assert.True(host.Shows("SPONSORS"));
			host.Press("http://paintshop.example");
			host.Press("twitter");
			// The sponsor links only log OpenURL in the player, so the log is what gets checked.
			Assert.True(host.Logged("OpenURL http://paintshop.example") && host.Logged("OpenURL http://twitter.example/fieldgear"));
			host.Press("FlecheRetour");
			host.Wait(1);
			Assert.Equal("_menu", Application.loadedLevelName);
			// Back from the sponsors scene lands on the title again, which must be tapped before
			// the strip can be used.
			host.Player.Tap(500, 300);
			host.Wait(0.5f);
			host.Press("btn_credits");
			host.Wait(1);
			Assert.Equal("_Credits", Application.loadedLevelName);
		}
		using (var host = Host.Menu())
		{
			host.Player.Do("key Escape");
			// Escape on the main view makes the player quit.
			Assert.True(host.Player.Quit);
		}
	}

	[Fact]
	public void MusicStartsOnceTheSaveIsLoadedAndIsKeptAcrossScenes()
	{
		using (var host = new Host("_menu"))
		{
			var music = GameObject.Find("MusicPlayer").audio;
			// The MusicPlayer stays silent until the save has been loaded, which happens within
			// 0.5 s.
			Assert.False(music.isPlaying);
			host.Wait(0.5f);
			Assert.True(music.isPlaying);
			host.Wait(2);
			host.Player.Tap(500, 300);
			host.Wait(0.5f);
			host.Press("btn_sponsors");
			host.Wait(1);
			host.Press("FlecheRetour");
			host.Wait(1);
			// The round trip through _Sponsors must not add a second LecteurSon, and the same
			// AudioSource must still be playing.
			Assert.Single(Object.FindObjectsOfType(typeof(LecteurSon)));
			Assert.Same(music, GameObject.Find("MusicPlayer").audio);
			Assert.True(music.isPlaying);
		}
	}
}
