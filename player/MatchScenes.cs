/*
 * Registers every map name against one shared field builder, and registers by path the prefabs,
 * materials and font that the match scripts load. RegisterPrefab runs each builder straight away
 * and keeps the built object, so each prefab is made once, at registration, not on every load. The
 * player builder first registers its own hand, joystick and overlay prefabs, then hands those
 * objects to its scripts, so they exist before the MainPlayerTactil and MouseLookTactil fields are
 * set. In the weapon table, each row's first name is the hand animation type and the rest are the
 * models that use it.
 */
using UnityEngine;

/// <summary>The map scenes (one field layout under every map name) and the prefabs the match scripts load.</summary>
public static partial class Scenes
{
	/// <summary>Weapon models (ArmeData.Model) by hand animation type, as donnees.xml gives them.</summary>
	static readonly string[][] armes = {
		new[] { "Fluo", "Rookie", "Neon", "Flash", "Laser", "Nova" },
		new[] { "Stock", "Trooper", "Ranger", "Hunter", "Titan" },
		new[] { "Camo", "Jungle", "Desert", "Urban", "Ghost" },
	};
	/// <summary>
	/// Each name yields a prefab and a matching SplatImpact_ material, both registered in
	/// RegisterMatch.
	/// </summary>
	static readonly string[] billes = { "Abyss", "Citron", "Cerise", "Glace", "Eclair" };

	static partial void RegisterMatch()
	{
		// All seven map names share the one Terrain builder, so every map loads the same layout.
		foreach (var map in new[] { "CSFieldSmall", "CSFieldBig", "Arach", "PakistanMaison", "Apocalypcity", "PakistanJardin", "MapTuto" })
			Engine.RegisterScene(map, Terrain);
		foreach (var b in billes)
		{
			// The foreach variable is fresh on each pass, so each closure keeps its own name; the
			// material is registered as a plain asset that carries only a name.
			Engine.RegisterPrefab("Billes/" + b, () => Obj(b).With<ScriptBille>().gameObject);
			Engine.RegisterAsset("Billes/Impacts/SplatImpact_" + b, new Material { name = "SplatImpact_" + b });
		}
		Engine.RegisterPrefab("HUD/TexteInGame", () => Obj("TexteInGame").With<TexteInGame>().gameObject);
		Engine.RegisterPrefab("HUD/Reload", () => Obj("Reload").With<TexteInGame>(t => t.clignote = true).gameObject);
		// BillboardScore casts this load to a font.
		Engine.RegisterAsset("HUD/Police/COALITION_V2_16", new Font { name = "COALITION_V2_16" });
		Engine.RegisterPrefab("Prefabs/Score", () => Obj("Score").With<BillboardScore>().gameObject);
		Engine.RegisterPrefab("Prefabs/Dialogue", () => Obj("Dialogue").With<Dialogue>().gameObject);
		Engine.RegisterPrefab("Prefabs/Objectif", () => Obj("Objectif").With<Objectif>().gameObject);
		Engine.RegisterPrefab("Prefabs/Flag", () =>
		{
			// Tagged Flag; the trigger box reaches 1 out from the pivot on each axis, and the flag
			// texture is loaded once, while the prefab is built.
			var g = Obj("Flag", 0, 0, 0, "Flag");
			g.With<BoxCollider>(c => { c.isTrigger = true; c.size = new Vector3(2, 2, 2); });
			g.With<BillboardFlag>(b => b.image = Resources.Load<Texture2D>("HUD/InGame/flag"));
			return g;
		});
		foreach (var nom in new[] { "Barman", "David", "Roger", "Marco", "Ben", "Tony", "Brad", "Mike" })
			Engine.RegisterPrefab("Prefabs/PersonnagesBots/" + nom, () => Bot(nom));
		Engine.RegisterPrefab("Prefabs/Joueur/Joueur", Joueur);
	}

	/// <summary>Sets the ParameterBots prefab's showGUI inspector field, so its tuning panel shows.</summary>
	public static void BotsPanel() { ((GameObject)Resources.Load("Prefabs/ParameterBots")).GetComponent<ParamBots>().showGUI = true; }

	/// <summary>A field: team starts 40 apart along z, low covers between them, the mode markers, all over one ground.
	/// The flag spots are more than 30 from the player's start and from each other, away from the bots.</summary>
	static void Terrain()
	{
		Obj("MainObject").With<MainScriptPartie>();
		// Centre -0.5 and height 1 put the ground's top at y 0, and it spans x -50 to 50 and z -50
		// to 70, so every spot below lies over it; the farthest are SortieBot at z 50 and the flag
		// spot at z -32.
		Obj("Sol", 0, -0.5f, 10, "Untagged", "Ground").With<BoxCollider>(c => c.size = new Vector3(100, 1, 120));
		foreach (var x in new[] { -4f, 4f, 0f }) Obj("StartTeam1", x, 1, 0, "StartTeam1");
		foreach (var x in new[] { 0f, -5f, 5f, -10f, 10f }) Obj("StartTeam2", x, 0, 40, "StartTeam2");
		Obj("DestinationTeam2", 0, 0, 20);
		// Each cover is centred at y 0.6 with a 1.2 high box, so it stands on the ground; covers
		// run from z 12 to 30, between the starts at 0 and 40.
		foreach (var p in new[] { new Vector2(0, 30), new Vector2(-7, 30), new Vector2(7, 30), new Vector2(-4, 20), new Vector2(4, 20), new Vector2(0, 12) })
			Obj("Couvert", p.x, 0.6f, p.y, "Couvert", "Obstacle").With<ScriptCouvert>().gameObject.With<BoxCollider>(c => c.size = new Vector3(2, 1.2f, 0.5f));
		foreach (var x in new[] { -10f, 10f, 0f }) Obj("Spawn", x, 0, 45, "Spawn");
		Obj("SortieBot", 0, 0, 50);
		// From (0,0) these spots are 30, 30 and 32 away; the two side ones are 60 apart, and each
		// is about 43.9 from (0,-32), since sqrt(30² + 32²) ≈ 43.9.
		foreach (var p in new[] { new Vector2(-30, 0), new Vector2(30, 0), new Vector2(0, -32) }) Obj("FlagPosition", p.x, 2, p.y, "FlagPosition");
		foreach (var z in new[] { 20f, 25f }) Obj("QGPosition", 0, 0, z, "QGPosition");
		Obj("Barman", 0, 1, 8);
		Obj("StartPositionTuto", 0, 1, 0);
		// i = 1, 2, 3 gives FlagPosition1 to FlagPosition3 at z 15, 22 and 29, named apart from
		// the FlagPosition-tagged spots above.
		for (int i = 1; i <= 3; i++) Obj("FlagPosition" + i, 0, 1, 8 + 7 * i);
	}

	/// <summary>An opponent: feet at its pivot, a 2-high body on MainBot, the head, and a gun whose muzzle is outside the body.</summary>
	static GameObject Bot(string nom)
	{
		var g = Obj(nom, 0, 0, 0, "Untagged", "MainBot");
		// Centre y 1 and height 2 put the box from 0 to 2, so the feet sit at the pivot.
		g.With<BoxCollider>(c => { c.center = new Vector3(0, 1, 0); c.size = new Vector3(0.6f, 2, 0.6f); });
		Obj("default", 0, 1, 0, "Untagged", null, g).With<SkinnedMeshRenderer>();
		var tete = Obj("Tete", 0, 1.6f, 0, "Untagged", null, g);
		var arme = Obj("Arme", 0.25f, 1.3f, 0.3f, "Untagged", null, g);
		arme.With<ScriptArmes>();
		arme.With<AudioSource>();
		Obj("Canon", 0.25f, 1.3f, 0.8f, "Untagged", null, arme);
		g.With<NavMeshAgent>();
		g.With<AudioSource>();
		var anim = g.With<Animation>();
		// Each clip is an empty AnimationClip added under its own name, so playing any of these
		// names finds a state that has a clip.
		foreach (var clip in "Idel_Bot Walk_Bot Run_Bot Head_Turn_Bot Turn_Cover Turn_Cover_Inverse Turn_Cover_In_Place Tourner_Droite Tourner_Gauche Tourner_Haut Tourner_Bas Reload_Bot Out_Bot".Split(' '))
			anim.AddClip(new AnimationClip { name = clip }, clip);
		// Set last, once the head and gun objects exist, so Tete and Arme can point at their
		// transforms.
		g.With<Bots>(b => { b.Tete = tete.transform; b.Arme = arme.transform; b.outSpeed = 5; b.rotationSpeed = 3; b.sonTir = new AudioClip { name = "Tir" }; });
		return g;
	}

	/// <summary>The player: body on layer Player (pivot 1 above the feet), camera 0.6 above it, with its hands, joystick and overlays as separate prefabs.</summary>
	static GameObject Joueur()
	{
		// These prefabs are registered from inside the player builder, so they are built once,
		// when the player prefab itself is registered.
		var mains = Engine.RegisterPrefab("Prefabs/Joueur/Mains", () =>
		{
			var m = Obj("Mains");
			var modele = Obj("Modele", 0, 0, 0, "Untagged", null, m);
			var anim = modele.With<Animation>();
			var droite = Obj("WeaponsRight", 0, 0, 0, "Untagged", null, modele);
			var gauche = Obj("WeaponsLeft", 0, 0, 0, "Untagged", null, modele);
			Obj("loader", 0, 0, 0, "Untagged", null, gauche);
			foreach (var type in armes)
			{
				// Five clips per row, named from the row's first entry: Fps_Shoot_Fluo, for
				// example, for the first row.
				foreach (var action in new[] { "Run", "Walk", "Idle", "Shoot", "Reload" })
					anim.AddClip(new AnimationClip { name = "Fps_" + action + "_" + type[0] }, "Fps_" + action + "_" + type[0]);
				// Starting at 1 skips the animation type name; each remaining name becomes a
				// weapon under WeaponsRight.
				for (int i = 1; i < type.Length; i++)
				{
					var arme = Obj(type[i], 0, 0, 0, "Untagged", null, droite);
					// Enum.Parse throws if a row's first name is not a TypeAnimArme member, which
					// would stop the whole player build.
					arme.With<ScriptArmes>(s => s.typeAnim = (ScriptArmes.TypeAnimArme)System.Enum.Parse(typeof(ScriptArmes.TypeAnimArme), type[0]));
					arme.With<AudioSource>();
					Obj("Canon", 0, 0, 0.5f, "Untagged", null, arme);
				}
			}
			m.With<MainsJoueur>(j => { j.WeaponsRight = droite.transform; j.WeaponsLeft = gauche.transform; });
			return m;
		});
		var joystick = Engine.RegisterPrefab("Prefabs/Joueur/Joystick", () =>
		{
			var j = Obj("Joystick");
			var fond = Obj("FondJoystick", 0, 0, 0, "Untagged", null, j);
			fond.With<GUITexture>();
			// Read from Screen when the prefab is built: at 1024 x 768 the zone starts at (122.88,
			// 445.44) and is 256 square, since both sides use Screen.width.
			j.With<Joystick>(s => { s.touchZone = new Rect(Screen.width * 0.12f, Screen.height * 0.58f, Screen.width * 0.25f, Screen.width * 0.25f); s.fondJoystick = fond; });
			return j;
		});
		// Alpha 0 keeps the overlay invisible until its colour is changed.
		var condensation = Engine.RegisterPrefab("Prefabs/Joueur/Condensation", () => { var c = Obj("Condensation"); c.With<GUITexture>(t => t.color = new Color(1, 1, 1, 0)); c.With<GUIScript>(); return c; });
		var eclaboussure = Engine.RegisterPrefab("Prefabs/Joueur/Eclaboussure", () => Obj("Eclaboussure").With<ParticleAnimator>().gameObject);

		var g = Obj("Joueur", 0, 0, 0, "Untagged", "Player");
		g.With<CharacterController>();
		g.With<AudioSource>();
		g.With<MouseLook>();
		var camera = Obj("MainCamera", 0, 0.6f, 0, "MainCamera", null, g);
		camera.With<Camera>();
		camera.With<AudioListener>();
		camera.With<MouseLook>();
		var camArme = Obj("CameraArme", 0, 0.6f, 0, "Untagged", null, camera).With<Camera>();
		g.With<MouseLookTactil>(m => { m.modeleJoystick = joystick; m.VitesseInitiale = 4; m.Acceleration = 0.2f; m.VitesseDeplacementMax = 8; });
		g.With<MainPlayerTactil>(p =>
		{
			p.modelMains = mains;
			p.camArme = camArme;
			p.EclaboussureModel = eclaboussure;
			// The same condensation prefab fills all three slots.
			p.ModelesCondensation = new[] { condensation, condensation, condensation };
			p.i_decalType = ScriptableObject.CreateInstance<DecalType>();
			p.i_blood = ScriptableObject.CreateInstance<DecalType>();
		});
		return g;
	}
}
