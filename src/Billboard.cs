/*
 * Draws a clickable image over this object's screen position while a linked character is unlocked,
 * and sends a named message to another scene object when the image is clicked. Start looks up the
 * target and character objects and hides the character. Once save data is loaded, Update reloads
 * the image for the player's language, projects the object into screen and viewport space, and
 * shows or hides the character's hierarchy when its unlocked state changes. OnGUI draws the button
 * only while Active, on screen and unlocked.
 */
using UnityEngine;

public class Billboard : MonoBehaviour 
{
	public bool Active;
	public Texture2D	image;
	private GUIStyle	styleImage;
	/// <summary>
	/// Both sides are fractions of the screen width, so the button stays square: at 1600 px wide it
	/// is 200 by 200.
	/// </summary>
	private Vector2	taille	=  new Vector2(0.125f,0.125f);
	
	private GameData data;
	
	public string NomObjet;
	public string NomFonction;
	public string NomPerso;
	
	public bool Clicable = true;
	
	private GameObject	itemToCall;
	private Vector3 	screenPos;
	private bool 		inFieldOfView;
	private Camera		currentCam;
	
	private GameObject	linkedPerso;
	private PersoSave	savePerso;
	private bool 	debloque;
	
	private string			actualLangue;
	
	
	void Start () 
	{
		styleImage = new GUIStyle();
		styleImage.normal.background = image;
		
		itemToCall = GameObject.Find(NomObjet);
		
		linkedPerso= GameObject.Find(NomPerso);
		ChangeObjectState(linkedPerso,false);
		
		data = GameData.GetInstance();
	}
	
	void Update () 
	{
		if(data != null && data.svgLoaded)
		{
			if(actualLangue != data.joueur.Langue)
			{
				// Reloads a texture with the current image's name from the folder for the current
				// language, so image must already hold a texture before the first language change.
				image = Resources.Load("HUD/Billboards/"+data.joueur.Langue+"/"+image.name) as Texture2D;
				actualLangue = data.joueur.Langue;
				styleImage.normal.background = image;
			}
			
			if(savePerso == null && data != null && data.svgLoaded )
			{
				savePerso = data.GetPersoSaveByName(NomPerso);
				
			}
			
			if(currentCam == null)
			{
				currentCam = GameObject.Find("MainCamera").camera;
			}
			
			screenPos = currentCam.WorldToScreenPoint(transform.position);
			Vector3 viewportPos = currentCam.WorldToViewportPoint(transform.position);
			// The point counts as visible only inside the open 0..1 viewport range and in front of
			// the camera (z > 0), so points behind the camera that still project onto the screen
			// are excluded.
			if(viewportPos.x>0 && viewportPos.x<1 && viewportPos.y>0 && viewportPos.y <1 && viewportPos.z>0)
			{
				inFieldOfView = true;
			}
			else{inFieldOfView = false;}
			
			// An empty NomPerso means no character gates the billboard, so it is treated as
			// unlocked.
			if(NomPerso == string.Empty ||(savePerso!= null && savePerso.Debloque))
			{
				// The hierarchy is toggled only when the state changes, not on every frame.
				if(!debloque)
				{
					ChangeObjectState(linkedPerso,true);
				}
				debloque = true;
			}
			else
			{
				if(debloque)
				{
					ChangeObjectState(linkedPerso,false);
				}
				debloque = false;
			}
		}
		
		
	}
	
	void OnGUI()
	{
		if(Active && inFieldOfView && debloque)
		{
			// GUI y runs downward and screen y runs upward, hence Screen.height - screenPos.y. The
			// rect is centred on the projected point by subtracting half its width and half its
			// height.
			if(GUI.Button( new Rect(screenPos.x-Screen.width* taille.x/2,Screen.height-screenPos.y-(Screen.width* taille.y/2) , Screen.width* taille.x , Screen.width* taille.y)," ",styleImage))
			{
				if(Clicable)
				{itemToCall.SendMessage(NomFonction);}
			}
		}
	}
	
	/// <summary>
	/// Recursively sets the active flag on the object and on every descendant. A null object is
	/// ignored.
	/// </summary>
	private void ChangeObjectState(GameObject _item,bool state)
	{
		if(_item != null)
		{
			_item.active = state;
			foreach(Transform child in _item.transform)
			{
				ChangeObjectState(child.gameObject,state);
			}
		}
	}	
}
