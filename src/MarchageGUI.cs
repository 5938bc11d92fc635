/*
 * Runs the on-screen controls of the walking scene in one of two ways, chosen by modeGUI. With
 * modeGUI off, the attached camera renders 3D buttons into a full-screen texture that OnGUI paints
 * over the screen; with it on, that camera is disabled and OnGUI draws a pixel panel whose
 * scrollbar sets the FPS camera height. Start links the players through MarchageManager, places
 * every button and hides everything, then raises initialized so the manager can enter FPS mode.
 * ActiveFPSGUI, ActiveTacticGUI and DesactiveAll switch the button and object lists as sets, and
 * IsThereGUIAtScreenPos lets click handlers skip clicks that land on controls.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarchageGUI : MonoBehaviour
{
	// Instance
	public static MarchageGUI Instance;
	
	// Object Scripts
	private MarchageManager Manager;
	private Tactic_Player Tactic;
	private NavMeshAgent_Player FPS;
	
	// GUI Camera
	private Camera GUICamera;
	
	// Liste des Menugui
	// Global
	public List<DB_3DGUI_Button> GlobalGUI = new List<DB_3DGUI_Button>();
	// FPS
	public List<DB_3DGUI_Button> FPSGUI = new List<DB_3DGUI_Button>();
	// Tactic
	public List<DB_3DGUI_Button> TacticGUI = new List<DB_3DGUI_Button>();
	
	// Liste des objets
	// Global
	public List<GameObject> GlobalGameObject = new List<GameObject>();
	// FPS
	public List<GameObject> FPSGameObject = new List<GameObject>();
	// Tactic
	public List<GameObject> TacticGameObject = new List<GameObject>();
	
	// GUI mode enabled ?
	private bool activated;
	/// <summary>
	/// Set only at the end of Start; MarchageManager.Update polls it through IsInitialized, so
	/// lists are hidden by DesactiveAll before FPS mode first shows them.
	/// </summary>
	private bool initialized;
	
	
	// Sight Hight
	public TextMesh HauteurVue;	
	
	
	
	// GUI Mode
	public bool modeGUI;
	
	/// <summary>
	/// Screen-relative fractions; Awake copies them to pourcentSightHeight, from which
	/// InitGUIPosition makes the pixel rect.
	/// </summary>
	public Rect menuSightHeight = new Rect(0.83f, 0.01f, 0.16f, 0.65f);
	
	/// <summary>
	/// Keeps the fractions after InitGUIPosition overwrites menuSightHeight with pixels, so each
	/// recomputation (Escape, full-screen toggle) starts from the same fractions instead of scaling
	/// pixels again.
	/// </summary>
	public Rect pourcentSightHeight;
	public GUIStyle styleFond = new GUIStyle();
	public GUIStyle styleTexte = new GUIStyle();

			
	
	
	//------------------------------------------------
	//                  Variables
	//------------------------------------------------
	
	// Bouton　pour changer entre Gyro et Joystick
	public DB_3DGUI_Button BoutonChangeControl;
	// Bouton　pour changer entre Gyro et Joystick
	public Texture TextureGyro;
	/// <summary>
	/// ActiveGyro puts this texture on BoutonChangeControl and DesactiveGyro puts TextureGyro
	/// there, so the button shows the control scheme a click would switch to.
	/// </summary>
	public Texture TextureJoystick;
	
	
	
	
	void Awake ()
	{
		// Set in Awake so MarchageManager.Start and Tactic_Player.Init, which run later, can read
		// it.
		Instance = this;
		GUICamera = transform.GetComponent<Camera>();
		
		
		pourcentSightHeight = menuSightHeight;
		
		
		if(! modeGUI)
		{
			// The buttons are rendered full screen into an off-screen texture that OnGUI draws
			// over the view; OnDestroy releases it.
			GUICamera.pixelRect= new Rect(0,0,Screen.width,Screen.height);
			GUICamera.targetTexture = new RenderTexture(Screen.width,Screen.height,0);
		}
		else
		{
			// In panel mode the camera draws nothing; the sight panel uses the pixel rect from
			// InitGUIPosition.
			GUICamera.enabled = false;
			InitGUIPosition();
		}
	}
	
	void InitGUIPosition()
	{
		
		// Fractions become pixels: on a 1000×800 screen the default (0.83, 0.01, 0.16, 0.65) gives
		// x 830, y 8, width 160, height 520.
		menuSightHeight = new Rect(pourcentSightHeight.x*Screen.width, pourcentSightHeight.y*Screen.height, pourcentSightHeight.width*Screen.width, pourcentSightHeight.height*Screen.height);

	}
	
	public Camera GetGUICamera() { return GUICamera; }
	
	void OnDestroy()
	{
		// The full-screen texture made in Awake goes with the scene.
		if(GUICamera.targetTexture != null)
			Destroy(GUICamera.targetTexture);
	}
	
	void Start ()
	{
		// Liaison des scripts
		Manager = MarchageManager.Instance;
		Tactic = Manager.GetTacticPlayer();
		FPS = Manager.GetFPSPlayer();
		
		// Buttons are positioned before DesactiveAll hides them, so they are in place when a mode
		// first activates them.
		ReinitButtons();
				
		
		DesactiveAll();
		initialized = true;
	}
	
	public bool IsInitialized() { return initialized; }
	
	void Update()
	{
		// The sight readout exists only in 3D mode; GetHauteurActuelle(true) gives the value
		// labelled in feet, as in OnGUI.
		if(! modeGUI)
			HauteurVue.text = "Sight : " + FPS.GetHauteurActuelle(true).ToString("0.00") + " feet";
	
		
		
		// Escape recomputes the panel rect and every button position from the current screen size.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			ReinitButtons();
		}
	}
	
	
	
	public void ActiveFPSGUI()
	{
		activated = true;
		
		// Tactic buttons go off and FPS and global buttons come on; ActiveTacticGUI is the mirror
		// image.
		for(int i = 0; i < TacticGUI.Count; i++)	{ TacticGUI[i].Desactivate(); }
		for(int i = 0; i < FPSGUI.Count; i++)		{ FPSGUI[i].Activate(); }
		for(int i = 0; i < GlobalGUI.Count; i++)	{ GlobalGUI[i].Activate(); }
		
		for(int i = 0; i < GlobalGameObject.Count; i++)		{ GlobalGameObject[i].SetActive(true); }	
		for(int i = 0; i < FPSGameObject.Count; i++)		{ FPSGameObject[i].SetActive(true); }		
		for(int i = 0; i < TacticGameObject.Count; i++)		{ TacticGameObject[i].SetActive(false); }			
	}
	
	public void ActiveTacticGUI()
	{
		activated = true;
		
		for(int i = 0; i < TacticGUI.Count; i++)	{ TacticGUI[i].Activate(); }
		for(int i = 0; i < FPSGUI.Count; i++)		{ FPSGUI[i].Desactivate(); }
		for(int i = 0; i < GlobalGUI.Count; i++)	{ GlobalGUI[i].Activate(); }
		
		for(int i = 0; i < GlobalGameObject.Count; i++)		{ GlobalGameObject[i].SetActive(true); }		
		for(int i = 0; i < FPSGameObject.Count; i++)		{ FPSGameObject[i].SetActive(false); }		
		for(int i = 0; i < TacticGameObject.Count; i++)		{ TacticGameObject[i].SetActive(true); }		
	}
	
	public void DesactiveAll()
	{
		activated = false;
		
		// Clearing activated also stops OnGUI from drawing the texture or the panel.
		for(int i = 0; i < GlobalGUI.Count; i++)	{ GlobalGUI[i].Desactivate(); }
		for(int i = 0; i < TacticGUI.Count; i++)	{ TacticGUI[i].Desactivate(); }
		for(int i = 0; i < FPSGUI.Count; i++)		{ FPSGUI[i].Desactivate(); }
		
		for(int i = 0; i < GlobalGameObject.Count; i++)		{ GlobalGameObject[i].SetActive(false); }		
		for(int i = 0; i < FPSGameObject.Count; i++)		{ FPSGameObject[i].SetActive(false); }		
		for(int i = 0; i < TacticGameObject.Count; i++)		{ TacticGameObject[i].SetActive(false); }		
		
	}
	
	
	
	
	
	void OnGUI()
	{
		if(activated)
		{
			
			if(! modeGUI)
			{
				// Paints the texture GUICamera renders into, so the 3D buttons appear as an
				// overlay.
				GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), GUICamera.targetTexture);
			}
			else
			{
				// Higher GUI.depth draws behind OnGUI output of lower depth.
				GUI.depth = 10;
				GUI.BeginGroup(menuSightHeight);
				GUI.Box(new Rect(0,0,menuSightHeight.width,menuSightHeight.height),"Sight height", styleFond);
				// Each frame the scrollbar reads the height in meters and writes its result back
				// through SetCameraAltitude; arguments are thumb size 0.1, top 2.2, bottom 0.15,
				// so dragging up raises the camera.
				FPS.SetCameraAltitude(GUI.VerticalScrollbar(new Rect(Screen.width*0.12f,Screen.height*0.07f,Screen.width*0.1f,Screen.height*0.5f),FPS.GetHauteurActuelle(false),0.1f,2.2f,0.15f));
				GUI.Label(new Rect(Screen.width*0.07f,Screen.height*0.5f,Screen.width*0.05f,Screen.height*0.05f),FPS.GetHauteurActuelle(true).ToString("0.00") + " feet \n" + FPS.GetHauteurActuelle(false).ToString("0.00") + " meters" ,styleTexte);
				GUI.EndGroup();
			}
		}
	}
	
	/// <summary>
	/// Lets click handlers ignore a click on a control; Tactic_Player.ClickSomewhere uses it before
	/// moving the player.
	/// </summary>
	public bool IsThereGUIAtScreenPos(Vector3 _screenPosition)
	{
		if(modeGUI)
		{
			// The rect tests below compare screen coordinates, with y counted from the bottom,
			// against GUI rects with y from the top, hence Screen.height minus yMin and yMax: with
			// height 800 and a rect spanning y 8 to 528, y from 272 to 792 counts as on the panel.
			Vector2 _screenPos = new Vector2(_screenPosition.x, _screenPosition.y);
			
			// Zone de la barre de hauteur comme bouton
			if(_screenPos.x  >= menuSightHeight.xMin && _screenPos.x <= menuSightHeight.xMax )
				if(	   _screenPos.y <= Screen.height - menuSightHeight.yMin 
					&& _screenPos.y >= Screen.height - menuSightHeight.yMax)
					return true;
				
			
			// Global GUI Button
			for(int i = 0; i < GlobalGUI.Count; i++)		{ if(GlobalGUI[i].OnButton(_screenPos)) return true; }
			for(int i = 0; i < TacticGUI.Count; i++)		{ if(TacticGUI[i].OnButton(_screenPos)) return true ; }
			for(int i = 0; i < FPSGUI.Count; i++)			{ if(FPSGUI[i].OnButton(_screenPos))	return true; }
		
			return false;
		}
		else
		{
			// In 3D mode a control is hit when this ray meets a collider on the "GUI" layer within
			// 1000 units.
			Ray camRay = GUICamera.ScreenPointToRay(_screenPosition);
			
			int layerMask = 1 << LayerMask.NameToLayer("GUI");
			RaycastHit hit;
			
			if (Physics.Raycast (camRay, out hit, 1000, layerMask)) return true;		
			return false;
		}
	}
	
	
	// GUI
	public void SwitchMode() 
	{ 
		Manager.SwitchMode(); 
	}
	public void RotateRight() 	{ Tactic.RotateFPSPlayerRight(); }
	public void RotateLeft()	{ Tactic.RotateFPSPlayerLeft(); }
	public void PauseMenu()		{ Chargement.GetInstance().Charger("_menuScenes","Walkin", 1, 0); }
	public void Couche()		{ FPS.PositionnementCouche(); }
	public void Genoux()		{ FPS.PositionnementGenoux(); }
	
	public void ChangeMode()
	{
		// Toggles whatever the gyro currently is; each branch also swaps the button texture.
		if(DB_InputManager.Instance.gyro.IsGyroActive())
		{
			DesactiveGyro();
		}
		else
		{
			ActiveGyro();
		}
	}
	
	public void ActiveGyro()
	{
		DB_InputManager.Instance.ActiveGyro();
		BoutonChangeControl.clickedTexture = TextureJoystick;
		BoutonChangeControl.renderer.material.mainTexture = TextureJoystick;
	}
	public void DesactiveGyro()
	{
		DB_InputManager.Instance.DesactiveGyro();
		BoutonChangeControl.clickedTexture = TextureGyro;
		BoutonChangeControl.renderer.material.mainTexture = TextureGyro;
	}
	
	
	// FPS GUI
	public void Debout() 		{ FPS.PositionnementDebout(); }
	public void CameraUp()		{ FPS.MonterCamera(); }
	public void CameraDown()	{ FPS.DescendreCamera(); }
	
	/// <summary>
	/// Positions are recomputed one second later, from whatever Screen.width and Screen.height are
	/// then.
	/// </summary>
	public void FullScreen() { Screen.fullScreen = !Screen.fullScreen; Invoke("ReinitButtons",1.0f); }
	void Restart() { Application.LoadLevel(Application.loadedLevelName); }
	
	void ReinitButtons()
	{
		// The panel rect is rebuilt first, then every list's buttons from the current modeGUI.
		InitGUIPosition();
		
		// Global GUI Button
		for(int i = 0; i < GlobalGUI.Count; i++)	GlobalGUI[i].InitRectPosition(modeGUI);
		for(int i = 0; i < FPSGUI.Count; i++)		FPSGUI[i].InitRectPosition(modeGUI);
		for(int i = 0; i < TacticGUI.Count; i++)	TacticGUI[i].InitRectPosition(modeGUI);
	}
}
