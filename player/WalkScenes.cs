using UnityEngine;

// The walk (marchage) scenes: the map selection and one walk map per <Marchage Scene> of donnees.xml.
public static partial class Scenes
{
	static GameObject joystickMarchage;

	static partial void RegisterWalk()
	{
		// The move stick: the lower-left square of the screen (GUI pixels).
		joystickMarchage = Engine.RegisterPrefab("Prefabs/Marchage/Joystick", () => Obj("Joystick").With<Joystick>(j => j.touchZone = new Rect(0, 468, 300, 300)).gameObject);
		Engine.RegisterScene("_menuScenes", () => Obj("MenuSelectionMarchage").With<MenuSelectionMarchage>(m =>
		{
			m.tailleFond2 = new Rect(0.1f, 0.1f, 0.8f, 0.8f);
			m.guiFond1.normal.background = Placeholder("guiFond1");
			m.guiFond2.normal.background = Placeholder("guiFond2");
			m.guiBtnRetour.normal.background = Placeholder("guiBtnRetour");
			m.styleNew.normal.background = Placeholder("styleNew");
		}));
		// The Scene of each <Marchage> in Data/donnees.xml.
		foreach (var scene in new[] { "MarchageEntrepot", "MarchageJardin", "MarchageVillage" })
			Engine.RegisterScene(scene, CarteMarchage);
	}

	static Texture2D Placeholder(string name) { return new Texture2D { name = name }; }

	/// <summary>A walk map: created in the order the Awakes read each other (inputs before the walker, walker and top-down rig before the manager).</summary>
	static void CarteMarchage()
	{
		var rig = Obj("RigJoueur", 0, 1.8f);
		var vue = Obj("VueJoueur", 0, 1.8f, 0, "MainCamera", null, rig);
		vue.With<Camera>();
		vue.With<AudioListener>();
		var gyro = vue.With<Gyroscopie>();
		// The device held upright in landscape: with the gyro on, the view is level and looks along +z.
		Input.gyro.attitude = Quaternion.Inverse(Quaternion.Euler(90, 90, 0)) * Quaternion.Inverse(new Quaternion(0, 0, 1, 0));

		var inputs = Obj("Inputs");
		inputs.With<DB_InputManager>(i => { i.gyro = gyro; i.modeleJoystick = joystickMarchage; });
		inputs.With<DB_Look_Joystick>(l => { l.touchZone = new Rect(0.3f, 0.05f, 0.5f, 0.6f); l.sensibility = new Vector2(0.02f, 0.02f); });

		var perso = Obj("PersoMarchage", 0, 0, 0, "Untagged", "Player");
		perso.With<NavMeshAgent>();
		perso.With<NavMeshAgent_Player>();

		var tactic = Obj("TacticPlayer", 0, 30);
		tactic.With<CharacterController>();
		tactic.With<Tactic_Player>();
		var camTactic = Obj("CameraTactique", 0, 30, 0, "Untagged", null, tactic);
		camTactic.transform.eulerAngles = new Vector3(90, 0, 0);
		camTactic.With<Camera>(c => { c.orthographic = true; c.orthographicSize = 10; });
		camTactic.With<AudioListener>();

		Obj("Sol", 0, 0, 0, "Untagged", "Ground").With<BoxCollider>(b => b.size = new Vector3(200, 0.2f, 200));

		var gui = Obj("GUI");
		gui.With<Camera>();
		var marchageGUI = gui.With<MarchageGUI>(g =>
		{
			g.modeGUI = true;
			g.TextureGyro = Placeholder("Gyro");
			g.TextureJoystick = Placeholder("Joystick");
		});
		// Global buttons on the top row, FPS and top-down buttons on the row below.
		System.Func<string, float, float, bool, DB_3DGUI_Button> bouton = (action, x, y, continu) =>
		{
			var b = Obj(action, 0, 0, 0, "Untagged", "GUI");
			b.With<MeshRenderer>().material.mainTexture = Placeholder(action);
			return b.With<DB_3DGUI_Button>(d => { d.itemToCall = gui; d.functionToCall = action; d.paramsToSend = ""; d.clickContinue = continu; d.GUIPosition = new Rect(x, y, 0.08f, 0.08f); });
		};
		int i = 0;
		foreach (var a in new[] { "SwitchMode", "PauseMenu", "Restart", "FullScreen" }) marchageGUI.GlobalGUI.Add(bouton(a, 0.02f + 0.1f * i++, 0.02f, false));
		i = 0;
		foreach (var a in new[] { "Debout", "Genoux", "Couche", "CameraUp", "CameraDown", "ChangeMode" }) marchageGUI.FPSGUI.Add(bouton(a, 0.02f + 0.1f * i++, 0.16f, a.StartsWith("Camera")));
		marchageGUI.BoutonChangeControl = marchageGUI.FPSGUI[5];
		marchageGUI.TacticGUI.AddRange(new[] { bouton("RotateLeft", 0.02f, 0.16f, true), bouton("RotateRight", 0.12f, 0.16f, true) });

		Obj("MarchageManager").With<MarchageManager>();

		// The start menu, away from the map: its camera looks at StartPSP (left) and the store link (right).
		var start = Obj("StartMenu", 0, 100, -10);
		start.With<Camera>();
		start.With<StartMenu>();
		foreach (var m in new[] { "StartPSP", "LienBoutique" })
			Obj(m, m == "StartPSP" ? -2 : 2, 100, 0, "Untagged", "Menu", start).With<BoxCollider>(b => b.size = new Vector3(3, 2, 1));
	}
}
