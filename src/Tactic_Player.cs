/*
 * Top-down tactic view: a CharacterController moved by the input manager's stick values, an
 * orthographic camera zoomed within limits, and clicks on the "Ground" layer sent to the FPS
 * player as navigation destinations. Init must run after the singletons exist and is called from
 * MarchageManager.Start; it subscribes to onClick and leaves the mode disabled. While active,
 * Update also aligns the FPS camera with its body.
 */
using UnityEngine;

public class Tactic_Player : MonoBehaviour
{
	// Gameobject
	private MarchageGUI _GUI;
	private CharacterController _Controller;
	private DB_InputManager _Inputs;
	private Camera TacticCamera;
	private AudioListener TacticAudio;
	private NavMeshAgent_Player FPSPlayer;
	
	// Mode
	private bool activated;
	
	// Public variables
	public string paramsCameraDeplacement = "------- Cam deplacement -------";
	public float orthoSizeMin = 3.0f;
	public float orthoSizeMax = 50.0f;
	public float vitesseTranslation = 10.0f;
	public float vitesseZoom = 100.0f;
	
	
	public string paramsPlayerDeplacement = "------- Player deplacement -------";
	public float vitesseRotation = 20.0f;
	
	
	
	 void Awake ()
	{
		_Controller = transform.GetComponent<CharacterController>();
		
		TacticCamera = transform.GetComponentInChildren<Camera>();
		TacticAudio = transform.GetComponentInChildren<AudioListener>();
	}
	
	public void Init()
	{
		// Global for the whole scene: colliders on Player and Couvert layers no longer collide
		// with each other.
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Couvert"));
		
		_GUI = MarchageGUI.Instance;
		_Inputs = DB_InputManager.Instance;
		FPSPlayer = MarchageManager.Instance.GetFPSPlayer();
		// The handler runs on every click, so ClickSomewhere itself checks activated.
		_Inputs.onClick += ClickSomewhere;
		
		DesactiveTacticMode();
	}
	
	public void ActiveTacticMode() 
	{ 
		activated = true;
		TacticCamera.enabled = true;
		TacticAudio.enabled = true;
	}
	public void DesactiveTacticMode() 
	{ 
		activated = false;
		TacticCamera.enabled = false;
		TacticAudio.enabled = false;
	}
	
	
	void Update()
	{
		if(activated)
		{
			UpdateTacticMovement();
			UpdateTacticZoom();
			
			// Keeps the FPS camera looking along its body's forward while the tactic view is in
			// use.
			FPSPlayer.GetFPSCamera().transform.forward = FPSPlayer.transform.forward;
		}
	}
	
	void UpdateTacticMovement()
	{
		// Stick y moves along this transform's forward and x along its right, scaled by speed and
		// frame time.
		Vector3 _mouvement = ( transform.forward*_Inputs.deplacementPersonnage.y + transform.right*_Inputs.deplacementPersonnage.x)* vitesseTranslation * Time.deltaTime;
		_Controller.Move(_mouvement);
	}
	
	void UpdateTacticZoom()
	{
		if(_Inputs.zoom != 0)
		{
			TacticCamera.orthographicSize -= _Inputs.zoom * vitesseZoom * Time.deltaTime;
			// Zoom 1 at speed 100 over a 0.02 s frame shrinks the size by 2; the result is held
			// between 3 and 50 by default.
			TacticCamera.orthographicSize = Mathf.Clamp(TacticCamera.orthographicSize, orthoSizeMin, orthoSizeMax);
		}
	}
	
	void ClickSomewhere(Vector3 _screenPosition)
	{
		// Clicks on GUI controls are ignored so pressing a button does not also move the player.
		if(activated && ! _GUI.IsThereGUIAtScreenPos(_screenPosition))
		{
			Ray camRay = TacticCamera.ScreenPointToRay(_screenPosition);
		
			int layerMask = 1 << LayerMask.NameToLayer("Ground");
			RaycastHit hit;
		
			if (Physics.Raycast (camRay, out hit, 1000, layerMask))
			{
				Vector3 destination = hit.point;
				// The destination takes the height of the hit object's origin, not of the surface
				// point.
				destination.y = hit.transform.position.y;
				FPSPlayer.GoToDestination(destination);
			}
		}
	}
	
	
	
	
	public void RotateFPSPlayerRight()
	{
		// Called per button press, the angle is 20 × deltaTime, for example 0.4 for a 0.02 s
		// frame.
		FPSPlayer.RotateAroundY(vitesseRotation * Time.deltaTime);
	}
	public void RotateFPSPlayerLeft()
	{
		FPSPlayer.RotateAroundY(-vitesseRotation * Time.deltaTime);
	}
	
}
