using UnityEngine;

/// <summary>
/// Modal confirmation box drawn with immediate-mode GUI; it removes itself when the Oui button is
/// pressed.
/// </summary>
public class Popup : MonoBehaviour {
	//Fonction dont on appel à l'unclic du bouton Oui
	public delegate void YesModel(string weaponName);
	YesModel YesFunction;
	//Arme a supprimer
	string weaponName;
	//Le texte de confirmation
	string message;
	//L'element main de l'interface pour pausé les clicks
	GameObject mainElement;
	//Le fond du menu
	GUIStyle fondMenu;
	//Le Style du texte
	GUIStyle texteMenu;
	//Le style du bouton Oui
	GUIStyle styleOui;
	
	void Start () {
		//Style du fondMenu
		fondMenu = new GUIStyle();
		fondMenu.normal.background = Resources.Load("HUD/MenuPrincipal/YesNo/fond_YesNo") as Texture2D;
		//Style du texte
		texteMenu = new GUIStyle();
		texteMenu.font = Resources.Load("HUD/Police/COALITION_V2_16", typeof(Font)) as Font;
		texteMenu.normal.textColor = Color.yellow;
		texteMenu.wordWrap = true;
		//Style du bouton Oui
		styleOui = new GUIStyle();
		styleOui.normal.background = Resources.Load("HUD/MenuPrincipal/YesNo/oui_off") as Texture2D;
		styleOui.hover.background  = Resources.Load("HUD/MenuPrincipal/YesNo/oui_on") as Texture2D;
	}
	void OnGUI(){
		// A lower depth draws on top, so -10 keeps the popup above GUI drawn at depth -5
		// elsewhere.
		GUI.depth = -10;
		// An empty full-screen box sits behind the dialog so the rest of the interface is visually
		// covered while it is open.
		GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
		// The 300x200 group is centred by offsetting half its size from the screen centre; every
		// rect inside it is relative to the group's corner.
		GUI.BeginGroup(new Rect(Screen.width/2-150, Screen.height/2-100, 300, 200));
			//Fond du menu
			GUI.Label(new Rect(0, 0, 300, 150), string.Empty, fondMenu);
			//Message
			GUI.Label(new Rect(50, 30, 200, 90), message, texteMenu);
			//Bouton confirmer
			if(GUI.Button(new Rect(75, 155, 128, 32), string.Empty, styleOui)){
				this.DestroyMenu();
			}
		GUI.EndGroup();
	}
	/// <summary>
	/// Reopens clicks on the main element before destroying itself; the order matters because the
	/// element must hear false before this object is gone.
	/// </summary>
	void DestroyMenu(){
		mainElement.SendMessage("SetDialogOpen", false);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Must be called right after the component is added: it tells the main element a dialog is
	/// open, and DestroyMenu later relies on mainElement being set.
	/// </summary>
	public void Init(GameObject _mainElement, string _message){
		mainElement = _mainElement;
		message = _message;
		mainElement.SendMessage("SetDialogOpen", true);
	}
}
