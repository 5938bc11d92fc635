/*
 * Start screen with its own camera: each frame a ray from the mouse against the "Menu" layer picks
 * the hover or normal cursor texture. A Fire1 click on such an object named "StartPSP" hides the
 * menu and enters FPS mode, and any other hit object opens an external link. Enabling and
 * disabling toggle the camera and the GameObject together.
 */
using UnityEngine;

public class StartMenu : MonoBehaviour
{
	private Camera CameraStartMenu;
	
	private bool activated;
	
	
	public Texture2D visuelNormalCurseur;
	public Vector2 offsetNormalCurseur;
	public Texture2D visuelSurvolCurseur;
	public Vector2 offsetSurvolCurseur;
	
	public string paramsCurseurNormal = "------- Normal -------";
	public string paramsCurseurSurvol = "------- Survol -------";
	
	
	
	void Awake()
	{
		CameraStartMenu = transform.camera;
	}
	
	
	
	public void ActiveStartMenu() 
	{ 
		activated = true;
		CameraStartMenu.enabled = true;
		CameraStartMenu.enabled = true;
		gameObject.SetActive(true);
	}
	public void DesactiveStartMenu() 
	{ 
		activated = false;
		CameraStartMenu.enabled = false;
		CameraStartMenu.enabled = false;
		gameObject.SetActive(false);
		
	}
	
	void Update ()
	{	
		MajVisuelCurseur();
		ActionCurseur();
	}
	
	void MajVisuelCurseur()
	{
		// Hit testing uses this menu's camera, so only objects it sees count.
		Ray camRay = CameraStartMenu.ScreenPointToRay(Input.mousePosition);
		
		int layerMask = 1 << LayerMask.NameToLayer("Menu");
		RaycastHit hit;
		
		if (Physics.Raycast (camRay, out hit, 1000, layerMask))
		{
			ShowCursorSelection();
		}
		else
		{
			ShowBasicCursor();
		}
	}
	
	void ActionCurseur()
	{
		if (Input.GetButtonDown("Fire1"))
		{
			Ray camRay = CameraStartMenu.ScreenPointToRay(Input.mousePosition);
		
			int layerMask = 1 << LayerMask.NameToLayer("Menu");
			RaycastHit hit;
		
			if (Physics.Raycast (camRay, out hit, 1000, layerMask))
			{
				// Only the object named "StartPSP" starts play; every other hit Menu-layer object
				// takes the else branch.
				if(hit.transform.name == "StartPSP")
				{
					DesactiveStartMenu();
					MarchageManager.Instance.ActiveFPSMode();
				}
				else
				{
					LaunchURLXFPaintball();
				}
			}
		}
	}
	
	void ShowCursorSelection()
	{
		Cursor.SetCursor(visuelSurvolCurseur, offsetSurvolCurseur, CursorMode.Auto);
	}
	
	void ShowBasicCursor()
	{
		Cursor.SetCursor(visuelNormalCurseur, offsetNormalCurseur, CursorMode.Auto);
	}
	
	
	void LaunchURLXFPaintball()
	{
		Application.OpenURL("http://itunes.apple.com/app/xfpaintball-hd/id516397900?mt=8&uo=4");
	}
}
