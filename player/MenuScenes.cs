using UnityEngine;

/// <summary>The menu scenes (_menu, _menu_Pakistan, _Sponsors, _Credits) and the prefabs the menu scripts load.</summary>
public static partial class Scenes
{
	static partial void RegisterMenu()
	{
		Engine.RegisterScene("_menu", () => Menu(true));
		Engine.RegisterScene("_menu_Pakistan", () => Menu(false));
		Engine.RegisterScene("_Sponsors", Sponsors);
		// No script in src handles the credits: the scene stays empty.
		Engine.RegisterScene("_Credits", () => { });
		Engine.RegisterPrefab("Prefabs/GameData", () => Obj("GameData").With<GameData>().gameObject);
		Engine.RegisterPrefab("Prefabs/ParameterBots", () => Obj("ParameterBots").With<ParamBots>().gameObject);
		Engine.RegisterPrefab("Prefabs/MusicPlayer", () => { var g = Obj("MusicPlayer"); g.With<AudioSource>(); g.With<LecteurSon>(); return g; });
		Engine.RegisterPrefab("Prefabs/Flurry/FlurryConnect", () => Obj("FlurryConnect").With<FlurryMain>().gameObject);
		Engine.RegisterPrefab("Prefabs/Facebook/FacebookConnect", () => Obj("FacebookConnect").With<FacebookMain>().gameObject);
		Engine.RegisterPrefab("HUD/Popup", () => Obj("Popup").With<Popup>().gameObject);
		Engine.RegisterPrefab("HUD/Bouton-test", () => Obj("Bouton-test").With<BoutonValidation>().gameObject);
	}

	/// <summary>A blank placeholder texture named after the path's last part.</summary>
	static Texture2D Art(string path) { return Resources.Load<Texture2D>(path); }
	static GUIStyle Style(string path) { var s = new GUIStyle(); s.normal.background = Art(path); return s; }

	/// <summary>A menu scene. "_menu": main view (Billboard1 seen from StartPosition) and field (Billboard2 seen from Field).
	/// "_menu_Pakistan": the field only, where StartPosition and Field are the same view.</summary>
	static void Menu(bool accueil)
	{
		var cam = Obj("MainCamera", 0, 1, 0, "MainCamera");
		cam.With<Camera>();
		cam.With<AudioListener>();
		var controle = cam.With<CameraControler>(c => c.vitesseTranslationMax = 10);
		var menu = Obj("MenuPrincipal");
		menu.With<MenuPrincipal>(m =>
		{
			m.ScriptCam = controle;
			m.styleFondMenuBas = Style("HUD/MenuPrincipal/fond_menu_bas");
			m.styleBtnSponsors = Style("HUD/MenuPrincipal/btn_sponsors");
			m.styleBtnFacebook = Style("HUD/MenuPrincipal/btn_facebook");
			m.styleBtnCredits = Style("HUD/MenuPrincipal/btn_credits");
		});
		menu.With<SplashScreen>(s => s.image = Art("HUD/MenuPrincipal/splash"));
		var start = Point("StartPosition", 0, 0);
		if (!accueil)
		{
			Point("Field", 0, 0);
			Panneau("Billboard2", "CallTony", "Tony", -3, 10);
			Panneau("Billboard2", "CallBrad", "Brad", 0, 10);
			Panneau("Billboard2", "CallMike", "Mike", 3, 10);
			return;
		}
		menu.With<ScriptImageAnim>(s => { s.images = new[] { Art("HUD/MenuPrincipal/accueil") }; s.arrierePlan = Art("HUD/MenuPrincipal/logo"); });
		var field = Point("Field", 20, 0);
		Point("VersExterieur1", 10, 0).NextDummy = field;
		Point("VersExterieur2", 10, 0).PreviousDummy = start;
		Panneau("Billboard1", "CallField", "", -6, 10, "Field");
		Panneau("Billboard1", "CallEddy", "", -3, 10, "Eddy");
		Panneau("Billboard1", "CallRoger", "", 0, 10, "Roger");
		Panneau("Billboard1", "CallJuan", "Juan", 3, 10);
		Panneau("Billboard1", "CallMarchage", "", 6, 10, "Marchage");
		Panneau("Billboard2", "CallPitCrew", "", 15.5f, 10, "Pit");
		Panneau("Billboard2", "CallDavid", "David", 18.5f, 10);
		Panneau("Billboard2", "CallMarco", "Marco", 21.5f, 10);
		Panneau("Billboard2", "CallBen", "Ben", 24.5f, 10);
	}

	/// <summary>A camera waypoint (with the renderer DestinationCamera hides), looking along +z.</summary>
	static DestinationCamera Point(string name, float x, float z)
	{
		var g = Obj(name, x, 1, z);
		g.With<MeshRenderer>();
		return g.With<DestinationCamera>();
	}

	/// <summary>A billboard whose image is named after what it leads to, with its "Dest" waypoint 4 units in front of it.
	/// NomPerso "" means always shown; a character's name shows it once that character is unlocked.</summary>
	static void Panneau(string tag, string fonction, string perso, float x, float z, string nom = null)
	{
		nom = nom ?? perso;
		Obj("Panneau" + nom, x, 1, z, tag).With<Billboard>(b => { b.NomObjet = "MenuPrincipal"; b.NomFonction = fonction; b.NomPerso = perso; b.image = Art("HUD/Billboards/en/" + nom); });
		if (fonction != "CallField" && fonction != "CallMarchage") Point("Dest" + nom, x, z - 4);
	}

	static void Sponsors()
	{
		Obj("Sponsors").With<SponsorsGUI>(s =>
		{
			s.fondEcran = Style("HUD/Sponsors/fond");
			s.btnRetour = Style("HUD/MenuPrincipal/FlecheRetour");
			s.logoFacebook = Style("HUD/Sponsors/facebook");
			s.logoTwitter = Style("HUD/Sponsors/twitter");
			s.logoYouTube = Style("HUD/Sponsors/youtube");
			s.paramsTitre = new Rect(0.3f, 0.03f, 0.4f, 0.1f);
			s.paramsBtnRetour = new Rect(0.01f, 0.85f, 0.2f, 0);
			s.conteneurRect = new Rect(0.1f, 0.2f, 0.8f, 0.6f);
			s.groupSize = new Vector2(1f, 0.2f);
			s.sponsors.Add(new Sponsor { Nom = "Paint Shop", Logo = Style("HUD/Sponsors/paintshop"), siteURL = "http://paintshop.example", facebookURL = "http://facebook.example/paintshop", twitterURL = "", youtubeURL = "http://video.example/paintshop" });
			s.sponsors.Add(new Sponsor { Nom = "Field Gear", Logo = Style("HUD/Sponsors/fieldgear"), siteURL = "http://fieldgear.example", facebookURL = "", twitterURL = "http://twitter.example/fieldgear", youtubeURL = "" });
		});
	}
}
