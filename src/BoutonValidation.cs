/*
 * Shows a modal yes/no box centred on screen with a message, and on Yes calls the stored callback
 * with the stored name. Init must be called before the box is used: it records the owner, message,
 * callback and name, and sends SetDialogOpen true to the owner. Either button then sends
 * SetDialogOpen false and destroys this object.
 */
using UnityEngine;

public class BoutonValidation : MonoBehaviour 
{
	
	/*
	 * Scripts lançant et appelant les callback des boutons yes/no des menus 
	 * 
	 */
	
	public delegate void YesModel(string weaponName);
	
	private	YesModel	YesFunction;
	
	private	string		weaponName;
	private string		message;
	
	private GameObject mainElement;
	
	private GUIStyle fondMenu;
	private GUIStyle	styleBtn;
	private GUIStyle	texteMenu;
	
	void Start () 
	{
		fondMenu = new GUIStyle();
		fondMenu.normal.background = Resources.Load("HUD/MenuPrincipal/YesNo/fond_YesNo") as Texture2D;
		
		texteMenu= new GUIStyle();
		texteMenu.font = Resources.Load("HUD/Police/COALITION_V2_16",typeof(Font)) as Font;
		texteMenu.normal.textColor = Color.yellow;
		texteMenu.wordWrap = true;
		
		styleBtn= new GUIStyle();
		styleBtn.normal.background = Resources.Load("HUD/MenuPrincipal/bouton_vide") as Texture2D;
		styleBtn.normal.textColor = Color.white;
		styleBtn.font = Resources.Load("HUD/Police/COALITION_V2_16",typeof(Font)) as Font;
		styleBtn.alignment = TextAnchor.MiddleCenter;
	}

	void OnGUI()
	{
		// A negative depth draws this GUI above scripts with a higher depth, and the full-screen
		// box dims everything behind it.
		GUI.depth = -10;
        GUI.Box(new Rect(0,0,Screen.width,Screen.height), "");
		
		// Opens a 300 by 200 group centred on screen, and the rects below are relative to it.
		GUI.BeginGroup(new Rect(Screen.width/2 -150,Screen.height/2 -100,300,200));
		
		GUI.Label(new Rect(0,0,300,150),"",fondMenu );
		GUI.Label(new Rect(40,30,220,90),message,texteMenu );
		
		if(GUI.Button(new Rect(11,155,128,32),"Yes",styleBtn ))
		{
			// The callback runs before teardown, so the owner still sees the dialog as open while
			// it executes.
			YesFunction(weaponName);
			DestroyMenu();
		}
		
		if(GUI.Button(new Rect(150,155,128,32),"No",styleBtn))
		{
			DestroyMenu();
		}
		
		GUI.EndGroup();
	}
	
	void DestroyMenu()
	{
		mainElement.SendMessage("SetDialogOpen",false);
		Destroy(gameObject);
	}
	
	public void Init(GameObject _mainElement,YesModel function,string elementName,string _message)
	{
		mainElement = _mainElement;
		message = _message;
		YesFunction = function;
		weaponName = elementName;
		mainElement.SendMessage("SetDialogOpen",true);
	}
	
}
