/*
 * Registers two scenes of one object each, starts in A, has the Chargement loader switch to B and
 * ticks ten frames, then checks that the Bar image was drawn, the temporary scene was passed
 * through, A's object is gone and B's exists, and the loader outlives both scenes while no longer
 * drawing its image.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadingTests
{
	[Fact]
	public void LoadingScreenPassesThroughTheTemporarySceneAndKeepsTheLoader()
	{
		using (var host = new Host())
		{
			Engine.RegisterScene("A", () => new GameObject("InA"));
			Engine.RegisterScene("B", () => new GameObject("InB"));
			host.Player.Start("A");
			var loader = Chargement.GetInstance();
			host.Wait(0.1f);
			var inA = GameObject.Find("InA");

			loader.Charger("B", "Bar", 3);
			var seen = new System.Collections.Generic.List<string>();
			bool imageShown = false;
			for (int i = 0; i < 10; i++)
			{
				Engine.Tick();
				seen.Add(Application.loadedLevelName);
				imageShown |= GUI.Drawn.Any(e => e.background != null && e.background.StartsWith("Bar_0"));
			}

			Assert.True(imageShown);
			Assert.Contains(Scenes.Temp, seen);
			Assert.Equal("B", Application.loadedLevelName);
			Assert.True(inA == null);
			Assert.NotNull(GameObject.Find("InB"));
			Assert.False(loader == null);
			Assert.DoesNotContain(GUI.Drawn, e => e.background != null && e.background.StartsWith("Bar_0"));
		}
	}
}
