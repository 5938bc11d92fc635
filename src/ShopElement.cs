using UnityEngine;
public class ShopElement : MonoBehaviour {
	//Référence sur l'arme dispo ou non
	ArmeData arme;
	//Le style de l'arme
	GUIStyle styleArme = new GUIStyle();
	//Référence sur le menu principal
	public MenuPrincipal menu;
	//Référence sur les datas
	public GameData gameData;
	//Style des rectangles
	GUIStyle styleSelected;
	//Position du close sur l'axe X
	float X;
	//Position du close sur l'axe Y
	float Y;
	// Use this for initialization
	void Start () {
		//Création du style des rectangles
		styleSelected = new GUIStyle();
		styleSelected.normal.background = (Texture2D)Resources.Load("HUD/MenuPrincipal/Store/selected");
	}
	/// <summary>
	/// Supplies the menu and data references when the slot is created in code instead of set in the
	/// inspector.
	/// </summary>
	public void Init(MenuPrincipal _MenuPrincipal, GameData _gameData){
		menu = _MenuPrincipal;
		gameData = _gameData;
	}
	void Update(){
		// The transform position is read as a viewport fraction, e.g. x = 0.25 on a 1024-pixel
		// wide screen gives X = 256.
		X = this.transform.position.x*Screen.width;
		Y = this.transform.position.y*Screen.height;
	}
	void OnGUI(){
	}
	//Récupérer le status acheter ou non
	public void SetArme(ArmeData _arme, Texture2D textureArme){
		arme = _arme;
		styleArme.normal.background = textureArme;
	}
}
