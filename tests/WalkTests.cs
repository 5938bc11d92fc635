/*
 * Tests that drive the game through a Host started on the "_menuScenes" level: they press named
 * buttons, let time pass with Wait, and then check what was drawn (GUI.Drawn), which level is
 * loaded, where scene objects stand and what was logged. Each test owns its Host in a using block,
 * so it is disposed even when an assertion fails. The first test covers the walk selection menu
 * and saving, the second covers moving in first-person and top-down modes, and the third covers
 * analytics and ad log lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WalkTests
{
	/// <summary>
	/// Reads the world position of a scene object found by name. A name that matches no object
	/// makes GameObject.Find return null, so the test fails with a NullReferenceException.
	/// </summary>
	static Vector3 At(string name) { return GameObject.Find(name).transform.position; }

	[Fact]
	public void SelectionShowsNewUntilOpenedSavesAndGoesBack()
	{
		using (var host = new Host("_menuScenes"))
		{
			host.Wait(1);
			Assert.True(host.Shows("Entrepot") && host.Shows("Jardin") && host.Shows("Village"), host.Screen());
			// Before any walk is opened, all three entries use the "styleNew" background; after
			// Entrepot has been opened, the count falls to 2.
			Assert.Equal(3, GUI.Drawn.Count(e => e.background == "styleNew"));

			host.Press("Entrepot");
			Assert.True(host.Shows("Entrepot_01"), host.Screen());
			host.Wait(1);
			Assert.Equal("MarchageEntrepot", Application.loadedLevelName);
			// The save text must now hold a Marchage element for the walk that was opened.
			Assert.Contains("<Marchage Nom=\"Entrepot\"/>", host.Save());

			host.Press("PauseMenu");
			host.Wait(1);
			Assert.Equal("_menuScenes", Application.loadedLevelName);
			Assert.Equal(2, GUI.Drawn.Count(e => e.background == "styleNew"));
			host.Press("guiBtnRetour");
			host.Wait(1);
			Assert.Equal("_menu", Application.loadedLevelName);
		}
	}

	[Fact]
	public void WalkMapFirstPersonTopDownAndButtons()
	{
		using (var host = new Host("_menuScenes"))
		{
			var p = host.Player;
			host.Wait(1);
			host.Press("Jardin");
			host.Wait(2);
			// The Debout stance button is shown and the top-down RotateLeft button is not, so the
			// walk opened in first-person mode.
			Assert.True(host.Shows("Debout") && !host.Shows("RotateLeft"), host.Screen());

			Assert.Equal(850, GUI.Drawn.First(e => e.text == "Sight height").rect.x, 0);	// the sight panel, on the right
			Input.Drag(150, 618, 150, 520, 1);		// joystick forward, and a button pressed meanwhile
			host.Wait(0.3f);
			host.Press("Genoux");
			host.Wait(1);
			Assert.True(At("PersoMarchage").z > 1 && At("RigJoueur").z > 1);
			Assert.True(host.Shows("2.95 feet \n0.90 meters"), host.Screen());
			host.Press("Couche");
			Assert.True(host.Shows("0.98 feet \n0.30 meters"), host.Screen());
			host.Press("Debout");
			Assert.Equal(1.8f, At("RigJoueur").y, 2);
			p.Do("drag 369 164 369 164 1");		// hold camera up
			Assert.True(host.Shows("6.89 feet \n2.10 meters"), host.Screen());	// the sight bar keeps it under 2.2 less its thumb

			host.Press("ChangeMode");				// gyro off: a drag looks, the joystick walks where the view looks
			Assert.False(Gyroscopie.Instance.IsGyroActive());
			var avant = At("PersoMarchage");
			p.Do("drag 560 500 700 500 1");
			p.Do("drag 150 618 150 520 1");
			Assert.True(At("PersoMarchage").x - avant.x > 1, At("PersoMarchage").ToString());

			host.Press("SwitchMode");				// top-down
			host.Wait(0.2f);						// two touches within 0.15 s make a double tap
			Assert.True(host.Shows("RotateLeft") && !host.Shows("Debout"), host.Screen());
			p.Do("drag 150 618 150 520 1");
			Assert.True(At("TacticPlayer").z > 1);
			var camera = GameObject.Find("CameraTactique").camera;
			p.Do("drag 560 600 560 300 1");			// drag up zooms in
			Assert.True(camera.orthographicSize < 10);
			var cap = GameObject.Find("PersoMarchage").transform.forward;
			p.Do("drag 61 164 61 164 1");			// hold rotate left
			Assert.InRange(Vector3.Angle(cap, GameObject.Find("PersoMarchage").transform.forward), 10, 30);
			// Finds the ground point under the tap. Tap y is counted from the top, so it becomes
			// 768 - 384 for ScreenPointToRay, which counts from the bottom.
			var sol = camera.ScreenPointToRay(new Vector3(700, 768 - 384, 0)).origin;
			p.Tap(700, 384);
			p.Tap(700, 384);
			// Two taps within the double-tap window send the walker to that point; after 4 s its x
			// and z must match to one decimal.
			host.Wait(4);
			Assert.Equal(sol.x, At("PersoMarchage").x, 1);
			Assert.Equal(sol.z, At("PersoMarchage").z, 1);

			p.Tap(380, 384);						// StartPSP
			Assert.Null(GameObject.Find("StartMenu"));
			host.Press("Restart");
			host.Wait(1);
			// Restart puts the walker back at the origin and shows StartPSP again.
			Assert.Equal(Vector3.zero, At("PersoMarchage"));
			Assert.NotNull(GameObject.Find("StartPSP"));
			// By this point exactly two interstitial lines have been logged.
			Assert.Equal(2, Engine.Log.Count(l => l.Contains("ShowDefaultInterstitial")));
		}
	}

	[Fact]
	public void AnalyticsAndAdsAreLogged()
	{
		using (var host = new Host("_menuScenes"))
		{
			// The session start and ad caching lines are checked after 2.5 s, before any walk is
			// opened; the interstitial line is checked only after Village is pressed.
			host.Wait(2.5f);
			Assert.True(host.Logged("Flurry onStartSession") && host.Logged("Chartboost CacheDefault"));
			host.Press("Village");
			host.Wait(1);
			Assert.True(host.Logged("Chartboost ShowDefaultInterstitial"));
		}
	}
}
