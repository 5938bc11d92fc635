/*
 * Builds one 4×4×1 wall carrying a ScriptCouvert and one enemy 10 units along +z, asks where a bot
 * at (3, 0, 0) should hide, and checks that the cover is then taken, that the spot lies behind the
 * wall on the bot's side, and that the firing side follows the spot's x and height.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoverTests
{
	[Fact]
	public void BotHidesOnTheFarSideFromTheEnemiesAndFiresFromItsSide()
	{
		using (new Host())
		{
			var wall = new GameObject("Mur");
			wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
			var cover = wall.AddComponent<ScriptCouvert>();
			var enemy = new GameObject("Ennemi");
			enemy.transform.position = new Vector3(0, 0, 10);

			var spot = cover.GetDestinationBot(new Vector3(3, 0, 0), new List<GameObject> { enemy });

			Assert.True(cover.Occupe);
			Assert.True(spot.z < -0.5f, "behind the wall, away from the enemy: " + spot);
			Assert.True(spot.x > 0, "on the bot's side: " + spot);
			Assert.Equal(ScriptCouvert.PosteTir.Droite, cover.ChoisirAngleTir(spot));
			Assert.Equal(ScriptCouvert.PosteTir.Gauche, cover.ChoisirAngleTir(new Vector3(-1.5f, 0, -1)));
			Assert.Equal(ScriptCouvert.PosteTir.Haut, cover.ChoisirAngleTir(new Vector3(1, 0.6f, -1)));
		}
	}
}
