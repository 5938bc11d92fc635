using UnityEngine;

// The online levels scene (no script loads it; the player can start on it): the catalogue, the bundle download and their screen.
public static partial class Scenes
{
	static partial void RegisterOnline()
	{
		Engine.RegisterScene("OnlineLevels", () =>
		{
			var g = Obj("OnlineLevels");
			g.With<OnlineXMLManager>();
			g.With<AssetBundleDownloader>();
			g.With<OnlineLevelManager>();
		});
	}
}
