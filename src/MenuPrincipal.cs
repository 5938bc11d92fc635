/*
 * Drives the main menu scene with Unity's immediate-mode GUI. The actualMenu state picks which
 * screen OnGUI draws: the title screen, the main view, the field, the character mission cards, the
 * bar's mode/map/enemy picker, the equipment shop or the options panel. Start fetches the
 * ParamBots, GameData and Chargement singletons and builds the fixed GUIStyles. Bar and shop
 * textures load once GameData reports its data, save and dialogues ready. Update feeds keyboard
 * and swipe input to the shop carousel and the bar columns. Starting a match fills ParamBots first
 * and then asks Chargement to load the target scene.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
public class MenuPrincipal : MonoBehaviour {
	/// <summary>
	/// Current screen; OnGUI and Update branch on it every frame. Its character values double as
	/// lookup keys, because their ToString() names are passed to GetPersoDataByName and
	/// GetPersoSaveByName.
	/// </summary>
	public MenuPrincipal.Menus actualMenu;

	/// <summary>
	/// Assigned in the inspector. Its Arrive flag gates all menu drawing, and DeplacerVers receives
	/// named destinations such as StartPosition or Field.
	/// </summary>
	public CameraControler ScriptCam;
	/// <summary>
	/// Scene loader singleton fetched in CreateLoader; every match launch and scene change goes
	/// through its Charger call with a scene name, a loading image name and an image count.
	/// </summary>
	private Chargement loader;
	
	/// <summary>
	/// Shared ParamBots singleton that carries the chosen game type, the character save and the
	/// partieTest flag; launch code fills these fields before calling Charger.
	/// </summary>
	private ParamBots parameters;
	/// <summary>
	/// GameData singleton with static data, the player save, options and localized interface texts;
	/// most labels are read from its textesInterfaces table by key on every GUI pass.
	/// </summary>
	private GameData gameData;
	/// <summary>
	/// Replaced in InitMusicPlayer by the LecteurSon of the MusicPlayer object, whatever the
	/// inspector held.
	/// </summary>
	public LecteurSon _sonPlayer;
	
	/// <summary>
	/// Set once the music has started, so Update calls PlaySound only on the first frame where the
	/// save is loaded.
	/// </summary>
	private bool soundStart;
	
	//variables GUI
	private GUIStyle emptyStyle;
	private GUIStyle btnRetour;
	private GUIStyle styleTexteResources;
	private GUIStyle styleResources;
	private GUIStyle styleTexte;
	private GUIStyle styleTexteDescriptif;
	private GUIStyle styleTexteDescriptifArmes;
	private GUIStyle styleTexteDescriptifMode;
	private GUIStyle styleTitreBar;
	private GUIStyle styleTitreBlanc;
	private GUIStyle styleTitreYellow;
	private GUIStyle styleFondRessources;
	
	/// <summary>
	/// Card backgrounds per character; SelectMapMenu stores one of them in actualMenuCarte, while
	/// the Juan and Barman cards are drawn directly in OnGUI.
	/// </summary>
	private GUIStyle MenuRoger;
	private GUIStyle MenuBen;
	private GUIStyle MenuDavid;
	private GUIStyle MenuMarco;
	private GUIStyle MenuJuan;
	private GUIStyle MenuBarman;
	private GUIStyle MenuDefaut;
	private GUIStyle MenuMike;
	private GUIStyle MenuTony;
	private GUIStyle MenuBrad;
	private GUIStyle btnStatistiques;
	
	private GUIStyle btnVide;
	
	private GUIStyle fondShop;
	private GUIStyle newShop;
	private GUIStyle acheterShop;
	private GUIStyle btnMarqueurs;
	private GUIStyle btnStock;
	private GUIStyle btnCamo;
	private GUIStyle btnFluo;
	private GUIStyle btnBilles;
	/// <summary>
	/// Category icons that SelectShopArmeCat swaps into btnMarqueurs, so the category toggle shows
	/// the current weapon type.
	/// </summary>
	private Texture2D catFluo;
	private Texture2D catStock;
	private Texture2D catCamo;
	/// <summary>
	/// Fallback image for any weapon or bille whose store texture is missing from Resources.
	/// </summary>
	private Texture2D comingSoon;
	private GUIStyle selected;
	private GUIStyle Locked;
	
	private GUIStyle curseur;
	private GUIStyle cadre;
	private GUIStyle flecheGauche;
	private GUIStyle flecheDroite;

	private GUIStyle fondOption;
	private GUIStyle fondBarman;
	
	private GUIStyle mapSelection;
	private GUIStyle modeSelection;
	private GUIStyle pictoSelection;
	private GUIStyle persoSelection;
	
	private GUIStyle StyleOptions;
	
	private float angle;
	
	
	/// <summary>
	/// Blink timer for the title prompt: showText flips whenever more than one second of
	/// Time.fixedTime has passed since the last flip.
	/// </summary>
	private float lastClignotementTime;
	private bool showText;
	private int nombreImages;
	/// <summary>
	/// True when the player's reputation reaches the ReputationNeeded of the character opened by
	/// SelectMapMenu; when false, launch buttons are hidden and the card text is tinted red.
	/// </summary>
	private bool accessible;
	private GUIStyle actualMenuCarte;
	/// <summary>
	/// Save record of the character whose card is open; it becomes ParamBots.perso when a card's
	/// launch or practice button is pressed.
	/// </summary>
	private PersoSave actualPerso;
	
	
	/// <summary>
	/// Guards ChargementTexturesBar so it runs once; the texture lists and tables below stay empty
	/// until then.
	/// </summary>
	private bool barLoaded;
	/// <summary>
	/// False shows the bar owner's intro card, true the three-column picker; SelectMapMenu resets
	/// it each time a character is opened.
	/// </summary>
	private bool barmanValide;
	/// <summary>
	/// Positions in texturesModes, texturesMaps and texturesPersos; the ChangeIndex methods wrap
	/// them so they stay inside their lists.
	/// </summary>
	private int indexMode;
	private int indexMap;
	private int indexPerso;
	
	/// <summary>
	/// Time.fixedTime of the last swipe step for each bar column, used to allow at most one step
	/// per column every 0.2 seconds.
	/// </summary>
	private float lastDeplacementMode;
	private float lastDeplacementMap;
	private float lastDeplacementPerso;

	
	/// <summary>
	/// True while the weapon category list is unfolded; card purchase and equip buttons are
	/// disabled during that time.
	/// </summary>
	private bool marqueurSelected;
	private bool billeSelected;
	
	/// <summary>
	/// Weapon and bille store images keyed by name, and mode pictograms keyed by TypePartie.
	/// ChargementTexturesBar fills them with Hashtable.Add, which throws on a duplicate key.
	/// </summary>
	private Hashtable texturesArmes = new Hashtable();
	private Hashtable texturesBilles = new Hashtable();
	private Hashtable pictoModes = new Hashtable();
	/// <summary>
	/// Ordered image lists for the bar picker. Each texture's asset name is reused as the key for
	/// mode, map or character progression, so the file names must match GameData names.
	/// </summary>
	private List<Texture2D> texturesModes= new List<Texture2D>();
	private List<Texture2D> texturesMaps= new List<Texture2D>();
	private List<Texture2D> texturesPersos= new List<Texture2D>();
	
	/// <summary>
	/// Index of the leftmost shop card; Deplacer clamps it to the range 0 through Count-3, so three
	/// cards fill the view.
	/// </summary>
	private int actualShopIndex;
	private Hashtable AccessibiliteTypeJeu = new Hashtable();
	
	/// <summary>
	/// Scene to load, its loading image name and, below, the image count for the next Charger call;
	/// set by SelectMapMenu, the practice button or the bar picker.
	/// </summary>
	private string destMap = string.Empty;
	private string destImage = string.Empty;
	/// <summary>
	/// Screen rectangle of the current character card, a square the size of the screen height,
	/// placed by SelectMapMenu.
	/// </summary>
	private Rect positionMenuCarte = new Rect();
	
	//variables Shop
	private ArmeData.TypeArme actualShopCategorie = ArmeData.TypeArme.Fluo;
	/// <summary>
	/// ArmeSelected and billeSelected choose which card set DrawMenuShop draws; each of the two
	/// Select methods sets exactly one of them.
	/// </summary>
	private bool ArmeSelected = true;
	/// <summary>
	/// Shop items in carousel order. shopElements and guiPosition are rebuilt in parallel with this
	/// list, so index i refers to the same item in all three lists.
	/// </summary>
	private List<ArmeData> actualWeaponSelection=new List<ArmeData>();
	public List<BilleData> actualBilleSelection = new List<BilleData>();
	
	/// <summary>
	/// Top-left corner of each shop card in pixels; GestionTactilShop eases the x values toward
	/// their slots each frame.
	/// </summary>
	public List<Vector2> guiPosition = new List<Vector2>();
	
	private List<GUIStyle> shopElements = new List<GUIStyle>();
	
	private float sensibiliteChangementMenu = 1f;
	
	private Vector2 mouvement = new Vector2();
	/// <summary>
	/// Left and right ends of the shop cursor track, at 30% and 70% of the screen width. Field
	/// initializers run when the component is created, so later resolution changes do not update
	/// them.
	/// </summary>
	private float XCurseurMin =  Screen.width*0.3f;
	private float XCurseurMax = Screen.width*0.7f;

	
	/// <summary>
	/// Set through SetDialogOpen; while true, shop swipes and every bar or shop button that checks
	/// it do nothing.
	/// </summary>
	private bool DialogOpen;
	
	// variables liees aux persos:
	private GameObject Ben;
	private GameObject Marco;
	private GameObject David;
	private GameObject Roger;
	private GameObject Eddy;
	private GameObject JuanCarlos;
	
	/// <summary>
	/// Set in Start when the loaded scene is not "_menu"; the field's back button then loads
	/// "_menu" instead of moving the camera.
	/// </summary>
	private bool Pakistan;
	
	//variables options
	public bool options;
	
	public string paramsBandeauBas = "--------Menu bas-------";
	/// <summary>
	/// Bottom bar width as a fraction of the screen; the three button widths are fractions of that
	/// bar and add up to 1.0 with the defaults.
	/// </summary>
	public float largeurMenuBas = 0.6f;
	public GUIStyle styleFondMenuBas = new GUIStyle();
	
	public GUIStyle styleBtnSponsors = new GUIStyle();
	public float largeurBtnSponsors = 0.33f;
	
	public GUIStyle styleBtnFacebook = new GUIStyle();
	public float largeurBtnFacebook = 0.34f;
	
	public GUIStyle styleBtnCredits = new GUIStyle();
	public float largeurBtnCredits = 0.33f;
		
	public string paramsPub = "--------Pub achat-------";
	public Rect taillePub;
	public string urlPub;
	public GUIStyle ImagePub;
	
	private Dialogue dialogueElement;

	/// <summary>
	/// Has the same shape as the Valider methods below, which each take one element name.
	/// </summary>
	public delegate void TestDelegate(string nomElement);//delegate

	
	
	/// <summary>
	/// The loader must be fetched before the SplashScreen check reads its parametre, and InitGUI
	/// must run before OnGUI reads the styles.
	/// </summary>
	void Start ()
	{
		// Each scene start sends the camera to StartPosition; OnGUI shows a skip button until
		// ScriptCam.Arrive.
		ScriptCam.DeplacerVers("StartPosition",true);
		// Only the "_menu" scene opens on the title screen; any other scene using this component
		// starts on the field with Pakistan set.
		if(Application.loadedLevelName == "_menu")
			actualMenu = Menus.Accueil;
		else
		{
			Pakistan = true;
			actualMenu = Menus.Field;
		}
		InitParameters();
		InitGUI();

		CreateLoader();
		
		InitMusicPlayer();
		

		
		// The splash screen is activated only when the loader's profile is Player1.
		if(loader.parametre==LoadingProfil.Player1)
			transform.GetComponent<SplashScreen>().Activate();
		
	}
	void InitParameters(){
		parameters = ParamBots.GetInstance();
		gameData = GameData.GetInstance();
	}
	/// <summary>
	/// Reuses a MusicPlayer object already in the scene, or creates one from the prefab. The rename
	/// matters because Instantiate gives copies a "(Clone)" suffix, and a later
	/// GameObject.Find("MusicPlayer") would then miss it and make a second player.
	/// </summary>
	void InitMusicPlayer(){
		
		GameObject musicPlayer = GameObject.Find("MusicPlayer");
		if(musicPlayer==null){
			musicPlayer = Instantiate(Resources.Load("Prefabs/MusicPlayer")) as GameObject;
			musicPlayer.name="MusicPlayer";
		}
		_sonPlayer = musicPlayer.GetComponent<LecteurSon>();
	}
	/// <summary>
	/// Builds every fixed GUIStyle from Resources textures. OnGUI waits for the GameData flags but
	/// uses these styles without null checks, so this has to run in Start.
	/// </summary>
	void InitGUI()
	{
		emptyStyle = new GUIStyle();
		mapSelection = new GUIStyle();
		modeSelection = new GUIStyle();
		pictoSelection = new GUIStyle();
		persoSelection = new GUIStyle();
		
		flecheDroite = new GUIStyle();
		flecheDroite.normal.background = Resources.Load("HUD/MenuPrincipal/SelectionMap/TXT_fleche_droite") as Texture2D;
		
		flecheGauche = new GUIStyle();
		flecheGauche.normal.background = Resources.Load("HUD/MenuPrincipal/SelectionMap/TXT_fleche_gauche") as Texture2D;
		
		
		styleTexte = new GUIStyle();
		styleTexte.alignment = TextAnchor.MiddleCenter;
		styleTexte.normal.textColor = Color.white;
		styleTexte.wordWrap = true;
		
		styleTitreBar = new GUIStyle();
		styleTitreBar.alignment = TextAnchor.MiddleCenter;
		styleTitreBar.normal.textColor = Color.yellow;
		styleTitreBar.wordWrap = true;
		
		styleTitreBlanc = new GUIStyle();
		styleTitreBlanc.alignment = TextAnchor.MiddleCenter;
		styleTitreBlanc.normal.textColor = Color.white;
		styleTitreBlanc.wordWrap = true;
		
		styleTitreYellow = new GUIStyle();
		styleTitreYellow.alignment = TextAnchor.MiddleCenter;
		styleTitreYellow.normal.textColor = Color.yellow;
		styleTitreYellow.wordWrap = true;
		
		styleTexteDescriptif = new GUIStyle();
		styleTexteDescriptif.normal.textColor = Color.white;
		styleTexteDescriptif.wordWrap = true;
		
		styleTexteDescriptifArmes = new GUIStyle();
		styleTexteDescriptifArmes.normal.textColor = Color.yellow;
		styleTexteDescriptifArmes.wordWrap = true;
		
		styleTexteDescriptifMode = new GUIStyle();
		styleTexteDescriptifMode.normal.textColor = Color.yellow;
		styleTexteDescriptifMode.alignment=TextAnchor.MiddleLeft;
		styleTexteDescriptifMode.wordWrap = true;
		
		styleResources = new GUIStyle();
		styleResources.alignment = TextAnchor.MiddleCenter;
		styleResources.normal.textColor = Color.yellow;

		styleTexteResources = new GUIStyle();
		styleTexteResources.alignment = TextAnchor.MiddleRight;
		styleTexteResources.normal.textColor = Color.yellow;
		
		styleFondRessources = new GUIStyle();
		styleFondRessources.normal.background = Resources.Load("HUD/MenuPrincipal/fond_stat") as Texture2D;
		
		fondOption = new GUIStyle();
		fondOption.normal.background = Resources.Load("HUD/InGame/Menu/Menu_fond") as Texture2D;
		
		
		fondShop = new GUIStyle();
		fondShop.normal.background = Resources.Load("HUD/MenuPrincipal/Store/fond_store") as Texture2D;

		selected = new GUIStyle();
		selected.normal.background = Resources.Load("HUD/MenuPrincipal/Store/selected") as Texture2D;
		
		btnRetour = new GUIStyle();
		btnRetour.normal.background = Resources.Load("HUD/MenuPrincipal/FlecheRetour") as Texture2D;
		
		btnBilles = new GUIStyle();
		btnBilles.normal.background = Resources.Load("HUD/MenuPrincipal/Store/Boutons/billes_OFF") as Texture2D;
		btnBilles.hover.background = Resources.Load("HUD/MenuPrincipal/Store/Boutons/billes_ON") as Texture2D;
		
		btnVide = new GUIStyle();
		btnVide.normal.background = Resources.Load("HUD/MenuPrincipal/bouton_vide") as Texture2D;
		btnVide.normal.textColor = Color.white;
		btnVide.alignment = TextAnchor.MiddleCenter;
		
		btnStock = new GUIStyle();
		btnStock.normal.background = Resources.Load("HUD/MenuPrincipal/Store/Boutons/sousmenu_stock_OFF") as Texture2D;
		btnStock.hover.background = Resources.Load("HUD/MenuPrincipal/Store/Boutons/sousmenu_stock_ON") as Texture2D;
		
		btnCamo = new GUIStyle();
		btnCamo.normal.background = Resources.Load("HUD/MenuPrincipal/Store/Boutons/sousmenu_Camo_OFF") as Texture2D;
		btnCamo.hover.background = Resources.Load("HUD/MenuPrincipal/Store/Boutons/sousmenu_Camo_ON") as Texture2D;
		
		btnFluo = new GUIStyle();
		btnFluo.normal.background = Resources.Load("HUD/MenuPrincipal/Store/Boutons/sousmenu_Fluo_OFF") as Texture2D;
		btnFluo.hover.background = Resources.Load("HUD/MenuPrincipal/Store/Boutons/sousmenu_Fluo_ON") as Texture2D;
		
		catFluo = Resources.Load("HUD/MenuPrincipal/Store/Boutons/marqueur_fluo_ON") as Texture2D;
		catStock = Resources.Load("HUD/MenuPrincipal/Store/Boutons/marqueur_stock_ON") as Texture2D;
		catCamo = Resources.Load("HUD/MenuPrincipal/Store/Boutons/marqueur_camo_ON") as Texture2D;
		
		curseur = new GUIStyle();
		curseur.normal.background = Resources.Load("HUD/MenuPrincipal/Store/curseur") as Texture2D;
		
		cadre = new GUIStyle();
		cadre.normal.background = Resources.Load("HUD/MenuPrincipal/Store/fond_cadreJaune") as Texture2D;
		
		
		btnMarqueurs	= new GUIStyle();
		btnMarqueurs.normal.background = catFluo;

		
		comingSoon = Resources.Load("HUD/MenuPrincipal/Store/coming_soon") as Texture2D;
		
		Locked = new GUIStyle();
		Locked.normal.background = Resources.Load("HUD/MenuPrincipal/SelectionMap/Lock") as Texture2D;
		Locked.normal.textColor = Color.yellow;
		Locked.alignment = TextAnchor.MiddleCenter;
		Locked.contentOffset = new Vector2(0,25);
		Locked.wordWrap = true;
		
		newShop = new GUIStyle();
		newShop.normal.background = Resources.Load("HUD/MenuPrincipal/Store/New") as Texture2D;
		
		acheterShop = new GUIStyle();
		acheterShop.normal.background = Resources.Load("HUD/MenuPrincipal/Store/dollar") as Texture2D;
		
		fondBarman = new GUIStyle();
		fondBarman.normal.background = Resources.Load("HUD/MenuPrincipal/SelectionMap/Barman/fond") as Texture2D;
		
		MenuRoger = new GUIStyle();
		MenuRoger.normal.background = Resources.Load("HUD/MenuPrincipal/SelectionMap/menu_roger") as Texture2D;
		
		MenuBen = new GUIStyle();
		MenuBen.normal.background = Resources.Load("HUD/MenuPrincipal/SelectionMap/menu_ben") as Texture2D;
		
		MenuDavid = new GUIStyle();
		MenuDavid.normal.background = Resources.Load("HUD/MenuPrincipal/SelectionMap/menu_david") as Texture2D;
		
		MenuMarco = new GUIStyle();
		MenuMarco.normal.background = Resources.Load("HUD/MenuPrincipal/SelectionMap/menu_marco") as Texture2D;
		
		MenuMike = new GUIStyle();
		MenuMike.normal.background = Resources.Load("HUD/MenuPrincipal/SelectionMap/menu_mike") as Texture2D;
		
		MenuTony = new GUIStyle();
		MenuTony.normal.background = Resources.Load("HUD/MenuPrincipal/SelectionMap/menu_tony") as Texture2D;
		
		MenuBrad= new GUIStyle();
		MenuBrad.normal.background = Resources.Load("HUD/MenuPrincipal/SelectionMap/menu_brad") as Texture2D;
		
		MenuJuan = new GUIStyle();
		MenuJuan.normal.background = Resources.Load("HUD/MenuPrincipal/SelectionMap/menu_Juan carlos") as Texture2D;
		
		MenuBarman = new GUIStyle();
		MenuBarman.normal.background = Resources.Load("HUD/MenuPrincipal/SelectionMap/menu_eddy") as Texture2D;
		
		MenuDefaut = new GUIStyle();
		MenuDefaut.normal.background = Resources.Load("HUD/MenuPrincipal/SelectionMap/MENU_PERSO") as Texture2D;
		
		btnStatistiques = new GUIStyle();
		btnStatistiques.normal.background = Resources.Load("HUD/MenuPrincipal/SelectionMap/Btns/menu_bouton_StatOFF") as Texture2D;
		btnStatistiques.hover.background = Resources.Load("HUD/MenuPrincipal/SelectionMap/Btns/menu_bouton_StatON") as Texture2D;
		
		StyleOptions = new GUIStyle();
		StyleOptions.normal.background = Resources.Load("HUD/InGame/btn_pause") as Texture2D;
		
		
		
		// HD screens get the font assets with larger suffixes; the descriptive mode text, for
		// example, takes COALITION_V2_16 on HD and COALITION_V2_7 otherwise.
		if(GameData.IsHD())
		{
			styleTexteResources.font = (Font)Resources.Load("HUD/Police/COALITION_V2_16", typeof(Font));
			styleResources.font = (Font)Resources.Load("HUD/Police/COALITION_V2_16", typeof(Font));
			btnVide.font = (Font)Resources.Load("HUD/Police/COALITION_V2_16", typeof(Font));
			Locked.font = (Font)Resources.Load("HUD/Police/COALITION_V2_12", typeof(Font));
			
			styleTexteDescriptifMode.font = (Font)Resources.Load("HUD/Police/COALITION_V2_16", typeof(Font)); 
			styleTexteDescriptifArmes.font = (Font)Resources.Load("HUD/Police/COALITION_V2_12", typeof(Font));
			styleTexteDescriptif.font = (Font)Resources.Load("HUD/Police/COALITION_V2_12", typeof(Font));
			styleTitreYellow.font = (Font)Resources.Load("HUD/Police/COALITION_V2_20", typeof(Font));
			styleTitreBlanc.font = (Font)Resources.Load("HUD/Police/COALITION_V2_25", typeof(Font));
			styleTitreBar.font = (Font)Resources.Load("HUD/Police/COALITION_V2_16", typeof(Font));
			styleTexte.font = (Font)Resources.Load("HUD/Police/COALITION_V2_16", typeof(Font));
		}
		else
		{
			styleTexteResources.font = (Font)Resources.Load("HUD/Police/COALITION_V2_10", typeof(Font));
			styleResources.font = (Font)Resources.Load("HUD/Police/COALITION_V2_10", typeof(Font));
			btnVide.font = (Font)Resources.Load("HUD/Police/COALITION_V2_10", typeof(Font));
			Locked.font = (Font)Resources.Load("HUD/Police/COALITION_V2_10", typeof(Font));
			
			styleTexteDescriptifMode.font = (Font)Resources.Load("HUD/Police/COALITION_V2_7", typeof(Font)); 
			styleTexteDescriptifArmes.font = (Font)Resources.Load("HUD/Police/COALITION_V2_7", typeof(Font));
			styleTexteDescriptif.font = (Font)Resources.Load("HUD/Police/COALITION_V2_10", typeof(Font));
			styleTitreYellow.font = (Font)Resources.Load("HUD/Police/COALITION_V2_12", typeof(Font));
			styleTitreBlanc.font = (Font)Resources.Load("HUD/Police/COALITION_V2_10", typeof(Font));
			styleTitreBar.font = (Font)Resources.Load("HUD/Police/COALITION_V2_10", typeof(Font));
			styleTexte.font = (Font)Resources.Load("HUD/Police/COALITION_V2_10", typeof(Font));
		}
		
	}
	
	/// <summary>
	/// Loads the bar picker and shop images from GameData's lists. OnGUI calls it on the first pass
	/// where data, save and dialogues are all loaded. barLoaded stops a second run, which would
	/// double the lists and throw on the existing Hashtable keys.
	/// </summary>
	void ChargementTexturesBar()
	{
		foreach(ModeJeuData mode in gameData.dataModes)
		{
			// The large mode image and its pictogram are both found by the mode's type name, so
			// texturesModes[i].name is a TypePartie name that GetTypePartieByName can parse back.
			texturesModes.Add(Resources.Load("HUD/MenuPrincipal/SelectionMap/Barman/Modes/"+mode.Type.ToString())as Texture2D);
			pictoModes.Add(mode.Type,Resources.Load("HUD/MenuPrincipal/SelectionMap/Barman/Modes/logo"+mode.Type.ToString())as Texture2D);
		}
		
		foreach(string name in gameData.nomMaps)
		{
			texturesMaps.Add(Resources.Load("HUD/MenuPrincipal/SelectionMap/Barman/Maps/"+name) as Texture2D);
		}
		
		foreach(PersoData perso in gameData.persoData)
		{
			// Roger, Juan and Barman are left out of the enemy column, so texturesPersos holds
			// only the other characters and indexPerso counts over that shorter list.
			if(perso.Nom!="Roger" && perso.Nom!="Juan" && perso.Nom!="Barman")
				texturesPersos.Add(Resources.Load("HUD/MenuPrincipal/SelectionMap/Barman/Personnages/"+perso.Nom) as Texture2D);
		}
		
		foreach(ArmeData arme in gameData.dataArmes)
		{
			// Missing weapon images fall back to comingSoon, so every weapon key maps to a
			// texture; the bille loop below does the same.
			Texture2D texture =  Resources.Load("HUD/MenuPrincipal/Store/Armes/"+arme.Nom) as Texture2D;
			if (texture == null)
				texture = comingSoon;
			texturesArmes.Add(arme.Nom,texture);
		}
		
		foreach(BilleData bille in gameData.dataBilles)
		{
			Texture2D texture =  Resources.Load("HUD/MenuPrincipal/Store/Billes/"+bille.Nom) as Texture2D;
			if (texture == null) 
				texture = comingSoon;
			texturesBilles.Add(bille.Nom, texture);
		}
		
		barLoaded = true;
	}
	/// <summary>
	/// Turns the Billboard component on or off for every object tagged "Billboard" plus the number.
	/// OnGUI lights group 1 on the main view and group 2 on the field, and it calls this on every
	/// GUI event, searching the scene each time.
	/// </summary>
	void ActivateBillboards(int numero, bool etat)
	{
		GameObject[] tableauBillboards = GameObject.FindGameObjectsWithTag("Billboard" + numero);
		foreach (GameObject _billboard in tableauBillboards)
			_billboard.GetComponent<Billboard>().Active = etat;
	}
	void CreateLoader()
	{
		loader = Chargement.GetInstance();
	}
	void Update ()
	{	
		// Starts the music once, on the first frame where the save is loaded; soundStart keeps it
		// from restarting every frame.
		if(gameData.svgLoaded && !soundStart){
			soundStart=true;
			_sonPlayer.PlaySound(1f);
		}
		
		// Escape, which is also the Android back button in Unity, quits; the return skips the rest
		// of this frame's menu input.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
			return;
		}
		
		// Swipes move the shop only while no dialog is open, but the D and Q keys step the
		// carousel regardless: D toward earlier cards, Q toward later ones.
		if(actualMenu == Menus.PitCrew)
		{
			if(!DialogOpen)
				GestionTactilShop();
			if(Input.GetKeyDown(KeyCode.D))
				Deplacer(-1);
			if(Input.GetKeyDown(KeyCode.Q))
				Deplacer(+1);
		}		
		else if(actualMenu == Menus.Barman)
		{
			GestionTactilBarman();
		}
	}
	/// <summary>
	/// Draws the screen chosen by actualMenu. Nothing is drawn until GameData reports static data,
	/// save and dialogues loaded. The resource panel at the end appears on every screen but the
	/// bar, even while the camera is moving or options are open.
	/// </summary>
	void OnGUI()
	{
		if(gameData.dataLoaded && gameData.svgLoaded && gameData.dialoguesLoaded)
		{
			if(!barLoaded)
			{
				ChargementTexturesBar();
			}
			
			// While the camera travels, no menu is drawn; a transparent full-screen button lets a
			// tap speed it up. Billboards are switched only once it has arrived.
			if(!ScriptCam.Arrive)
			{
				if(GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, emptyStyle))
					ScriptCam.Accelerer();
			}
			else if(actualMenu == Menus.Principal && !options)
			{
				// Billboard group 1 is live only on the main view and group 2 only on the field;
				// everywhere else, and while options are open, both are off.
				ActivateBillboards(1, true);		
				ActivateBillboards(2, false);
			}
			else if(actualMenu == Menus.Field && !options)
			{
				ActivateBillboards(1, false);		
				ActivateBillboards(2, true);
			}
			else
			{
				ActivateBillboards(1, false);		
				ActivateBillboards(2, false);
			}
			
			if(ScriptCam.Arrive)
			{
				if(!options)
				{
					// Pause icon at the top left on every screen but the title. Its tap area is a
					// square 7% of the screen width, larger than the 3% icon.
					if(actualMenu != Menus.Accueil)
					{
					    GUI.Label(new Rect(Screen.width*0.005f, Screen.width*0.005f, Screen.width*0.03f, Screen.width*0.03f), string.Empty, StyleOptions);
					
						if (GUI.Button(new Rect(0, 0, Screen.width*0.07f, Screen.width*0.07f), string.Empty, emptyStyle))
							SetPause(true);
					}
					GUI.depth = 1;
					if (actualMenu == Menus.Accueil) 
					{	
						// Any tap on the title screen hides the ScriptImageAnim and opens the main
						// view.
						if(GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, emptyStyle))
						{
							GetComponent<ScriptImageAnim>().Masquer();
							actualMenu = Menus.Principal;
						}
						
						// Example: after a flip at fixedTime 10, the test 10 + 1 < 11.02 passes at
						// 11.02, so the prompt toggles and the timer resets to 11.02.
						if ( lastClignotementTime + 1 < Time.fixedTime)
				    	{                  	
				        	showText = !showText;
				    		lastClignotementTime = Time.fixedTime;
				    	}
				    
					    if(showText)
							GUI.Label(new Rect(0, Screen.height*0.83f, Screen.width, 50), gameData.textesInterfaces["MenuAccueil"].ToString(), styleTexte);
					}
					else if(actualMenu == Menus.Principal)
					{
						DrawPub();
						DrawMenuBandeBas();
					}
					else if(actualMenu == Menus.Field)
					{
						// Back from the field normally returns the camera toward the main view; in
						// a scene started with Pakistan set it loads the "_menu" scene instead.
						if(!Pakistan)
						{
							if(GUI.Button(new Rect(Screen.width*0.0125f, Screen.height*0.875f, Screen.width*0.25f, Screen.height*0.1f), string.Empty, btnRetour))
							{
								actualMenu = Menus.Principal;
								ScriptCam.DeplacerVers("VersExterieur2", false);
								ActivateBillboards(2, false);
							}
						}
						else
						{
							if(GUI.Button(new Rect(Screen.width*0.0125f, Screen.height*0.875f, Screen.width*0.25f, Screen.height*0.1f), string.Empty, btnRetour))
							{
								Charger("_menu", "Bar", 3);
							}
						}
						
						DrawPub();
						DrawMenuBandeBas();
					}
					else if(actualMenu == Menus.PitCrew)
					{
						// The shop's back button passes save=true, so purchases, equips and the
						// first-visit unlock are saved on leaving.
						DrawMenuShop();
						DrawRetour(Menus.Field, true);
					}
					else if(actualMenu == Menus.Barman)
					{
						// The bar shows an intro card first; only after Acceder does DrawMenuBar
						// take over.
						if(barmanValide)
						{
							DrawMenuBar();
							DrawRetour(Menus.Principal);
						}
						else
						{						
							// actualMenu is Barman here, so the required reputation and the text
							// come from the character data named "Barman".
							PersoData perso = gameData.GetPersoDataByName(actualMenu.ToString());
							// The card group is sized from the screen height only: 1.06h wide,
							// 0.53h tall and offset 0.104h from the left.
							GUI.BeginGroup(new Rect(Screen.height*0.104f,0.1f*Screen.height, Screen.height*0.53f*2, Screen.height*0.53f));
								GUI.Label(new Rect(0, 0, Screen.height*0.53f*2, Screen.height*0.53f), string.Empty, MenuBarman);
								// Only the required-reputation label is tinted red; GUI.color goes
								// back to white right after, so later labels are unaffected.
								if(!accessible)
									GUI.color = Color.red;
								GUI.Label(new Rect(Screen.height*0.625f, Screen.height*0.056f, Screen.height*0.1042f, Screen.height*0.042f), perso.ReputationNeeded.ToString(), styleTexte);
								GUI.color = Color.white;
								GUI.Label(new Rect(Screen.height*0.46f, Screen.height*0.17f, Screen.height*0.542f, Screen.height*0.25f), perso.Texte, styleTexte);
								// Acceder fills the three picker styles from the current indexes.
								// ChangeIndexMode(0) leaves indexMode unchanged but also sets
								// pictoSelection, which the lines before it do not.
								if(accessible && GUI.Button(new Rect(Screen.height*0.708f, Screen.height*0.45f, Screen.height*0.067f*4, Screen.height*0.067f), gameData.textesInterfaces["Acceder"].ToString(), btnVide))
								{
									barmanValide = true;
									modeSelection.normal.background = texturesModes[indexMode];
									mapSelection.normal.background = texturesMaps[indexMap];
									persoSelection.normal.background = texturesPersos[indexPerso];
									ChangeIndexMode(0);
								}
								// Practice launches the tutorial map with the bar owner's save and
								// partieTest true, without going through the picker or its unlock
								// checks.
								if(accessible && GUI.Button(new Rect(Screen.height*0.271f, Screen.height*0.45f, Screen.height*0.067f*4, Screen.height*0.067f), "Practice", btnVide))
								{
									destMap = "MapTuto";
									destImage = "CSFieldSmall";
									parameters.type = ModeJeuData.TypePartie.Tutorial;
									nombreImages = 3;
									parameters.perso = actualPerso;
									parameters.partieTest = true;
									Charger(destMap, destImage, nombreImages);
								}
							GUI.EndGroup();	
							DrawRetour(Menus.Principal);
						}
					}
					else if(actualMenu == Menus.Roger)
					{
						// Roger's card returns to the main view; the field characters below return
						// to the field.
						DrawMenuPerso(actualMenu);
						DrawRetour(Menus.Principal);
					}
					else if(actualMenu == Menus.Juan)
					{
						// Juan's card has the same layout as the bar intro card, but Acceder loads
						// "_menu_Pakistan". If that scene runs this component, Start sees a name
						// other than "_menu" and opens on the field with Pakistan set.
						PersoData perso = gameData.GetPersoDataByName(actualMenu.ToString());
						GUI.BeginGroup(new Rect(Screen.height*0.104f,0.1f*Screen.height, Screen.height*0.53f*2, Screen.height*0.53f));
							GUI.Label(new Rect(0, 0, Screen.height*0.53f*2, Screen.height*0.53f), string.Empty, MenuJuan);
							if(!accessible)
								GUI.color = Color.red;
							GUI.Label(new Rect(Screen.height*0.625f, Screen.height*0.056f, Screen.height*0.1042f, Screen.height*0.04f), perso.ReputationNeeded.ToString(), styleTexte);
							GUI.color = Color.white;
							GUI.Label(new Rect(Screen.height*0.46f, Screen.height*0.17f, Screen.height*0.542f, Screen.height*0.25f), perso.Texte, styleTexte);
							if(accessible && GUI.Button(new Rect(Screen.height*0.708f, Screen.height*0.448f, Screen.height*0.067f*4, Screen.height*0.067f), gameData.textesInterfaces["Acceder"].ToString(), btnVide))
							{
								Charger("_menu_Pakistan", "Bar", 3);
							}
						GUI.EndGroup();	
						DrawRetour(Menus.Principal);
					}
					else if(actualMenu == Menus.Ben) 
					{
						DrawMenuPerso(actualMenu);
						DrawRetour(Menus.Field);
					}
					else if(actualMenu == Menus.David) 
					{
						DrawMenuPerso(actualMenu);	
						DrawRetour(Menus.Field);
					}
					else if(actualMenu == Menus.Marco) 
					{
						DrawMenuPerso(actualMenu);
						DrawRetour(Menus.Field);
					}
					else if(actualMenu == Menus.Tony) 
					{
						DrawMenuPerso(actualMenu);
						DrawRetour(Menus.Field);
					}
					else if(actualMenu == Menus.Mike) 
					{
						DrawMenuPerso(actualMenu);
						DrawRetour(Menus.Field);
					}
					else if(actualMenu == Menus.Brad) 
					{
						DrawMenuPerso(actualMenu);
						DrawRetour(Menus.Field);
					}
					
					GUI.depth = 0;
				}
				else
				{
					DrawMenuOptions();
				}
			}
			// Reputation and money panel: 35% of the screen width by 8% of its height, 1% from the
			// top-right corner, with a 55% label column and a 45% value column.
			if(actualMenu!=Menus.Barman)
			{
				float largeurRessources = Screen.width*0.35f;
				float hauteurRessources = Screen.height*0.08f;
				GUI.BeginGroup(new Rect(Screen.width*0.99f - largeurRessources, Screen.height*0.01f, largeurRessources, hauteurRessources));
					GUI.Label(new Rect(0, 0, largeurRessources, hauteurRessources), string.Empty, styleFondRessources);
					GUI.Label(new Rect(0, 0, largeurRessources*0.55f, hauteurRessources*0.5f), gameData.textesInterfaces["Notoriete"].ToString() + " : ", styleTexteResources);
					GUI.Label(new Rect(largeurRessources*0.55f, 0, largeurRessources*0.45f, hauteurRessources*0.5f), gameData.joueur.Reputation.ToString(), styleResources);
					GUI.Label(new Rect(0, hauteurRessources*0.5f, largeurRessources*0.55f, hauteurRessources*0.5f), gameData.textesInterfaces["Argent"].ToString() + " : ", styleTexteResources);
					GUI.Label(new Rect(largeurRessources*0.55f, hauteurRessources*0.5f, largeurRessources*0.45f, hauteurRessources*0.5f), gameData.joueur.Argent.ToString(), styleResources);
				GUI.EndGroup();
			}
		}
		
	}
	
	private void DrawPub(){
		if(ChartboostMain.GetInstance().pubActive){
		}
	}
	
	/// <summary>
	/// Opening options only sets the flag. Closing them also starts GameData.SauvegarderXML as a
	/// coroutine, so slider, language and music changes are written when the panel closes.
	/// </summary>
	void SetPause(bool state)
	{
		if(!state)
			StartCoroutine(gameData.SauvegarderXML());
		options = state;
	}
	
	/// <summary>
	/// Thin wrapper over the loader; callers set the ParamBots fields before calling it.
	/// </summary>
	void Charger(string lvl, string nomImage, int nomb)
	{
		loader.Charger(lvl, nomImage, nomb);
	}
	
	/// <summary>
	/// Moves to the field and hides billboard group 1; OnGUI lights group 2 once the camera has
	/// arrived.
	/// </summary>
	public void CallField()
	{
		ScriptCam.DeplacerVers("VersExterieur1", true);
				
		actualMenu = Menus.Field;
		
		ActivateBillboards(1, false);
	}
	
	/// <summary>
	/// Opens an external store page through Application.OpenURL; the menu state does not change.
	/// </summary>
	public void CallMarchage()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.marchage");
	}
	
	/// <summary>
	/// Opens the bar: the camera goes to DestEddy, and SelectMapMenu switches to Barman with the
	/// intro card. The Juan and Roger methods below follow the same pattern from the main view and
	/// hide billboard group 1.
	/// </summary>
	public void CallEddy()
	{
		ScriptCam.DeplacerVers("DestEddy", true);
		SelectMapMenu(Menus.Barman);
		ActivateBillboards(1, false);
	}
	
	public void CallJuan()
	{
		ScriptCam.DeplacerVers("DestJuan", true);
		SelectMapMenu(Menus.Juan);	
		ActivateBillboards(1, false);
	}
	
	public void CallRoger()
	{
		ScriptCam.DeplacerVers("DestRoger", true);
		SelectMapMenu(Menus.Roger);
		ActivateBillboards(1, false);
	}
	
	/// <summary>
	/// Ben, Marco, David, Mike, Tony and Brad are reached from the field, so their methods hide
	/// billboard group 2 instead.
	/// </summary>
	public void CallBen()
	{
		ScriptCam.DeplacerVers("DestBen", true);
		SelectMapMenu(Menus.Ben);
		ActivateBillboards(2, false);
	}
	
	public void CallMarco()
	{
		ScriptCam.DeplacerVers("DestMarco", true);
		SelectMapMenu(Menus.Marco);
		ActivateBillboards(2, false);
	}
	
	public void CallDavid()
	{
		ScriptCam.DeplacerVers("DestDavid", true);
		SelectMapMenu(Menus.David);
		ActivateBillboards(2, false);
	}
	
	public void CallMike()
	{
		ScriptCam.DeplacerVers("DestMike", true);
		SelectMapMenu(Menus.Mike);
		ActivateBillboards(2, false);
	}
	
	public void CallTony()
	{
		ScriptCam.DeplacerVers("DestTony", true);
		SelectMapMenu(Menus.Tony);
		ActivateBillboards(2, false);
	}
	
	public void CallBrad()
	{
		ScriptCam.DeplacerVers("DestBrad", true);
		SelectMapMenu(Menus.Brad);
		ActivateBillboards(2, false);
	}

	/// <summary>
	/// Opens the shop on the Fluo weapon category, which rebuilds the card lists and resets the
	/// carousel to the first card.
	/// </summary>
	public void CallPitCrew()
	{
		ScriptCam.DeplacerVers("DestPit", true);
		SelectShopArmeCat(ArmeData.TypeArme.Fluo);
		actualMenu = Menus.PitCrew;
		ActivateBillboards(2, false);
		
		// The first shop visit sets TutoField and unlocks David's save record; later visits skip
		// this step.
		if(!gameData.joueur.TutoField)
		{
			gameData.joueur.TutoField = true;
			gameData.GetPersoSaveByName("David").Debloque = true;
		}
	}
	
	/// <summary>
	/// Bottom bar centred at the screen's lower edge, 8 times wider than tall. Example on a 1920 by
	/// 1080 screen: width 1152, height 144, left edge at 384; the buttons are 380.16, 391.68 and
	/// 380.16 pixels wide.
	/// </summary>
	void DrawMenuBandeBas()
	{
		float width = Screen.width*largeurMenuBas;
		float height = width/8f;

		GUI.BeginGroup(new Rect((Screen.width - width)/2f, Screen.height - height, width, height));
			GUI.Label(new Rect(0, 0, width, height), string.Empty, styleFondMenuBas);
			
			// The buttons sit side by side from x = 0: sponsors, then the FacebookMain share
			// button at the sponsors width, then credits after both.
			if(GUI.Button(new Rect(0, 0, width*largeurBtnSponsors, height), string.Empty, styleBtnSponsors))
			{
				Chargement.GetInstance().Charger("_Sponsors", "Bar", 3);
			}
			
			if(GUI.Button(new Rect(width*largeurBtnSponsors, 0, width*largeurBtnFacebook, height), string.Empty, styleBtnFacebook))
			{
				FacebookMain.GetInstance().WantToPostMessage();
			}
			
			if(GUI.Button(new Rect(width*largeurBtnSponsors + width*largeurBtnFacebook, 0, width*largeurBtnCredits, height), string.Empty, styleBtnCredits))
			{
				Chargement.GetInstance().Charger("_Credits", "Bar", 3);
			}
		GUI.EndGroup();
	}
	
	#region OPTIONS
	
	/// <summary>
	/// Options box centred at 60% of the screen in each dimension. Child rects use box-local
	/// coordinates but are sized from full-screen fractions.
	/// </summary>
	void DrawMenuOptions()
	{
		GUI.BeginGroup(new Rect(Screen.width*0.2f, Screen.height*0.2f, Screen.width*0.6f, Screen.height*0.6f));
			GUI.Label(new Rect(0, 0, Screen.width*0.6f, Screen.height*0.6f), string.Empty, fondOption);
			
			//Sensibilité
			GUI.Label(new Rect(Screen.width*0.125f, Screen.height*0.05f, Screen.width*0.35f, Screen.height*0.04f), gameData.textesInterfaces["Sensibilite"].ToString() + " : " + gameData.options.Sensibility, styleResources);
			// The slider ranges from 0 to 2, and its value is rounded to two decimals by
			// formatting and parsing it again: 1.237 becomes "1.24" and then 1.24.
			gameData.options.Sensibility = float.Parse(GUI.HorizontalSlider(new Rect(Screen.width*0.175f, Screen.height*0.125f, Screen.width*0.25f, Screen.height*0.07f), gameData.options.Sensibility, 0.0f, 2.0f).ToString("0.00"));
				
			//Retour
			if(GUI.Button(new Rect(Screen.width*0.0125f, Screen.height*0.7f, Screen.width*0.25f, Screen.height*0.1f), string.Empty, btnRetour))
			{
				SetPause(false);
			}
			
			//Langue
			GUI.Label(new Rect(Screen.width*0.125f, Screen.height*0.18f, Screen.width*0.35f, Screen.height*0.04f), gameData.textesInterfaces["Langue"].ToString(), styleResources);
			// The language button captions are literal, while the other labels come from
			// textesInterfaces and follow the chosen language.
			if(GUI.Button(new Rect(Screen.width*0.1f, Screen.height*0.23f, Screen.width*0.195f, Screen.height*0.064f), "Français", btnVide))
			{
				gameData.ChangeLanguage("fr");
			}
			if(GUI.Button(new Rect(Screen.width*0.3f, Screen.height*0.23f, Screen.width*0.195f, Screen.height*0.064f), "English", btnVide))
			{
				gameData.ChangeLanguage("en");
			}
			
			//Musique
			GUI.Label(new Rect(Screen.width*0.3f, Screen.height*0.32f, Screen.width*0.195f, Screen.height*0.04f), gameData.textesInterfaces["Musique"].ToString(), styleResources);
			// The music button's caption reflects options.music; pressing it only flips the flag,
			// and this method neither starts nor stops the player.
			string musicState = "Off";
			if(gameData.options.music)
				musicState = "On";
			
			if(GUI.Button(new Rect(Screen.width*0.3f, Screen.height*0.37f, Screen.width*0.195f, Screen.height*0.064f), musicState, btnVide))
			{				
				gameData.options.music = !gameData.options.music;
			}
			
			// A second back button in the panel also closes it through SetPause(false), so either
			// button saves.
			if(GUI.Button(new Rect(Screen.width*0.2f, Screen.height*0.5f, Screen.width*0.195f, Screen.height*0.064f), string.Empty, btnRetour))
			{
				SetPause(false);
			}
		GUI.EndGroup();
	}
	#endregion
	
#region sélection de map
	/// <summary>
	/// Configures a character mission: destination scene, loading image, game type and card
	/// placement. It then computes accessible from the player's reputation and switches actualMenu.
	/// Juan and Barman match no case, so destMap, destImage, nombreImages and the game type keep
	/// the values set last.
	/// </summary>
	void SelectMapMenu(Menus type)
	{
		switch(type)
        {
		case Menus.Roger:
			destMap = "CSFieldBig";
			destImage = "CSFieldBig";
			parameters.type = ModeJeuData.TypePartie.TimeAttack;
            nombreImages = 3;
			actualMenuCarte = MenuRoger;
			// Roger's card is right-aligned: on a 1920 by 1080 screen its square starts at x =
			// 1920 - 1080 = 840. The other cards start at 5% of the width.
			positionMenuCarte = new Rect(Screen.width-Screen.height, Screen.height*0,Screen.height,Screen.height);
			break;
		
		case Menus.Ben:
			destMap = "CSFieldBig";
			destImage = "CSFieldBig";
			parameters.type = ModeJeuData.TypePartie.SurvivalFlag;
            nombreImages = 3;
			positionMenuCarte = new Rect(Screen.width*0.05f, Screen.height*0,Screen.height,Screen.height);
			actualMenuCarte = MenuBen;
			break;
		
		case Menus.David:
			destMap = "CSFieldSmall";
			destImage = "CSFieldSmall";
			parameters.type = ModeJeuData.TypePartie.TimeAttack;
			nombreImages = 3;
			positionMenuCarte = new Rect(Screen.width*0.05f, Screen.height*0,Screen.height,Screen.height);
			actualMenuCarte = MenuDavid;
			break;	
		
		case Menus.Marco:
			destMap = "Arach";
			destImage = "Arach";
			parameters.type = ModeJeuData.TypePartie.TimeAttack;
            nombreImages = 3;
			positionMenuCarte = new Rect(Screen.width*0.05f, Screen.height*0,Screen.height,Screen.height);
			actualMenuCarte = MenuMarco;
			break;
		
		case Menus.Brad:
			destMap = "PakistanMaison";
			destImage = "PakistanMaison";
			parameters.type = ModeJeuData.TypePartie.TimeAttack;
			nombreImages = 3;
			positionMenuCarte = new Rect(Screen.width*0.05f, Screen.height*0,Screen.height,Screen.height);
			actualMenuCarte = MenuBrad;
			break;
		
		case Menus.Mike:
			destMap = "Apocalypcity";
			destImage = "Apocalypcity";
			parameters.type = ModeJeuData.TypePartie.SurvivalFlag;
            nombreImages = 3;
			positionMenuCarte = new Rect(Screen.width*0.05f, Screen.height*0,Screen.height,Screen.height);
			actualMenuCarte = MenuMike;
			break;
		
		case Menus.Tony:
			destMap = "PakistanJardin";
			destImage = "PakistanJardin";
			parameters.type = ModeJeuData.TypePartie.Overkill;
            nombreImages = 3;
			positionMenuCarte = new Rect(Screen.width*0.05f, Screen.height*0,Screen.height,Screen.height);
			actualMenuCarte = MenuTony;
			break;
			
		}
		
		// Reputation equal to the requirement is enough: 300 reputation with ReputationNeeded 300
		// gives accessible = true.
		if(gameData.joueur.Reputation < gameData.GetPersoDataByName(type.ToString()).ReputationNeeded)
			accessible = false;
		else
			accessible = true;
		
		// The save record is looked up by the enum name, so every character opened here needs a
		// save entry with that name.
		actualPerso = gameData.GetPersoSaveByName(type.ToString());
		actualMenu = type;
		barmanValide = false;
		
	}
	
	/// <summary>
	/// Draws a character's mission card at positionMenuCarte: requirement, map name, objective
	/// pictogram and description, then the character's saved stats. Controls inside the group use
	/// card-local coordinates sized from the screen height.
	/// </summary>
	void DrawMenuPerso(Menus menuType)
	{
		GUI.Label(positionMenuCarte, string.Empty, MenuDefaut);
		GUI.BeginGroup(positionMenuCarte);
			// While the card is not accessible, the name, requirement, map, objective and
			// description are tinted red; the color returns to white before the stats.
			if(!accessible)
				GUI.color = Color.red;
			
			GUI.Label(new Rect(Screen.width*0.03f, Screen.height*0.026f, Screen.width*0.15f, Screen.height*0.04f), actualPerso.Nom, styleTitreBlanc);
			GUI.Label(new Rect(Screen.height*0.535f, Screen.height*0.015f, Screen.height*0.30f, Screen.height*0.042f), gameData.textesInterfaces["Notoriete"].ToString(), styleTitreYellow);
			GUI.Label(new Rect(Screen.height*0.580f, Screen.height*0.052f, Screen.height*0.160f, Screen.height*0.042f), gameData.GetPersoDataByName(menuType.ToString()).ReputationNeeded.ToString(), styleTexte);
			
			GUI.Label(new Rect(Screen.height*0.267f, Screen.height*0.08f, Screen.height*0.6f, Screen.height*0.14f), destMap, styleTitreBlanc);
			GUI.Label(new Rect(Screen.height*0.2f, Screen.height*0.18f, Screen.height*0.65f, Screen.height*0.14f), gameData.textesInterfaces["TesObjectifs"].ToString(), styleTitreYellow);
			// pictoModes is keyed by TypePartie, so an image shows only if parameters.type is one
			// of the modes in gameData.dataModes.
			GUI.Label(new Rect(Screen.height*0.042f, Screen.height*0.24f, Screen.height*0.2f, Screen.height*0.2f), pictoModes[parameters.type]as Texture2D);
			GUI.Label(new Rect(Screen.height*0.32f, Screen.height*0.3f, Screen.height*0.65f, Screen.height*0.325f), gameData.GetModeDataByType(parameters.type).Descriptif, styleTexteDescriptif);
			GUI.color = Color.white;
			
			int Temps_min;
			int Temps_sec;
			// Total seconds are split into minutes and seconds without zero padding: 125.7 gives 2
			// and 5, shown as 2'5''.
			Temps_min = (int)(actualPerso.TempsTotal / 60 );
			Temps_sec = (int)(actualPerso.TempsTotal- (Temps_min * 60 ));
			GUI.Label(new Rect(Screen.height*0.2f, Screen.height*0.47f, Screen.height*0.65f, Screen.height*0.14f), gameData.textesInterfaces["Stats"].ToString(), styleTitreYellow);
			
			GUI.Label(new Rect(Screen.height*0.067f, Screen.height*0.61f, Screen.height*0.26f, Screen.height*0.042f), gameData.textesInterfaces["PartiesJouees"].ToString(), styleTexteDescriptifMode);
			GUI.Label(new Rect(Screen.height*0.35f, Screen.height*0.61f, Screen.height*0.026f, Screen.height*0.042f), ":", styleTexteDescriptifMode);
			GUI.Label(new Rect(Screen.height*0.3542f, Screen.height*0.61f, Screen.height*0.15625f, Screen.height*0.042f), actualPerso.NbrPartie.ToString(), styleTexte);
			
			GUI.Label(new Rect(Screen.height*0.067f, Screen.height*0.66f, Screen.height*0.26f, Screen.height*0.042f), gameData.textesInterfaces["TempsTotal"].ToString(), styleTexteDescriptifMode);
			GUI.Label(new Rect(Screen.height*0.35f, Screen.height*0.66f, Screen.height*0.026f, Screen.height*0.042f), ":", styleTexteDescriptifMode);
			GUI.Label(new Rect(Screen.height*0.3542f, Screen.height*0.66f, Screen.height*0.15625f, Screen.height*0.042f), Temps_min+"'"+Temps_sec+"''", styleTexte);
							
			GUI.Label(new Rect(Screen.height*0.067f, Screen.height*0.7125f, Screen.height*0.26f, Screen.height*0.042f), gameData.textesInterfaces["Victoires"].ToString(), styleTexteDescriptifMode);
			GUI.Label(new Rect(Screen.height*0.35f, Screen.height*0.7125f, Screen.height*0.026f, Screen.height*0.042f), ":", styleTexteDescriptifMode);
			GUI.Label(new Rect(Screen.height*0.3542f, Screen.height*0.7125f, Screen.height*0.15625f, Screen.height*0.042f), actualPerso.NbrGagnees.ToString(), styleTexte);
						
			GUI.Label(new Rect(Screen.height*0.067f, Screen.height*0.7646f, Screen.height*0.26f, Screen.height*0.042f), gameData.textesInterfaces["Defaites"].ToString(), styleTexteDescriptifMode);
			GUI.Label(new Rect(Screen.height*0.35f, Screen.height*0.7646f, Screen.height*0.026f, Screen.height*0.042f), ":", styleTexteDescriptifMode);
			GUI.Label(new Rect(Screen.height*0.3542f, Screen.height*0.7646f, Screen.height*0.15625f, Screen.height*0.042f), actualPerso.NbrPerdues.ToString(), styleTexte);
						
			// The best time uses the same minute and second split as the total time.
			int MeilleurTemps_min;
			int MeilleurTemps_sec;
			MeilleurTemps_min = (int)(actualPerso.MeilleurTemps / 60 );
			MeilleurTemps_sec = (int)(actualPerso.MeilleurTemps- (MeilleurTemps_min * 60 ));
			
			GUI.Label(new Rect(Screen.height*0.52f, Screen.height*0.61f, Screen.height*0.30f, Screen.height*0.042f), gameData.textesInterfaces["BilleUtilisees"].ToString(), styleTexteDescriptifMode);
			GUI.Label(new Rect(Screen.height*0.82f, Screen.height*0.61f, Screen.height*0.026f, Screen.height*0.042f), ":", styleTexteDescriptifMode);
			GUI.Label(new Rect(Screen.height*0.8229f, Screen.height*0.61f, Screen.height*0.15625f, Screen.height*0.042f), actualPerso.NbrBillesTirees.ToString(), styleTexte);
			
			GUI.Label(new Rect(Screen.height*0.52f, Screen.height*0.66f, Screen.height*0.26f, Screen.height*0.042f), gameData.textesInterfaces["MeilleurTemps"].ToString(), styleTexteDescriptifMode);
			GUI.Label(new Rect(Screen.height*0.82f, Screen.height*0.66f, Screen.height*0.026f, Screen.height*0.042f), ":", styleTexteDescriptifMode);
			GUI.Label(new Rect(Screen.height*0.8229f, Screen.height*0.66f, Screen.height*0.15625f, Screen.height*0.042f), MeilleurTemps_min+"'"+MeilleurTemps_sec+"''", styleTexte);
			
			GUI.Label(new Rect(Screen.height*0.52f, Screen.height*0.7125f, Screen.height*0.26f, Screen.height*0.042f), gameData.textesInterfaces["Touches"].ToString(), styleTexteDescriptifMode);
			GUI.Label(new Rect(Screen.height*0.82f, Screen.height*0.7125f, Screen.height*0.026f, Screen.height*0.042f), ":", styleTexteDescriptifMode);
			GUI.Label(new Rect(Screen.height*0.8229f, Screen.height*0.7125f, Screen.height*0.15625f, Screen.height*0.042f), actualPerso.EnnemisElimines.ToString(), styleTexte);
						
			GUI.Label(new Rect(Screen.height*0.52f, Screen.height*0.7646f, Screen.height*0.26f, Screen.height*0.042f), gameData.textesInterfaces["Sorties"].ToString(), styleTexteDescriptifMode);
			GUI.Label(new Rect(Screen.height*0.82f, Screen.height*0.7646f, Screen.height*0.026f, Screen.height*0.042f), ":", styleTexteDescriptifMode);
			GUI.Label(new Rect(Screen.height*0.8229f, Screen.height*0.7646f, Screen.height*0.15625f, Screen.height*0.042f), actualPerso.NbrSorties.ToString(), styleTexte);
			
			// Launching from a card sets partieTest false, unlike the bar picker and the practice
			// button, and uses the scene and image chosen in SelectMapMenu.
			if(accessible && GUI.Button(new Rect(Screen.height*0.67f, Screen.height*0.8958f, Screen.height*0.067f*4, Screen.height*0.067f), gameData.textesInterfaces["Demarrer"].ToString(), btnVide))
				{
					parameters.perso = actualPerso;
					parameters.partieTest = false;
					Charger(destMap, destImage, nombreImages);
				}
			
			// Refuser is shown even when the card is not accessible, so the player can always
			// leave.
			if(GUI.Button(new Rect(Screen.height*0.37f, Screen.height*0.8958f, Screen.height*0.067f*4, Screen.height*0.067f), gameData.textesInterfaces["Refuser"].ToString(), btnVide))
			{
				// Roger's card is on the main view; the other characters are on the field.
				actualMenu = (menuType == Menus.Roger) ? Menus.Principal : Menus.Field;
				if(actualMenu == Menus.Principal)
					ScriptCam.DeplacerVers("StartPosition", false);
				else
					ScriptCam.DeplacerVers("Field", false);
			}
		GUI.EndGroup();
		
	}
	#endregion
	#region barman
	/// <summary>
	/// Draws the bar's three-column picker for mode, map and enemy character. Each column has its
	/// current image, a locked overlay or a "new" badge from save progress, two arrows and an i/n
	/// counter. The start button launches only when all three choices are unlocked.
	/// </summary>
	void DrawMenuBar()
	{
		
		
		float largeurColonne = Screen.width*0.2f;
		
		// Progression entries are found by the current textures' asset names, so each texture file
		// name must equal a map, mode or character name in GameData.
		ProgressionElement map = gameData.GetMapByName(texturesMaps[indexMap].name);
		ProgressionElement mode = gameData.GetModeByName(texturesModes[indexMode].name);
		PersoSave perso = gameData.GetPersoSaveByName(texturesPersos[indexPerso].name);
		
		GUI.BeginGroup(new Rect(0, 0, Screen.width, Screen.height));
			GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, fondBarman);
			
			GUI.Label(new Rect(0, 0, Screen.width, Screen.height*0.09f), gameData.textesInterfaces["FaisChoix"].ToString(), styleTitreBar);
			
			GUI.Label(new Rect(Screen.width*0.030f, Screen.height*0.1200f, Screen.width*0.290f, Screen.height*0.0625f), gameData.textesInterfaces["ModeJeu"].ToString(), styleTitreBlanc);
			GUI.Label(new Rect(Screen.width*0.356f, Screen.height*0.12f, Screen.width*0.29f, Screen.height*0.0625f), gameData.textesInterfaces["Terrain"].ToString(), styleTitreBlanc);
			GUI.Label(new Rect(Screen.width*0.69f, Screen.height*0.1200f, Screen.width*0.29f, Screen.height*0.0625f), gameData.textesInterfaces["Ennemis"].ToString(), styleTitreBlanc);
			
			//flecheDroite
			GUI.Label(new Rect(Screen.width*0.22f, Screen.height*0.73f, Screen.width*0.05f, Screen.height*0.0625f), string.Empty, flecheDroite);
			// Each arrow is drawn as a label with an invisible button on top, 0.1w by 0.1h, twice
			// the arrow's drawn width; buttons are ignored while a dialog is open.
			if(!DialogOpen && GUI.Button(new Rect(Screen.width*0.22f, Screen.height*0.73f, Screen.width*0.1f, Screen.height*0.1f), string.Empty, emptyStyle))
			{
				ChangeIndexMode(+1);
			}
			
			//modeSelection
			GUI.BeginGroup(new Rect(Screen.width*0.075f, Screen.height*0.1458f, largeurColonne, Screen.height*0.67f));
				GUI.Label(new Rect(0, 0, largeurColonne, Screen.height*0.67f), string.Empty, modeSelection);
				// The mode description shows only on HD screens; its text key is "Desc" plus the
				// mode texture's name.
				if(GameData.IsHD())
					GUI.Label(new Rect(0, Screen.height*0.37f, largeurColonne, Screen.height*0.3f), gameData.textesInterfaces["Desc"+texturesModes[indexMode].name].ToString(), styleTexteDescriptif);
				GUI.Label(new Rect(Screen.width*0.03f, Screen.height*0.15f, Screen.height*0.2f, Screen.height*0.2f), string.Empty, pictoSelection);
			GUI.EndGroup();	
			// The locked overlay takes priority; the "new" badge appears only on an unlocked entry
			// that has not been used yet.
			if(!mode.Debloquee)
			{
				GUI.color = new Color(1,1,1,0.7f);
				GUI.Label(new Rect(Screen.width*0.075f, Screen.height*0.30f, largeurColonne/2, largeurColonne/2), gameData.textesInterfaces["ModeNonDebloque"].ToString(), Locked);
				GUI.color = Color.white;
			}
			else if(!mode.Utilisee)
			{
				GUI.Label(new Rect(Screen.width*0.18f, Screen.height*0.4f, Screen.width*0.073f, Screen.width*0.073f), string.Empty, newShop);
			}
			//flecheGauche
			GUI.Label(new Rect(Screen.width*0.075f, Screen.height*0.73f, Screen.width*0.05f, Screen.height*0.0625f), string.Empty, flecheGauche);
			if(!DialogOpen && GUI.Button(new Rect(Screen.width*0.075f, Screen.height*0.73f, Screen.width*0.1f, Screen.height*0.1f), string.Empty, emptyStyle))
			{
				ChangeIndexMode(-1);
			}
			
			// The counter is 1-based: indexMode 0 out of 5 modes shows 1/5.
			GUI.Label(new Rect(Screen.width*0.075f, Screen.height*0.73f, largeurColonne, Screen.height*0.08f), (indexMode+1).ToString() + "/" + texturesModes.Count.ToString(), styleTexte);
			
			
			//flecheDroite
			GUI.Label(new Rect(Screen.width*0.555f, Screen.height*0.73f, Screen.width*0.05f, Screen.height*0.0625f), string.Empty, flecheDroite);
			if( !DialogOpen && GUI.Button(new Rect(Screen.width*0.555f, Screen.height*0.73f, Screen.width*0.1f, Screen.height*0.1f), string.Empty, emptyStyle))
			{
				ChangeIndexMap(+1);
			}
			
			//Map Selection
			GUI.Label(new Rect(Screen.width*0.41f, Screen.height*0.1458f, largeurColonne, Screen.height*0.67f), string.Empty, mapSelection);
			
			if(!map.Debloquee)
			{
				GUI.color = new Color(1,1,1,0.7f);
				GUI.Label(new Rect(Screen.width*0.41f, Screen.height*0.30f, largeurColonne/2, largeurColonne/2), gameData.textesInterfaces["MapNonDebloquee"].ToString(), Locked);
				GUI.color = Color.white;
			}
			else if(!map.Utilisee)
			{
				GUI.Label(new Rect(Screen.width*0.515f, Screen.height*0.4f, largeurColonne*0.3f, largeurColonne*0.3f), string.Empty, newShop);
			}
			//flecheGauche
			GUI.Label(new Rect(Screen.width*0.41f, Screen.height*0.73f, Screen.width*0.05f, Screen.height*0.0625f), string.Empty, flecheGauche);
			if(!DialogOpen && GUI.Button(new Rect(Screen.width*0.41f, Screen.height*0.73f, Screen.width*0.1f, Screen.height*0.1f), string.Empty, emptyStyle))
			{
				ChangeIndexMap(-1);
			}
			
			GUI.Label(new Rect(Screen.width*0.41f, Screen.height*0.73f, largeurColonne, Screen.height*0.08f), (indexMap+1).ToString() + "/" + texturesMaps.Count.ToString(), styleTexte);
			
			//flecheDroite
			GUI.Label(new Rect(Screen.width*0.89f, Screen.height*0.73f, Screen.width*0.05f, Screen.height*0.0625f), string.Empty, flecheDroite);	
			if(!DialogOpen && GUI.Button(new Rect(Screen.width*0.89f, Screen.height*0.73f, Screen.width*0.1f, Screen.height*0.1f), string.Empty, emptyStyle))
			{
				ChangeIndexPerso(+1);
			}
			
			//Perso selection
			GUI.Label(new Rect(Screen.width*0.74f, Screen.height*0.1458f, largeurColonne, Screen.height*0.67f), string.Empty, persoSelection);
			
			// The character lock uses the same save record as perso, fetched again by name.
			if(!gameData.GetPersoSaveByName(texturesPersos[indexPerso].name).Debloque)
			{
				GUI.color = new Color(1,1,1,0.7f);
				GUI.Label(new Rect(Screen.width*0.74f, Screen.height*0.30f, largeurColonne/2, largeurColonne/2), gameData.textesInterfaces["PersoNonDebloque"].ToString(), Locked);
				GUI.color = Color.white;
			}
			else if(!perso.Utilise)
			{
				GUI.Label(new Rect(Screen.width*0.845f, Screen.height*0.4f, largeurColonne*0.3f, largeurColonne*0.3f), string.Empty, newShop);
			}
			//flecheGauche
			GUI.Label(new Rect(Screen.width*0.74f, Screen.height*0.73f, Screen.width*0.05f, Screen.height*0.0625f), string.Empty, flecheGauche);
			if(!DialogOpen && GUI.Button(new Rect(Screen.width*0.74f, Screen.height*0.73f, Screen.width*0.1f, Screen.height*0.1f), string.Empty, emptyStyle))
			{
				ChangeIndexPerso(-1);
			}
			
			GUI.Label(new Rect(Screen.width*0.74f, Screen.height*0.73f, largeurColonne, Screen.height*0.08f), (indexPerso+1).ToString() + "/" + texturesPersos.Count.ToString(), styleTexte);
			
			// With everything unlocked, the match launches and the map and mode are marked as used
			// after Charger is requested; the character is not marked. Otherwise a Popup prefab
			// shows the requirements text.
			if(GUI.Button(new Rect(Screen.width*0.4f, Screen.height*0.85f, Screen.width*0.2f, Screen.height*0.085f), gameData.textesInterfaces["Demarrer"].ToString(), btnVide) && !DialogOpen)
			{
				if(mode.Debloquee && map.Debloquee && perso.Debloque)
				{
					// The scene and the loading image both take the map texture's name; the game
					// type is parsed from the mode texture's name and falls back to TimeAttack for
					// unknown names.
					destImage = texturesMaps[indexMap].name;
					destMap = texturesMaps[indexMap].name;
					nombreImages = 3;
					parameters.type = GetTypePartieByName(texturesModes[indexMode].name);
					parameters.perso = gameData.GetPersoSaveByName(texturesPersos[indexPerso].name);
					parameters.partieTest = true;
					
					Charger(destMap, destImage, nombreImages);
					
					map.Utilisee = true;
					mode.Utilisee = true;
				}
				else
				{
					GameObject popupObjet = Instantiate(Resources.Load("HUD/Popup")) as GameObject;
					Popup popup = popupObjet.GetComponent<Popup>();
					popup.Init(gameObject, gameData.textesInterfaces["ConditionsRequises"].ToString());
				}
			}
		
		GUI.EndGroup();
	}
	#endregion
	#region Shop
	/// <summary>
	/// Draws the shop: background, welcome text, one card per guiPosition entry for the current
	/// weapon category or for billes, the frame overlay, the category buttons and the scroll
	/// cursor. Cards are drawn at their eased positions, so they slide between slots.
	/// </summary>
	void DrawMenuShop()
	{
		
		float largeurCarte = Screen.width*0.21f;
		
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, fondShop);
		
		GUI.Label(new Rect(Screen.width*0.015f,Screen.height*0.026f,Screen.width*0.39f,Screen.height*0.065f), gameData.textesInterfaces["BienvenueShop"].ToString(), styleTexte);
	
		if(ArmeSelected)
		{
			// guiPosition, shopElements and actualWeaponSelection must have the same length,
			// because the loop indexes all three by i.
			for(int i=0;i<guiPosition.Count;i++)
			{
				GUI.BeginGroup(new Rect(guiPosition[i].x, guiPosition[i].y, largeurCarte, Screen.height*0.67f));
				
				// The equipped weapon's card gets the selected frame behind it.
				if(actualWeaponSelection[i].Nom == gameData.GetEquippedArme().Nom)
				{
					GUI.Label(new Rect(0, 0, largeurCarte, Screen.height*0.67f), string.Empty, selected);
				}
				
				string notoriete = gameData.textesInterfaces["Notoriete"].ToString();
				// A long reputation label is cut to six characters plus " .": a ten-letter label
				// like "Reputation" becomes "Reputa .".
				if(notoriete.Length > 6)
					notoriete = notoriete.Substring(0, 6) + " .";
				GUI.Label(new Rect(Screen.width*0.0244f,0.15f*Screen.height, Screen.width*0.117f, Screen.height*0.04f), notoriete, styleTexteDescriptifArmes);
				GUI.Label(new Rect(0.140f*Screen.width,0.150f*Screen.height, Screen.width*0.070f, Screen.height*0.040f), actualWeaponSelection[i].ReputationNeeded.ToString(), styleTexteDescriptif);
				
				
				// A locked weapon shows either a buy button or a plain card; an unlocked one shows
				// an equip button and possibly a "new" badge.
				ProgressionEquipement arme = gameData.GetArmeSaveByName(actualWeaponSelection[i].Nom);
				if(!arme.Debloquee)
				{
					// Buying needs the category list closed, enough reputation and enough money,
					// and a cost equal to the player's money counts as enough. A click opens a
					// confirmation prefab that gets this gameObject, ValiderAchatArme and the
					// weapon name.
					if(!marqueurSelected && actualWeaponSelection[i].ReputationNeeded <= gameData.joueur.Reputation && actualWeaponSelection[i].Cout <= gameData.joueur.Argent )
					{
						GUI.Label(new Rect(0, 0, Screen.height*0.300f, Screen.height*0.67f), string.Empty, shopElements[i]);
						if(GUI.Button(new Rect(0, Screen.height*0.04f, largeurCarte, Screen.height*0.62f), string.Empty, emptyStyle) && !DialogOpen)
						{
							GameObject boutonTest = Instantiate(Resources.Load("HUD/Bouton-test")) as GameObject;
							BoutonValidation validation = boutonTest.GetComponent<BoutonValidation>();
							validation.Init(gameObject, ValiderAchatArme, actualWeaponSelection[i].Nom, gameData.textesInterfaces["ValidationAchat"].ToString() + actualWeaponSelection[i].Nom + " \n " + gameData.textesInterfaces["Pour"].ToString() + " " + actualWeaponSelection[i].Cout + " $ ?");
						}
					}
					else
						GUI.Label(new Rect(0, 0, largeurCarte, Screen.height*0.67f), string.Empty, shopElements[i]);
					
					
					
					// The overlays show a reputation shortfall before a money shortfall; when both
					// checks pass, the dollar icon marks the weapon as buyable.
					if(actualWeaponSelection[i].ReputationNeeded > gameData.joueur.Reputation)
					{
						GUI.color = new Color(1,1,1,0.7f);
						GUI.Label(new Rect(largeurCarte*0.1f, largeurCarte*0.55f, largeurCarte*0.8f, largeurCarte*0.8f), gameData.textesInterfaces["NotorieteInsuffisante"].ToString(), Locked);
						GUI.color = Color.white;
					}
					else
					{
						if(actualWeaponSelection[i].Cout > gameData.joueur.Argent)
						{
							GUI.color = new Color(1,1,1,0.7f);
							GUI.Label(new Rect(largeurCarte*0.1f, largeurCarte*0.55f, largeurCarte*0.8f, largeurCarte*0.8f), gameData.textesInterfaces["ArgentInsuffisant"].ToString(), Locked);
							GUI.color = Color.white;
						}
						else
						{
							GUI.Label(new Rect(0.106f*Screen.width, 0.28f*Screen.height, Screen.height*0.14f, Screen.height*0.14f), string.Empty, acheterShop);
						}
					}
					
					
				}
				else
				{
					// Equipping an owned weapon also needs the category list closed; it opens the
					// same confirmation prefab with ValiderSelectionArme.
					if(!marqueurSelected)
					{
						GUI.Label(new Rect(0, 0, largeurCarte, Screen.height*0.67f), string.Empty, shopElements[i]);
						if(GUI.Button(new Rect(0, Screen.height*0.04f, Screen.width*0.25f, Screen.height*0.62f), string.Empty, emptyStyle) && !DialogOpen)
						{
							GameObject boutonTest = Instantiate(Resources.Load("HUD/Bouton-test")) as GameObject;
							BoutonValidation validation = boutonTest.GetComponent<BoutonValidation>();
							validation.Init(gameObject, ValiderSelectionArme, actualWeaponSelection[i].Nom, gameData.textesInterfaces["ValidationEquiper"].ToString() +" "+ actualWeaponSelection[i].Nom + " ?");
						}
						
					}
					else
						GUI.Label(new Rect(0, 0, largeurCarte, Screen.height*0.67f), string.Empty, shopElements[i]);
					
					if(!arme.Utilisee)
					{
						GUI.Label(new Rect(0.106f*Screen.width, 0.28f*Screen.height, Screen.height*0.14f, Screen.height*0.14f), string.Empty, newShop);
					}
				}
				
				GUI.Label(new Rect(Screen.width*0.0098f, 0.44375f*Screen.height, Screen.width*0.117f, Screen.height*0.04f), gameData.textesInterfaces["Precision"].ToString(), styleTexteDescriptifArmes);
				GUI.Label(new Rect(0.127f*Screen.width, 0.44375f*Screen.height, Screen.width*0.117f, Screen.height*0.040f), ":", styleTexteDescriptifArmes);
				// Precision is shown as a percentage: 0.5 is displayed as 50.
				GUI.Label(new Rect(0.14375f*Screen.width, 0.44f*Screen.height, Screen.width*0.060f, Screen.height*0.040f), (actualWeaponSelection[i].Precision*100).ToString(), styleTexteDescriptif);
				
				GUI.Label(new Rect(Screen.width*0.0098f, 0.475f*Screen.height, Screen.width*0.117f, Screen.height*0.04f), gameData.textesInterfaces["Cadence"].ToString(), styleTexteDescriptifArmes);
				GUI.Label(new Rect(0.127f*Screen.width, 0.475f*Screen.height, Screen.width*0.117f, Screen.height*0.040f), ":", styleTexteDescriptifArmes);
				GUI.Label(new Rect(0.14375f*Screen.width, 0.471f*Screen.height, Screen.width*0.060f, Screen.height*0.040f), actualWeaponSelection[i].CadenceTir.ToString(), styleTexteDescriptif);
				
				GUI.Label(new Rect(Screen.width*0.0098f, 0.50625f*Screen.height, Screen.width*0.117f, Screen.height*0.04f), gameData.textesInterfaces["Contenance"].ToString(), styleTexteDescriptifArmes);
				GUI.Label(new Rect(0.127f*Screen.width, 0.50625f*Screen.height, Screen.width*0.117f, Screen.height*0.040f), ":", styleTexteDescriptifArmes);
				GUI.Label(new Rect(0.14375f*Screen.width, 0.502f*Screen.height, Screen.width*0.060f, Screen.height*0.040f), actualWeaponSelection[i].Contenance.ToString(), styleTexteDescriptif);
				// The price turns red when the weapon costs more than the player has; the color is
				// reset before the group ends.
				if(actualWeaponSelection[i].Cout > gameData.joueur.Argent)
					GUI.color = Color.red;
				GUI.Label(new Rect(Screen.width*0.001f, 0.54f*Screen.height, Screen.width*0.120f, Screen.height*0.04f), gameData.textesInterfaces["Prix"] + " :", styleTitreBlanc);
				GUI.Label(new Rect(0.125f*Screen.width, 0.549f*Screen.height, Screen.width*0.100f, Screen.height*0.040f), actualWeaponSelection[i].Cout.ToString() + "$", styleTexteDescriptif);
				GUI.color = Color.white;
				GUI.EndGroup();
			}
		}
		else if(billeSelected)
		{
			for(int i=0;i<guiPosition.Count;i++)
			{
				GUI.BeginGroup(new Rect(guiPosition[i].x, guiPosition[i].y, largeurCarte, Screen.height*0.67f));
				
				// The equipped bille gets the selected frame, just as for weapons.
				if(actualBilleSelection[i].Nom == gameData.GetEquippedBille().Nom)
				{
					GUI.Label(new Rect(0, 0, largeurCarte, Screen.height*0.67f), string.Empty, selected);
				}
				
				ProgressionEquipement bille = gameData.GetBilleSaveByName(actualBilleSelection[i].Nom);
				
				GUI.Label(new Rect(Screen.width*0.0244f,0.15f*Screen.height, 120, 20), gameData.textesInterfaces["Notoriete"].ToString(), styleTexteDescriptifArmes);
				GUI.Label(new Rect(0.14375f*Screen.width,0.148f*Screen.height, Screen.width*0.060f, Screen.height*0.040f), actualBilleSelection[i].ReputationNeeded.ToString(), styleTexteDescriptif);
				// The fixed "500" matches the 500 units that ValiderAchatBille adds per purchase.
				GUI.Label(new Rect(0.125f*Screen.width,0.364f*Screen.height, Screen.width*0.060f, Screen.height*0.040f), "500", styleTexte);
				
				// A bille has no unlock purchase: with enough reputation its card can be equipped,
				// and a separate Acheter button buys more stock.
				if(actualBilleSelection[i].ReputationNeeded <= gameData.joueur.Reputation)
				{
					// Equipping needs money strictly above the cost or stock above zero; the
					// Acheter button below shows whenever the cost does not exceed the player's
					// money.
					if(!marqueurSelected && ( actualBilleSelection[i].Cout < gameData.joueur.Argent || bille.Quantite > 0 ))
					{
						GUI.Label(new Rect(0, 0, largeurCarte, Screen.height*0.67f), string.Empty, shopElements[i]);
						if(GUI.Button(new Rect(0, 0.06f*Screen.height, largeurCarte, Screen.height*0.52f), string.Empty, emptyStyle) && !DialogOpen)
						{
							GameObject boutonTest = Instantiate(Resources.Load("HUD/Bouton-test")) as GameObject;
							BoutonValidation validation = boutonTest.GetComponent<BoutonValidation>();
							validation.Init(gameObject, ValiderSelectionBille, actualBilleSelection[i].Nom, gameData.textesInterfaces["ValidationEquiper"].ToString() + " " + actualBilleSelection[i].Nom + " ?");
						}
					}
					else
					{
						GUI.Label(new Rect(0, 0, largeurCarte, Screen.height*0.67f), string.Empty, shopElements[i]);
					}
					
					
					
					if(actualBilleSelection[i].Cout > gameData.joueur.Argent)
					{
					}
					else if(GUI.Button(new Rect(Screen.width*0.02f, Screen.height*0.598f, Screen.width*0.16f, 0.07f*Screen.height), gameData.textesInterfaces["Acheter"].ToString(), btnVide) && !DialogOpen)
					{
						GameObject boutonTest = Instantiate(Resources.Load("HUD/Bouton-test")) as GameObject;
						BoutonValidation validation = boutonTest.GetComponent<BoutonValidation>();
						validation.Init(gameObject, ValiderAchatBille, actualBilleSelection[i].Nom, gameData.textesInterfaces["ValidationAchatBilles"].ToString() + " \n" + actualBilleSelection[i].Nom + " \n " + gameData.textesInterfaces["Pour"].ToString() + " " + actualBilleSelection[i].Cout + " $ ?");
					}
					if(!bille.Utilisee)
					{
						GUI.Label(new Rect(0*Screen.width, 0.28f*Screen.height, Screen.height*0.14f, Screen.height*0.14f), string.Empty, newShop);
					}
				}
				else
				{
					GUI.Label(new Rect(0, 0, largeurCarte, Screen.height*0.67f), string.Empty, shopElements[i]);
					GUI.color = new Color(1,1,1,0.7f);
					GUI.Label(new Rect(largeurCarte*0.1f, largeurCarte*0.55f, largeurCarte*0.8f, largeurCarte*0.8f), gameData.textesInterfaces["NotorieteInsuffisante"].ToString(), Locked);
					GUI.color = Color.white;
				}
				GUI.Label(new Rect(Screen.width*0.0098f, 0.456f*Screen.height, 120, 20), gameData.textesInterfaces["Precision"].ToString(), styleTexteDescriptifArmes);
				GUI.Label(new Rect(0.127f*Screen.width, 0.456f*Screen.height, 120, 20), ":", styleTexteDescriptifArmes);
				GUI.Label(new Rect(0.14375f*Screen.width, 0.456f*Screen.height, Screen.width*0.060f, Screen.height*0.040f), (actualBilleSelection[i].Precision*100).ToString(), styleTexteDescriptif);
				
				GUI.Label(new Rect(Screen.width*0.0098f, 0.494f*Screen.height, 120, 20), gameData.textesInterfaces["Contenance"].ToString(), styleTexteDescriptifArmes);
				GUI.Label(new Rect(0.127f*Screen.width, 0.494f*Screen.height, 120, 20), ":", styleTexteDescriptifArmes);
				// Any bille whose save name contains "Abyss" shows "Inf" instead of its stock
				// count.
				string number = bille.Quantite.ToString();
				if(bille.Nom.Contains("Abyss"))
					number = "Inf";
				GUI.Label(new Rect(0.14375f*Screen.width, 0.494f*Screen.height, Screen.width*0.060f, Screen.height*0.040f), number, styleTexteDescriptif);
				
				if(actualBilleSelection[i].Cout > gameData.joueur.Argent)
					GUI.color = Color.red;
				GUI.Label(new Rect(5, 0.54f*Screen.height, Screen.width*0.130f, Screen.height*0.04f), gameData.textesInterfaces["Prix"] + " :", styleTitreBlanc);
				GUI.Label(new Rect(0.14375f*Screen.width, 0.55208f*Screen.height, Screen.width*0.060f, Screen.height*0.040f), actualBilleSelection[i].Cout.ToString() + "$", styleTexteDescriptif);
				GUI.color = Color.white;
				GUI.EndGroup();
			}
		}
		
		// The frame overlay is drawn after the cards, so it sits on top of them.
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, cadre);
		
		// The bille button switches to the bille cards and folds the category list; the weapon
		// category buttons below appear only while that list is unfolded.
		if(GUI.Button(new Rect(0.31875f*Screen.width, 0.1104f*Screen.height, Screen.width*0.41f, Screen.height*0.07f), string.Empty, btnBilles) && !DialogOpen)
			SelectShopBilleCat();
		
		
		// The marker button only unfolds or folds the category list; its background shows the
		// current weapon category.
		if(GUI.Button(new Rect(0.00625f*Screen.width, 0.1104f*Screen.height, Screen.width*0.41f, Screen.height*0.07f), string.Empty, btnMarqueurs) && !DialogOpen)
		{
			marqueurSelected = !marqueurSelected;
		}

		//Boutons fluo, stock, camo
		
		if(marqueurSelected)
		{
			// The category buttons do not check DialogOpen, and each choice folds the list through
			// SelectShopArmeCat.
			if(GUI.Button(new Rect(0.025f*Screen.width, 0.18125f*Screen.height, Screen.width*0.375f, Screen.height*0.07f), string.Empty, btnFluo))
			{
				SelectShopArmeCat(ArmeData.TypeArme.Fluo);
			}
			
			if(GUI.Button(new Rect(0.025f*Screen.width, 0.25208f*Screen.height, Screen.width*0.375f, Screen.height*0.07f), string.Empty, btnStock))
			{
				SelectShopArmeCat(ArmeData.TypeArme.Stock);
			}

			if(GUI.Button(new Rect(0.025f*Screen.width, 0.3229f*Screen.height, Screen.width*0.375f, Screen.height*0.07f), string.Empty, btnCamo))
			{
				SelectShopArmeCat(ArmeData.TypeArme.Camo);
			}
		}
		
		// Maps the first card's x offset onto the cursor track. guiPosition[0].x starts at
		// 0.05*width (ratio 0, cursor at XCurseurMin) and reaches -(Count-3)*0.33125*width once
		// scrolled to the end (ratio 1, cursor at XCurseurMax). Example with 5 items: the end
		// offset is 0.05w - 0.6625w, and the ratio there is -0.6125w / -0.6625w, which is about
		// 0.92. With 3 items or fewer the divisor stays that of 4 items, so the cursor rests at
		// XCurseurMin, and guiPosition[0] must exist or this line throws.
		float positionCurseur = XCurseurMin + ((guiPosition[0].x - 0.05f*Screen.width)/(-Mathf.Max(1, guiPosition.Count-3)*(0.33125f*Screen.width)) ) * (XCurseurMax - XCurseurMin);
		
		//position curseur
		GUI.Label(new Rect(positionCurseur, Screen.height*0.8f, Screen.width*0.04f, Screen.height*0.03f), string.Empty, curseur);
		
	}
	
	/// <summary>
	/// Switches the shop to one weapon category and rebuilds the card lists. Cards are laid out
	/// left to right from 5% of the width, one every 33.125%: on a 1920-wide screen at x 96, 732,
	/// 1368, 2004 and so on, so only three are on screen until scrolled.
	/// </summary>
	void SelectShopArmeCat(ArmeData.TypeArme _type)
	{
		ArmeSelected = true;
		marqueurSelected = false;
		billeSelected = false;
		actualShopCategorie = _type;
		actualShopIndex = 0;
		if(_type == ArmeData.TypeArme.Fluo)
			btnMarqueurs.normal.background = catFluo;
		else if(_type == ArmeData.TypeArme.Stock)
			btnMarqueurs.normal.background = catStock;
		else if(_type == ArmeData.TypeArme.Camo)
			btnMarqueurs.normal.background = catCamo;
		
		// actualWeaponSelection becomes the list that GameData returns for the type; shopElements
		// and guiPosition are cleared and refilled in the same order, so their indexes stay
		// aligned.
		actualWeaponSelection.Clear();
		actualWeaponSelection = gameData.GetArmeDataByType(actualShopCategorie);
		
		shopElements.Clear();
		guiPosition.Clear();
		float coordonneLargeur = 0.05f*Screen.width;
		float coordonneHauteur = 0.15625f*Screen.height;
		
		foreach(ArmeData arme in actualWeaponSelection)
		{
			GUIStyle style = new GUIStyle();
			// The texture is looked up by weapon name; before ChargementTexturesBar has run, the
			// Hashtable returns null and the card has no background.
			style.normal.background = texturesArmes[arme.Nom] as Texture2D;
			shopElements.Add(style);
			guiPosition.Add(new Vector2(coordonneLargeur, coordonneHauteur));
			coordonneLargeur += 0.33125f*Screen.width;
		}
		
	}

	/// <summary>
	/// Same layout for billes, using every bille in GameData copied into a new list, with cards 14%
	/// of the height from the top instead of 15.625%.
	/// </summary>
	void SelectShopBilleCat()
	{
		ArmeSelected = false;
		marqueurSelected = false;
		billeSelected = true;
		
		actualShopIndex = 0;
		
		actualBilleSelection.Clear();
		
		actualBilleSelection = new List<BilleData>(gameData.dataBilles);
		
		shopElements.Clear();
		guiPosition.Clear();
		float coordonneLargeur = 0.05f*Screen.width;
		float coordonneHauteur = 0.14f*Screen.height;
		
		foreach(BilleData bille in actualBilleSelection)
		{
			GUIStyle style = new GUIStyle();
			style.normal.background = texturesBilles[bille.Nom] as Texture2D;
			shopElements.Add(style);
			guiPosition.Add(new Vector2(coordonneLargeur, coordonneHauteur));
			coordonneLargeur += 0.33125f*Screen.width;
		}
		
	}
	
	/// <summary>
	/// Handles swipes and easing. Each frame, every moving touch with a horizontal delta beyond 10
	/// pixels shifts the index by one, and Deplacer clamps the result. Then every card moves part
	/// of the way toward its slot.
	/// </summary>
	void GestionTactilShop()
	{
		foreach(Touch touch in Input.touches)
            if (touch.phase == TouchPhase.Moved)
			{
				mouvement = touch.deltaPosition;
                // A positive x delta, a finger moving right, raises actualShopIndex, which shifts
                // every card's target to the left.
                if(touch.deltaPosition.x > 10)
					Deplacer(+1);
				else if(touch.deltaPosition.x < -10)
					Deplacer(-1);
			}
		
		// Card i's slot is (i - actualShopIndex) * 0.33125w + 0.05w, the spacing used when the
		// lists were built. Each frame covers deltaTime*2 of the remaining distance: at 60 fps
		// that is about 3.3%, so a card at 0 heading for 636 first moves to about 21.
		for(int i = 0 ; i < guiPosition.Count ; i ++)
			guiPosition[i] = new Vector2(Mathf.Lerp(guiPosition[i].x, (i - actualShopIndex) * (0.33125f*Screen.width) + 0.05f*Screen.width, Time.deltaTime*2), guiPosition[i].y);
	}
	
	/// <summary>
	/// Returns whichever bound is nearer to value, and min on a tie: with bounds 0 and 10, a value
	/// of 4 gives 0, 5 gives 0 and 6 gives 10.
	/// </summary>
	float GetClosestValue(float value, float min, float max)
	{
		if(Mathf.Abs(value - min) > Mathf.Abs(value - max))
			return max;
		else
			return min;
	}
	
	/// <summary>
	/// Moves the leftmost-card index by changement and clamps it so the last three cards can still
	/// fill the view: with 7 weapons the index stays between 0 and 4.
	/// </summary>
	void Deplacer(int changement)
	{
			actualShopIndex += changement;
			if(ArmeSelected)
				actualShopIndex = Mathf.Clamp(actualShopIndex, 0, actualWeaponSelection.Count - 3);
			else
				actualShopIndex = Mathf.Clamp(actualShopIndex, 0, actualBilleSelection.Count - 3);
	}
	
	/// <summary>
	/// Vector2 is a struct held in a list, so the element has to be reassigned whole; only x
	/// changes and y is kept.
	/// </summary>
	void ChangeShopElementPosition(int pos, float _x)
	{
		guiPosition[pos] = new Vector2(_x, guiPosition[pos].y);
	}
	
	/// <summary>
	/// Confirmation callback for a weapon purchase: deducts the cost, unlocks the weapon with a
	/// quantity of one and saves. The shop opens this confirmation only when reputation and money
	/// suffice.
	/// </summary>
	public void ValiderAchatArme(string weaponName)
	{
		ArmeData armeToBuy = gameData.GetArmeDataByName(weaponName);
		ProgressionEquipement armeSave = gameData.GetArmeSaveByName(weaponName);
		gameData.joueur.Argent -= armeToBuy.Cout;
		armeSave.Debloquee = true;
		armeSave.Quantite = 1;
		
		StartCoroutine(gameData.SauvegarderXML());
	}
	
	/// <summary>
	/// Equip callbacks that pass the name to GameData.SelectArme or SelectBille; the shop
	/// highlights the result through GetEquippedArme and GetEquippedBille.
	/// </summary>
	public void ValiderSelectionArme(string weaponName)
	{

		gameData.SelectArme(weaponName);
	}
	
	public void ValiderSelectionBille(string billeName)
	{
		gameData.SelectBille(billeName);
	}
	
	/// <summary>
	/// Each purchase deducts the cost once and adds 500 units to the existing stock, so 200 in
	/// stock becomes 700, then saves.
	/// </summary>
	public void ValiderAchatBille(string billeName)
	{
		BilleData billeToBuy = gameData.GetBilleDataByName(billeName);
		ProgressionEquipement billeSave = gameData.GetBilleSaveByName(billeName);
		gameData.joueur.Argent -= billeToBuy.Cout;
		billeSave.Debloquee = true;
		billeSave.Quantite += 500;
		
		StartCoroutine(gameData.SauvegarderXML());
	}
	
	/// <summary>
	/// Public switch for DialogOpen, so other components can block shop and bar input while a
	/// dialog is open.
	/// </summary>
	public void SetDialogOpen(bool value)
	{
		DialogOpen = value;
	}
	#endregion
	
#region Shop Barman
	
	/// <summary>
	/// Swipe control for the three bar columns. A drag over a column steps that column by one, with
	/// a 0.2 second cooldown per column, so a long drag moves at most about five entries per
	/// second.
	/// </summary>
	void GestionTactilBarman()	
	{
		foreach(Touch touch in Input.touches)
            if (touch.phase == TouchPhase.Moved)
			{
				mouvement = touch.deltaPosition;
				int changement = 0;
                // The direction is the reverse of the shop's: a positive x delta steps back (-1)
                // and a negative one steps forward. A delta between -1 and 1 gives 0, which still
                // uses up the cooldown while leaving the index unchanged.
                if(touch.deltaPosition.x > 1)
					changement = -1;
				else if(touch.deltaPosition.x < -1)
					changement = +1;
				
				float latence = 0.2f;
				// The hit zones are 30% of the width wide, starting at 7.5%, 42.5% and 75.625%; a
				// touch outside all three changes nothing.
				if(new Rect(Screen.width*0.075f, Screen.height*0.1458f, Screen.width*0.30f, Screen.height*0.67f).Contains(touch.position))
				{
					if(lastDeplacementMode + latence <= Time.fixedTime)
					{
						ChangeIndexMode(changement);
						lastDeplacementMode = Time.fixedTime;
					}
				}
				else if(new Rect(Screen.width*0.425f, Screen.height*0.1458f, Screen.width*0.30f, Screen.height*0.67f).Contains(touch.position))
				{
					if(lastDeplacementMap + latence <= Time.fixedTime)
					{
						ChangeIndexMap(changement);
						lastDeplacementMap = Time.fixedTime;
					}
				}
				else if(new Rect(Screen.width*0.75625f, Screen.height*0.1458f, Screen.width*0.30f, Screen.height*0.67f).Contains(touch.position))
				{
					if(lastDeplacementPerso + latence <= Time.fixedTime)
					{
						ChangeIndexPerso(changement);
						lastDeplacementPerso = Time.fixedTime;
					}
				}
			}
	}
	
	/// <summary>
	/// Back button at the bottom left. It can save first, then sets the target menu and sends the
	/// camera to StartPosition for the main view or to "Field" for any other menu.
	/// </summary>
	void DrawRetour(Menus _menu, bool save = false)
	{
		if(GUI.Button(new Rect(Screen.width*0.0125f, Screen.height*0.875f, Screen.width*0.25f, Screen.height*0.1f), string.Empty, btnRetour))
		{
			if(save)
				StartCoroutine(gameData.SauvegarderXML());
			actualMenu = _menu;
			if(_menu == Menus.Principal)
				ScriptCam.DeplacerVers("StartPosition", false);
			else
				ScriptCam.DeplacerVers("Field", false);
		}
	}
	
	/// <summary>
	/// Parses a mode name by comparing it with each TypePartie's enum name: "QG" gives QG, while an
	/// unknown name or one not listed, such as Tutorial, gives TimeAttack.
	/// </summary>
	public static ModeJeuData.TypePartie GetTypePartieByName(string _name)
	{
		if(_name == ModeJeuData.TypePartie.Assaut.ToString())
			return ModeJeuData.TypePartie.Assaut;
		else if(_name == ModeJeuData.TypePartie.Overkill.ToString())
			return ModeJeuData.TypePartie.Overkill;
		else if(_name == ModeJeuData.TypePartie.QG.ToString())
			return ModeJeuData.TypePartie.QG;
		else if(_name == ModeJeuData.TypePartie.SurvivalFlag.ToString())
			return ModeJeuData.TypePartie.SurvivalFlag;
		else if(_name == ModeJeuData.TypePartie.SurvivalShoot.ToString())
			return ModeJeuData.TypePartie.SurvivalShoot;
		else if(_name == ModeJeuData.TypePartie.TimeAttack.ToString())
			return ModeJeuData.TypePartie.TimeAttack;
		else
			return ModeJeuData.TypePartie.TimeAttack;
	}
	
	/// <summary>
	/// Steps the mode index with wraparound and refreshes the mode image and pictogram. With 4
	/// modes, 3 + 1 wraps to 0 and 0 - 1 wraps to 3. The list must not be empty, because the index
	/// is read directly.
	/// </summary>
	void ChangeIndexMode(int value)
	{
		indexMode += value;
		if(indexMode >= texturesModes.Count)
			indexMode = 0;
		else if(indexMode < 0)
			indexMode = texturesModes.Count-1;
		modeSelection.normal.background = texturesModes[indexMode];
		// The pictogram key comes from the selected texture's asset name, which
		// ChargementTexturesBar took from the mode type, so it parses back to the same TypePartie.
		pictoSelection.normal.background = pictoModes[GetTypePartieByName(modeSelection.normal.background.name)]as Texture2D;
		
	}
	
	/// <summary>
	/// Same wraparound for maps; only the map image changes.
	/// </summary>
	void ChangeIndexMap(int value)
	{
		indexMap += value;
		if(indexMap >= texturesMaps.Count)
			indexMap = 0;
		else if(indexMap < 0)
			indexMap = texturesMaps.Count-1;
		mapSelection.normal.background = texturesMaps[indexMap];
		
	}
	
	/// <summary>
	/// Same wraparound over the reduced character list; only the character image changes.
	/// </summary>
	void ChangeIndexPerso(int value)
	{
		indexPerso += value;
		if(indexPerso >= texturesPersos.Count)
			indexPerso = 0;
		else if(indexPerso < 0)
			indexPerso = texturesPersos.Count-1;
		persoSelection.normal.background = texturesPersos[indexPerso];
	}
#endregion
	
	/// <summary>
	/// Screens the menu can show. Character members are also name keys: SelectMapMenu and OnGUI
	/// pass the value's ToString() to GameData lookups, so renaming a member breaks those lookups.
	/// </summary>
	public enum Menus
    {
    	BillBoard,
		Accueil,
        Principal,
        PitCrew,
		Field,
		Barman,
		Chargement,
		Roger,
		Ben,
		Marco,
		David,
		Juan,
		Brad,
		Tony,
		Mike
    }
}
