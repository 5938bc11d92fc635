/*
 * Holds one long-lived object that loads the fixed game definitions, the localized texts and the
 * player's save, then answers lookups over them and writes the save back. GetInstance creates it
 * from a prefab on first use, and Start begins the data and save coroutines. Once the save is
 * parsed or replaced by defaults, the save coroutine starts the dialogue coroutine, because the
 * dialogue file is chosen by joueur.Langue. Each yield costs a frame, so the dialogue parse runs
 * after the data parse, whose PersoData and ModeJeuData objects it edits in place. Lookups on
 * definitions throw when nothing matches, while lookups on progression create missing entries.
 */
using UnityEngine;
using System.Globalization;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
	
public class GameData : MonoBehaviour {

	/// <summary>
	/// Assigned only by GetInstance, and shared by every caller after that.
	/// </summary>
	private static GameData Instance;

	/// <summary>
	/// Resource name under Data/ for the definitions. The dialogue resource also adds "_" and the
	/// language, so French reads Data/dialogues_fr.
	/// </summary>
	private string dataName = "donnees";
	private string dialoguesName = "dialogues";
	/// <summary>
	/// File name under Application.persistentDataPath. Both the read and the write use it.
	/// </summary>
	private string saveName = "save";

	/// <summary>
	/// While a document is null its coroutine loads and parses it. Once it is set, the coroutine
	/// only yields it, so its lists are not filled twice.
	/// </summary>
	private XmlDocument XMLDonnees;
	private XmlDocument XMLDialogues;
	private XmlDocument XMLSauvegarde;

	/// <summary>
	/// Each flag turns true only after its parse finishes; LoadDefault also sets svgLoaded.
	/// </summary>
	public bool dataLoaded; 
	public bool dialoguesLoaded;
	public bool svgLoaded;

	/// <summary>
	/// Empty means the save file text was read and loaded. Any message here makes the second stage
	/// skip ParseXMLSauvegarde.
	/// </summary>
	private string error = string.Empty;

	public bool isHD = true;

	//Données de base
	public Hashtable seuilsGains = new Hashtable();
	public List<PersoData> persoData = new List<PersoData>();
	/// <summary>
	/// nomMaps and descriptifMaps match by position, not by name: entry i of each comes from the
	/// i-th Map element of its own file.
	/// </summary>
	public List<string> nomMaps = new List<string>();
	public List<string> descriptifMaps = new List<string>();
	public List<ModeJeuData> dataModes = new List<ModeJeuData>();
	public List<HautFait> hautFaits = new List<HautFait>();
	public List<ArmeData> dataArmes = new List<ArmeData>();
	public List<BilleData> dataBilles = new List<BilleData>();
	public List<DialogueData> dialogues = new List<DialogueData>();

	//Marchage
	public List<MarchageData> mapsMarchage = new List<MarchageData>();
	/// <summary>
	/// Used as a set of map names. The values are always true, and only the keys are saved.
	/// </summary>
	public Hashtable newMarchage = new Hashtable();

	//Textes
	public Hashtable textesInterfaces = new Hashtable();

	//Sauvegarde
	public OptionsData options;
	/// <summary>
	/// Null until the save is parsed or the defaults are loaded. The dialogue loader reads its
	/// Langue.
	/// </summary>
	public JoueurData joueur;
	public List<PersoSave> personnages = new List<PersoSave>();
	public List<ProgressionElement> maps = new List<ProgressionElement>();
	public List<ProgressionEquipement> armes = new List<ProgressionEquipement>();
	public List<ProgressionEquipement> billes = new List<ProgressionEquipement>();
	public List<ProgressionElement> modes = new List<ProgressionElement>();
	public List<ProgressionElement> hautFaitsRealises = new List<ProgressionElement>();

	/// <summary>
	/// The prefab is loaded and instantiated only when Instance is null. The new component's Start
	/// then runs the loading.
	/// </summary>
	public static GameData GetInstance(){
		if (Instance == null){
			Instance = (Instantiate(Resources.Load ("Prefabs/GameData")) as GameObject).GetComponent<GameData>();
		}
		return Instance; 
	}

	/// <summary>
	/// DontDestroyOnLoad keeps the object and its loaded data alive across scene changes.
	/// </summary>
	void Start(){
		DontDestroyOnLoad(this.gameObject);
		Init();
		ChartboostMain.GetInstance();
		FlurryMain.GetInstance();
	}

	/// <summary>
	/// StartCoroutine runs each coroutine up to its first yield right away, so both documents are
	/// read during this call.
	/// </summary>
	void Init(){

		StartCoroutine(ChargerXMLDonnees());
		StartCoroutine(ChargerXMLSauvegarde());
		StartCoroutine(CacheChartBoost());
	}

	/// <summary>
	/// Delays the Chartboost CacheDefault call by two seconds after startup.
	/// </summary>
	IEnumerator CacheChartBoost(){
		yield return new WaitForSeconds(2.0f);
		ChartboostMain.GetInstance().CacheDefault();
	}

	//------
	//Chargement donnees

	public IEnumerator ChargerXMLDonnees(){

		// A later call only yields the existing document, so the lists are never appended to a
		// second time.
		if (XMLDonnees == null){		

			TextAsset textAsset = (TextAsset)Resources.Load("Data/"+dataName);
			XMLDonnees = new XmlDocument();
			XMLDonnees.LoadXml(textAsset.text);
			// Yielding a plain object resumes on the next frame, so parsing happens one frame
			// after loading.
			yield return XMLDonnees;
			ParseXMLDonnees();

		}else{
			yield return XMLDonnees;
		}
	}

	/// <summary>
	/// Appends to the lists and tables without clearing them, so it must run only once per
	/// document. A missing attribute makes .Value throw a NullReferenceException and stops the
	/// parse there.
	/// </summary>
	public void ParseXMLDonnees(){

		//Seuils Récompenses
		XmlNodeList SeuilsList = XMLDonnees.GetElementsByTagName("Item");
		foreach (XmlNode seuil in SeuilsList)
		{
			// Hashtable.Add throws on a name already present. int.Parse uses the device culture.
			seuilsGains.Add(seuil.Attributes["Nom"].Value,int.Parse(seuil.Attributes["NbrVictories"].Value));
		}


		//Persos
		SeuilsList = XMLDonnees.GetElementsByTagName("Personnage");
		foreach (XmlNode seuil in SeuilsList)
		{
			PersoData data = ScriptableObject.CreateInstance<PersoData>();
			// Values are passed as strings; each Init does its own conversion.
			data.Init(seuil.Attributes["Nom"].Value,seuil.Attributes["ReputationNeeded"].Value,seuil.Attributes["Texte"].Value);
			
			persoData.Add(data);
		}
			
		//Maps
		SeuilsList = XMLDonnees.GetElementsByTagName("Map");
		foreach (XmlNode seuil in SeuilsList)
		{
			// Only names are kept here; the descriptions come from the dialogue file.
			nomMaps.Add(seuil.Attributes["Nom"].Value);
		}

		//Modes
		SeuilsList = XMLDonnees.GetElementsByTagName("Mode");
		foreach (XmlNode seuil in SeuilsList)
		{
			ModeJeuData data = ScriptableObject.CreateInstance<ModeJeuData>();
			data.Init(seuil.Attributes["Nom"].Value,seuil.Attributes["Descriptif"].Value,seuil.Attributes["gainReputObjectif"].Value,seuil.Attributes["gainArgentObjectif"].Value,seuil.Attributes["gainReputElimination"].Value,seuil.Attributes["gainArgentElimination"].Value,seuil.Attributes["NombreEnnemis"].Value);

			dataModes.Add(data);
		}
		
		//HF
		SeuilsList = XMLDonnees.GetElementsByTagName("HF");
		foreach (XmlNode haut in SeuilsList)
		{
			HautFait data = ScriptableObject.CreateInstance<HautFait>();
			
			data.Init(haut.Attributes["Nom"].Value,haut.Attributes["Realise"].Value,haut.Attributes["Personnage"].Value,haut.Attributes["Map"].Value,haut.Attributes["Mode"].Value,haut.Attributes["Reputation"].Value,haut.Attributes["NbrPartie"].Value,haut.Attributes["NbrGagnees"].Value,haut.Attributes["EnnemisElminies"].Value,haut.Attributes["NbrSorties"].Value,haut.Attributes["MeilleurTemps"].Value,haut.Attributes["TempsTotal"].Value,haut.Attributes["SeriePlusLongue"].Value);
			
			hautFaits.Add(data);
		}
		
		//Armes
		SeuilsList = XMLDonnees.GetElementsByTagName("Arme");
		foreach (XmlNode seuil in SeuilsList)
		{
			ArmeData data = ScriptableObject.CreateInstance<ArmeData>();
			data.Init(seuil.Attributes["Nom"].Value,seuil.Attributes["Model"].Value,seuil.Attributes["Type"].Value,seuil.Attributes["Notoriete"].Value,seuil.Attributes["Cout"].Value,seuil.Attributes["Precision"].Value,seuil.Attributes["CadenceTir"].Value,seuil.Attributes["Contenance"].Value);
			dataArmes.Add(data);
		}

		//Billes
		SeuilsList = XMLDonnees.GetElementsByTagName("Bille");
		foreach (XmlNode seuil in SeuilsList)
		{
			BilleData data = ScriptableObject.CreateInstance<BilleData>();
			data.Init(seuil.Attributes["Nom"].Value,seuil.Attributes["Model"].Value,seuil.Attributes["Notoriete"].Value,seuil.Attributes["Cout"].Value,seuil.Attributes["Precision"].Value);
			
			dataBilles.Add(data);
		}

		//Marchage
		SeuilsList = XMLDonnees.GetElementsByTagName("Marchage");
		foreach (XmlNode seuil in SeuilsList)
		{
			MarchageData data = new MarchageData(seuil.Attributes["Nom"].Value,seuil.Attributes["Scene"].Value);
			mapsMarchage.Add(data);
		}

		// Reached only if every section parses, so an exception leaves dataLoaded false.
		dataLoaded = true;
	}

	/// <summary>
	/// Needs joueur set, which is why only the save coroutine and ChangeLanguage start it. If no
	/// resource matches the language, Resources.Load returns null and reading .text throws.
	/// </summary>
	public IEnumerator ChargerXMLDialogues(){
		
		if (XMLDialogues == null){		
			
			TextAsset textAsset = (TextAsset)Resources.Load("Data/"+dialoguesName+"_"+joueur.Langue);
			XMLDialogues = new XmlDocument();
			XMLDialogues.LoadXml(textAsset.text);
			yield return XMLDialogues;
			ParseXMLDialogues();
			
		}else{
			yield return XMLDialogues;
		}
	}

	/// <summary>
	/// The dialogue and interface collections are cleared so a language change replaces them.
	/// Characters and modes are edited in place on the definition objects.
	/// </summary>
	public void ParseXMLDialogues(){

		dialogues.Clear();
		textesInterfaces.Clear();

		XmlNodeList DialogueList = XMLDialogues.GetElementsByTagName("Dialogue");
		foreach (XmlNode seuil in DialogueList)
		{
			DialogueData data = ScriptableObject.CreateInstance<DialogueData>();

			data.Init(seuil.Attributes["Personnage"].Value,seuil.Attributes["Numero"].Value,seuil.Attributes["Texte"].Value,seuil.Attributes["Objectif"].Value);
			dialogues.Add(data);
		}

		//Persos
		DialogueList = XMLDialogues.GetElementsByTagName("Personnage");
		foreach (XmlNode seuil in DialogueList)
		{
			// First throws InvalidOperationException if the dialogue file names a character absent
			// from the definitions.
			PersoData data = GetPersoDataByName(seuil.Attributes["Nom"].Value);
			data.Texte = seuil.Attributes["Texte"].Value;
		}

		//Maps
		DialogueList = XMLDialogues.GetElementsByTagName("Map");
		// Cleared before its loop, so reloading in another language does not double the list.
		descriptifMaps.Clear();
		foreach (XmlNode seuil in DialogueList)
		{
			descriptifMaps.Add(seuil.Attributes["Descriptif"].Value);
		}

		//Mode
		DialogueList = XMLDialogues.GetElementsByTagName("Mode");
		foreach (XmlNode mode in DialogueList)
		{
			// The Nom text is turned into a TypePartie first. A mode type missing from dataModes
			// makes First throw.
			ModeJeuData data = GetModeDataByType(ModeJeuData.GetTypeFromString(mode.Attributes["Nom"].Value));
			data.Descriptif = mode.Attributes["Descriptif"].Value;
		}

		//Interfaces
		DialogueList = XMLDialogues.GetElementsByTagName("Interface");
		foreach (XmlNode seuil in DialogueList)
		{
			// Hashtable.Add throws on a duplicate interface name.
			textesInterfaces.Add(seuil.Attributes["Nom"].Value,seuil.Attributes["Texte"].Value);
		}

		dialoguesLoaded = true;
	}

	//------
	//Chargement sauvegarde

	public IEnumerator ChargerXMLSauvegarde(){
		
		// Works in two stages, reading the text and then interpreting it, and a failure in either
		// stage falls back to LoadDefault. A missing file, as on first launch, throws in the
		// StreamReader and so yields the defaults.
		if (XMLSauvegarde == null){
				try{
					System.IO.StreamReader myFile = new System.IO.StreamReader((Application.persistentDataPath+"/"+saveName));
					string saveString = myFile.ReadToEnd();
					myFile.Close();
					XMLSauvegarde = new XmlDocument();
					XMLSauvegarde.LoadXml(saveString);
				}catch(Exception e) {
					// Recording the message makes the second stage skip parsing.
					error = e.Message;
					Debug.Log (error);
					LoadDefault();
				}
				
				yield return XMLSauvegarde;
				try{
					// A save that could not be read already holds the defaults.
					if(error == string.Empty){
						ParseXMLSauvegarde();
					}
				}catch(Exception e) {
					// ParseXMLSauvegarde throws on a missing Joueur element, a missing attribute
					// or a value Parse rejects. The message is kept and the defaults are loaded.
					error = e.Message;
					Debug.Log (error);
					LoadDefault();
				}

			// Started only after joueur exists by either path, since the dialogue file name needs
			// joueur.Langue.
			base.StartCoroutine(ChargerXMLDialogues());
		}else{
			yield return XMLSauvegarde;
		}
	}

	/// <summary>
	/// Appends to the progression lists without clearing them. Only the first Joueur element is
	/// read.
	/// </summary>
	public void ParseXMLSauvegarde(){

		//Joueur
		XmlNodeList savesList = XMLSauvegarde.GetElementsByTagName("Joueur");
		joueur = ScriptableObject.CreateInstance<JoueurData>();
		joueur.Init(savesList[0].Attributes["Nom"].Value,savesList[0].Attributes["Reputation"].Value,savesList[0].Attributes["Argent"].Value,savesList[0].Attributes["TutoBarman"].Value,savesList[0].Attributes["TutoField"].Value,savesList[0].Attributes["Langue"].Value,savesList[0].Attributes["NbrPartie"].Value,savesList[0].Attributes["NbrGagnees"].Value,savesList[0].Attributes["EnnemisElminies"].Value,savesList[0].Attributes["NbrSorties"].Value,savesList[0].Attributes["MeilleurTemps"].Value,savesList[0].Attributes["TempsTotal"].Value,savesList[0].Attributes["NbrBilles"].Value);

		//options
		try{
			// If the Options element lacks Music, Init throws and the catch retries it with music
			// on. If Options itself is missing, savesList[0] is null in the catch too, so the
			// exception reaches the caller and the defaults are used.
			savesList = XMLSauvegarde.GetElementsByTagName("Options");
			options = ScriptableObject.CreateInstance<OptionsData>();
			options.Init(savesList[0].Attributes["Sensibility"].Value,savesList[0].Attributes["Son"].Value,savesList[0].Attributes["Music"].Value);
		}catch{
			options = ScriptableObject.CreateInstance<OptionsData>();
			options.Init(savesList[0].Attributes["Sensibility"].Value,savesList[0].Attributes["Son"].Value,"true");
		}


		//Persos
		savesList = XMLSauvegarde.GetElementsByTagName("Personnage");
		foreach (XmlNode saves in savesList)
		{
			// Only unlocked characters are kept. GetPersoSaveByName later recreates the others as
			// new locked entries.
			if (bool.Parse(saves.Attributes["Debloque"].Value)){
				PersoSave data = ScriptableObject.CreateInstance<PersoSave>();
				data.Init(saves.Attributes["Nom"].Value,saves.Attributes["Utilise"].Value,saves.Attributes["Debloque"].Value,saves.Attributes["DebloqueBarman"].Value,saves.Attributes["Reputation"].Value,saves.Attributes["NbrPartie"].Value,saves.Attributes["NbrGagnees"].Value,saves.Attributes["EnnemisElminies"].Value,saves.Attributes["NbrSorties"].Value,saves.Attributes["MeilleurTemps"].Value,saves.Attributes["TempsTotal"].Value,saves.Attributes["NbrBilles"].Value);
				
				personnages.Add(data);
			}
		}

		//Armes
		savesList = XMLSauvegarde.GetElementsByTagName("Arme");
		foreach (XmlNode saves in savesList)
		{
			ProgressionEquipement data = ScriptableObject.CreateInstance<ProgressionEquipement>();
			
			// Weapons are saved with no Quantite, so the quantity is fixed at "0" when reloaded.
			data.Init(saves.Attributes["Nom"].Value,saves.Attributes["Utilisee"].Value,saves.Attributes["Debloquee"].Value,saves.Attributes["Equipe"].Value,"0");
			armes.Add(data);
		}

		//Maps
		savesList = XMLSauvegarde.GetElementsByTagName("Map");
		foreach (XmlNode saves in savesList)
		{
			ProgressionElement data = ScriptableObject.CreateInstance<ProgressionElement>();
			
			data.Init(saves.Attributes["Nom"].Value,saves.Attributes["Utilisee"].Value,saves.Attributes["Debloquee"].Value);
			
			maps.Add(data);
		}

		//Modes
		savesList = XMLSauvegarde.GetElementsByTagName("Mode");
		foreach (XmlNode saves in savesList)
		{
			ProgressionElement data = ScriptableObject.CreateInstance<ProgressionElement>();

			data.Init(saves.Attributes["Nom"].Value,saves.Attributes["Utilisee"].Value,saves.Attributes["Debloquee"].Value);
			
			modes.Add(data);
		}

		//Billes
		savesList = XMLSauvegarde.GetElementsByTagName("Bille");
		foreach (XmlNode saves in savesList)
		{
			ProgressionEquipement data = ScriptableObject.CreateInstance<ProgressionEquipement>();
			
			// Unlike weapons, marbles carry a saved Quantite.
			data.Init(saves.Attributes["Nom"].Value,saves.Attributes["Utilisee"].Value,saves.Attributes["Debloquee"].Value,saves.Attributes["Equipe"].Value,saves.Attributes["Quantite"].Value);
			
			billes.Add(data);
		}

		//HFs
		savesList = XMLSauvegarde.GetElementsByTagName("HF");
		foreach (XmlNode saves in savesList)
		{
			ProgressionElement data = ScriptableObject.CreateInstance<ProgressionElement>();
			
			data.Init(saves.Attributes["Nom"].Value,saves.Attributes["Utilisee"].Value,saves.Attributes["Debloquee"].Value);
			
			hautFaitsRealises.Add(data);
		}

		//Marchage
		savesList = XMLSauvegarde.GetElementsByTagName("Marchage");
		foreach (XmlNode saves in savesList)
		{
			// Add would throw on a repeated name. The writer takes its names from Hashtable keys,
			// so it never writes one twice.
			newMarchage.Add(saves.Attributes["Nom"].Value,true);
		}

		svgLoaded = true;
	}

	/// <summary>
	/// Builds the starting profile: one weapon, one marble, one character, one mode and one map,
	/// each unlocked, with the weapon and marble equipped.
	/// </summary>
	public void LoadDefault(){
		Debug.Log("Load defaut");
		
		// The defaults replace whatever a partly parsed save or an earlier call left.
		personnages.Clear();
		armes.Clear();
		billes.Clear();
		modes.Clear();
		maps.Clear();
		hautFaitsRealises.Clear();
		newMarchage.Clear();

		// Any stored value other than "fr" becomes "en"; "de", for example, becomes "en".
		string deviceLang = PlayerPrefs.GetString("Language");
		
		if (deviceLang != "fr"){
			deviceLang = "en";
		}
		
		joueur = ScriptableObject.CreateInstance<JoueurData>();
		joueur.Init("Joueur","0","0","False","False",deviceLang,"0","0","0","0","0","0","0");
		
		ProgressionEquipement equipArme = ScriptableObject.CreateInstance<ProgressionEquipement>();
		equipArme.Init("Rookie","False","True","True","0");
		armes.Add(equipArme);

		ProgressionEquipement equipBille = ScriptableObject.CreateInstance<ProgressionEquipement>();
		// The fifth argument is the quantity, as in the parse order, so the player starts with
		// 500.
		equipBille.Init("Abyss","False","True","True","500");
		billes.Add(equipBille);
		
		PersoSave personnage = ScriptableObject.CreateInstance<PersoSave>();
		personnage.Init("David","False","True","True","0","0","0","0","0","0","0","0");
		personnages.Add(personnage);
		
		ProgressionElement mode = ScriptableObject.CreateInstance<ProgressionElement>();
		mode.Init("TimeAttack","False","True");
		modes.Add(mode);
		
		ProgressionElement map = ScriptableObject.CreateInstance<ProgressionElement>();
		map.Init("CSFieldSmall","False","True");
		maps.Add(map);

		options = ScriptableObject.CreateInstance<OptionsData>();
		options.Init("0.75","True","True");
		
		// Set although no file was read, so GetPersoSaveByName can create entries from now on. The
		// achievement and Marchage collections stay empty.
		svgLoaded = true;
	}

	//--------
	//Fonctions générales

	public void Save(){
		// SauvegarderXML writes the file before its only yield, so the file is complete when Save
		// returns.
		base.StartCoroutine(SauvegarderXML());
	}

	/// <summary>
	/// The element and attribute names must match what ParseXMLSauvegarde reads. For example,
	/// EnnemisElimines is written as EnnemisElminies and NbrBillesTirees as NbrBilles. Sensibility
	/// uses the invariant culture, so 0.75 keeps its "." on any device locale.
	/// </summary>
	public IEnumerator SauvegarderXML () {
		
		// Write save file
		string dataTexte = "<Savegame>";
		
		// Joueur
		dataTexte += "<Joueur Nom=\""+joueur.Nom+"\" Reputation=\""+joueur.Reputation+"\" Argent=\""+joueur.Argent+"\" TutoBarman=\""+joueur.TutoBarman+"\" TutoField=\""+joueur.TutoField+"\" Langue=\""+joueur.Langue+"\" NbrPartie=\""+joueur.NbrPartie+"\" NbrGagnees=\""+joueur.NbrGagnees+"\" EnnemisElminies=\""+joueur.EnnemisElminies+"\" NbrSorties=\""+joueur.NbrSorties+"\" MeilleurTemps=\""+joueur.MeilleurTemps+"\" TempsTotal=\""+joueur.TempsTotal+"\" NbrBilles=\""+joueur.NbrBillesTirees+"\"></Joueur>";

		// Options
		dataTexte += "<Options Sensibility=\""+options.Sensibility.ToString(CultureInfo.InvariantCulture)+"\" Son=\""+options.sonOn+"\" Music=\""+options.music+"\" ></Options>";
		
		// Personnages
		dataTexte += "<Personnages>";
		foreach(PersoSave perso in personnages){
			dataTexte +="<Personnage Nom=\""+perso.Nom+"\" Utilise=\""+perso.Utilise+"\" Debloque=\""+perso.Debloque+"\" DebloqueBarman=\""+perso.DebloqueBarman+"\" Reputation=\""+perso.Reputation+"\" NbrPartie=\""+perso.NbrPartie+"\" NbrGagnees=\""+perso.NbrGagnees+"\" EnnemisElminies=\""+perso.EnnemisElimines+"\" NbrSorties=\""+perso.NbrSorties+"\" MeilleurTemps=\""+perso.MeilleurTemps+"\" TempsTotal=\""+perso.TempsTotal+"\" NbrBilles=\""+perso.NbrBillesTirees+"\"></Personnage>";
		}
		dataTexte += "</Personnages>";

		// Armes
		dataTexte += "<Armes>";
		foreach(ProgressionEquipement arme in armes){
			// No Quantite is written here; the reload supplies "0".
			dataTexte +="<Arme Nom=\""+arme.Nom+"\" Utilisee=\""+arme.Utilisee.ToString()+"\" Debloquee=\""+arme.Debloquee.ToString()+"\" Equipe=\""+arme.Equipe.ToString()+"\"></Arme>";
		}
		dataTexte += "</Armes>";

		// Billes
		dataTexte += "<Billes>";
		foreach(ProgressionEquipement bille in billes){
			dataTexte +="<Bille Nom=\""+bille.Nom+"\" Utilisee=\""+bille.Utilisee.ToString()+"\" Debloquee=\""+bille.Debloquee.ToString()+"\" Equipe=\""+bille.Equipe.ToString()+"\" Quantite=\""+bille.Quantite.ToString()+"\"></Bille>";
		}
		dataTexte += "</Billes>";

		// Map
		dataTexte += "<Maps>";
		foreach(ProgressionElement map in maps){
			dataTexte +="<Map Nom=\""+map.Nom+"\" Utilisee=\""+map.Utilisee.ToString()+"\" Debloquee=\""+map.Debloquee.ToString()+"\"></Map>";
		}
		dataTexte += "</Maps>";

		// Modes
		dataTexte += "<Modes>";
		foreach(ProgressionElement mode in modes){
			dataTexte +="<Mode Nom=\""+mode.Nom+"\" Utilisee=\""+mode.Utilisee.ToString()+"\" Debloquee=\""+mode.Debloquee.ToString()+"\"></Mode>";
		}
		dataTexte += "</Modes>";

		// Haut faits
		dataTexte += "<ListeHF>";
		foreach(ProgressionElement hf in hautFaitsRealises){
			dataTexte +="<HF Nom=\""+hf.Nom+"\" Utilisee=\""+hf.Utilisee.ToString()+"\" Debloquee=\""+hf.Debloquee.ToString()+"\"></HF>";
		}
		dataTexte += "</ListeHF>";

		//Marchages
		dataTexte += "<Marchages>";
		// Only the map names are written; the reload restores each value as true.
		foreach (string nom in newMarchage.Keys){
			dataTexte += "<Marchage Nom=\""+nom+"\"/>";	
		}
		dataTexte += "</Marchages>";

		//End
		dataTexte += "</Savegame>";
		
		// This is the same path the loader reads, and File.CreateText replaces any existing file.
		string fileName = Application.persistentDataPath+"/"+saveName;
		
		
		System.IO.StreamWriter fileWriter = System.IO.File.CreateText(fileName);
		fileWriter.WriteLine(dataTexte);
		fileWriter.Close();


		Debug.Log("Saved");
		yield return dataTexte;
	}

	/// <summary>
	/// The document is nulled so the loader reloads instead of yielding the old one. Langue is set
	/// first because the loader reads it. The new language reaches disk only on the next Save.
	/// </summary>
	public void ChangeLanguage(string newLang){
		XMLDialogues = null;
		joueur.Langue  = newLang;
		StartCoroutine(ChargerXMLDialogues());
	}

	//----------
	//Recherches

	public ArmeData GetArmeDataByName(string Name){
		// Definition lookups like this one throw InvalidOperationException when no entry matches.
		return dataArmes.Where(a => a.Nom == Name).First();
	}

	public ModeJeuData GetModeDataByType(ModeJeuData.TypePartie _type){
		return dataModes.Where(a => a.Type == _type).First();
	}

	/// <summary>
	/// An unknown name gets a new locked, unused entry added to modes, so the next Save writes it.
	/// </summary>
	public ProgressionElement GetModeByName(string _name){
		List<ProgressionElement> modesTrouves = modes.Where(m => m.Nom == _name).ToList<ProgressionElement>();
		if (modesTrouves.Count > 0){
			return modesTrouves.First();
		}else{
			ProgressionElement mode = ScriptableObject.CreateInstance<ProgressionElement>();
			mode.Init(_name,"False","False");
			modes.Add(mode);
			return mode;
		}

	}

	public ProgressionElement GetMapByName(string _name){
		List<ProgressionElement> mapsTrouves = maps.Where(m => m.Nom == _name).ToList<ProgressionElement>();
		if (mapsTrouves.Count > 0){
			return mapsTrouves.First();
		}else{
			ProgressionElement map = ScriptableObject.CreateInstance<ProgressionElement>();
			map.Init(_name,"False","False");
			maps.Add(map);
			return map;
		}
	}

	public BilleData GetBilleDataByName(string Name){
		return dataBilles.Where(b => b.Nom == Name).First();
	}

	/// <summary>
	/// A missing weapon is added unlocked and unequipped, with quantity 0.
	/// </summary>
	public ProgressionEquipement GetArmeSaveByName(string Name){
		List<ProgressionEquipement> resRecherche = armes.Where(a => a.Nom == Name).ToList<ProgressionEquipement>();
		if (resRecherche.Count > 0){
			return resRecherche.First();
		}else{
			ProgressionEquipement arme = ScriptableObject.CreateInstance<ProgressionEquipement>();
			arme.Init(Name,"False","False","False","0");
			armes.Add(arme);
			return arme;
		}
	}

	public ProgressionEquipement GetBilleSaveByName(string Name){
		List<ProgressionEquipement> resRecherche = billes.Where(a => a.Nom == Name).ToList<ProgressionEquipement>();
		if (resRecherche.Count > 0){
			return resRecherche.First();
		}else{
			ProgressionEquipement billeSave = ScriptableObject.CreateInstance<ProgressionEquipement>();
			billeSave.Init(Name,"False","False","False","0");
			billes.Add(billeSave);
			return billeSave;
		}
	}

	public PersoData GetPersoDataByName(string _Name){
		return persoData.Where(p => p.Nom == _Name).First();
	}
	
	/// <summary>
	/// Before the save is loaded this returns null instead of creating an entry, because
	/// ParseXMLSauvegarde appends without checking and would leave a duplicate. Callers must handle
	/// that null.
	/// </summary>
	public PersoSave GetPersoSaveByName(string _name){
		
		List<PersoSave> resRecherche = personnages.Where(p => p.Nom == _name).ToList<PersoSave>();
		if (resRecherche.Count > 0){
			return resRecherche.First();
		}else{
			if (svgLoaded){
				PersoSave personnage = ScriptableObject.CreateInstance<PersoSave>();
				personnage.Init(_name,"False","False","False","0","0","0","0","0","0","0","0");
				personnages.Add(personnage);
				return personnage;
			}else{
				return null;
			}
		}

	}
	
	/// <summary>
	/// At most one weapon ends up equipped. A name not in the list unequips all of them, and
	/// GetEquippedArme then throws.
	/// </summary>
	public void SelectArme(string Name){
		foreach(ProgressionEquipement arme in armes){
			if (arme.Nom == Name){
				arme.Equipe = true;
			}else{
				arme.Equipe = false;
			}	
		}
	}
	
	public void SelectBille(string Name){
		foreach(ProgressionEquipement bille in billes){
			if (bille.Nom == Name){
				bille.Equipe = true;
			}else{
				bille.Equipe = false;
			}	
		}
	}

	/// <summary>
	/// First throws if no weapon is equipped.
	/// </summary>
	public ProgressionEquipement GetEquippedArme(){
		return armes.Where(a => a.Equipe == true).First();
	}
	
	public ProgressionEquipement GetEquippedBille(){
		return billes.Where(a => a.Equipe == true).First();
	}

	/// <summary>
	/// Returns a new list, which may be empty.
	/// </summary>
	public List<ArmeData> GetArmeDataByType(ArmeData.TypeArme type){
		return dataArmes.Where(a => a.Type == type).ToList();
	}

	/// <summary>
	/// Both the name and the number must match, and First throws if none does.
	/// </summary>
	public DialogueData GetDialogue(string Nom,int number){
		return dialogues.Where(d => d.Personnage == Nom && d.Numero == number).First();
	}

	/// <summary>
	/// Repeated calls leave a single key per map.
	/// </summary>
	public void StartMarchage(string nomMap){
		if (!newMarchage.ContainsKey(nomMap)){
			newMarchage.Add(nomMap,true);
		}
	}

	/// <summary>
	/// Depends only on screen width, for example 640 gives false and 1024 gives true. It ignores
	/// the isHD field.
	/// </summary>
	public static bool IsHD(){
		if (Screen.width > 700){
			return true;
		}else{
			return false;
		}
	}

	public static bool IsNewDevice(){

		return false;
	}

	public static bool IsIPhoneOrIPod(){
		return true;
	}
}
