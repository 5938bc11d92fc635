/*
 * Keeps the bot tuning data for the game and offers a full-screen editor for it. A single instance
 * is created from a prefab on first request and survives scene loads. On Start it reads an XML
 * file from the persistent data folder into a list of DataBot objects, falling back to one default
 * bot when the file cannot be read or holds no DataBots element. OnGUI edits the selected bot and
 * profile, plus the behaviour choice and bot count for a test match, and Valider writes the whole
 * list back to the same file.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Globalization;
using System.Security;

public class ParamBots : MonoBehaviour {
	static ParamBots Instance;
	public ModeJeuData.TypePartie type;
	public PersoSave perso;
	public List<DataBot> datas;
	/// <summary>
	/// Index into datas of the bot shown in the editor; ChangeData, AjouterData and SupprimerData
	/// keep it inside the list.
	/// </summary>
	public int actualData;
	public bool showGUI;
	/// <summary>
	/// Index into the current bot's comportements; reset to 0 whenever the bot changes, since
	/// another bot may hold fewer profiles.
	/// </summary>
	public int actualComportement;
	GUIStyle texte;
	//Pour la partie test
	public bool partieTest = true;
	public List<string> SelectableComportements;
	public int selectedComportement;
	/// <summary>
	/// Bot count for the test match, kept between 1 and 6 by ChangeNbrEnnemis.
	/// </summary>
	public int nbrEnnemies = 3;
	//document xml
	XmlDocument XML;
	public string cheminXML = "data";
	/// <summary>
	/// Stays empty unless loading threw; ChargerXML parses only while it is empty.
	/// </summary>
	string error = string.Empty;
	
	/// <summary>
	/// Instantiates the ParameterBots prefab on the first call and caches its component. Start, and
	/// with it Init and the XML load, runs later, so datas is not filled yet when the first call
	/// returns.
	/// </summary>
	public static ParamBots GetInstance(){
		if(Instance == null){
			GameObject paramBotObject = Instantiate(Resources.Load("Prefabs/ParameterBots")) as GameObject;
			Instance = paramBotObject.GetComponent<ParamBots>();
		}
		return Instance;
	}
	void Start () {
		DontDestroyOnLoad(gameObject);
		Init();
	}
	void Init(){
		datas = new List<DataBot>();
		SelectableComportements = new List<string>();
		// Index 0 is a random choice; the next three spell the enum names that
		// GetComportementByName compares with Type.ToString().
		SelectableComportements.Add("Aleatoire");
		SelectableComportements.Add("Agressif");
		SelectableComportements.Add("Defensif");
		SelectableComportements.Add("Equilibre");
		StartCoroutine(ChargerXML());
		texte = new GUIStyle();
		texte.normal.textColor = Color.white;
		texte.alignment = TextAnchor.MiddleCenter;
	}
	
	/// <summary>
	/// When XML is already set, this only yields it. Otherwise the file is read and parsed before
	/// the first yield, and ParseXML runs when the coroutine resumes on the next frame. Setting
	/// XmlResolver to null keeps the document from resolving external resources such as a DTD.
	/// </summary>
	public IEnumerator ChargerXML(){
		if(XML == null){
			string texteXML;
			try{
				StreamReader lecteur = new StreamReader(Application.persistentDataPath + "/" + cheminXML);
				texteXML = lecteur.ReadToEnd();
				lecteur.Close();
				XML = new XmlDocument();
				XML.XmlResolver = null;
				XML.LoadXml (texteXML);
			}catch(Exception e){
				error = e.Message;
				Debug.Log (error);
				// Any read or parse failure, including a missing file, puts the default bot in
				// datas and sets error, so the parse after the yield is skipped.
				LoadDefault();
			}				
			yield return (XML);
			if(error == string.Empty){
				ParseXML();
			}
		}else{
			yield return (XML);
		}
	}
	/// <summary>
	/// Shared fallback for a failed load and for a file with no bots; it appends, so whatever datas
	/// already holds stays.
	/// </summary>
	void LoadDefault(){
		DataBot data = ScriptableObject.CreateInstance<DataBot>();
		data.InitDefault();
		datas.Add(data);
	}
	public void ParseXML(){
		// Every child node of a DataBots element is read as one Comportement. An absent attribute
		// makes Attributes[...] return null, and the .Value access then throws.
		XmlNodeList databots = XML.GetElementsByTagName("DataBots");

		//recuperation des ennemis
		int i = 0;
		foreach(XmlNode databotNode in databots){
			i++;
			DataBot data = ScriptableObject.CreateInstance<DataBot>();
			data.Init(databotNode.Attributes["Nom"].Value,databotNode.Attributes["Speed"].Value,databotNode.Attributes["Precision"].Value,databotNode.Attributes["AngleDeviation"].Value,databotNode.Attributes["SecondsBeetweenActions"].Value);
			//Recuperation des comportements du bot
			XmlNodeList comps = databotNode.ChildNodes;
			foreach(XmlNode comp in comps){
				Comportement comportement = ScriptableObject.CreateInstance<Comportement>();
				// The file's attribute names differ from the field names: TirCouvert,
				// CourseCouvert and CourseCible feed TirACouvert, CourseACouvert and
				// CourseSurCible.
				comportement.Init(comp.Attributes["Type"].Value, comp.Attributes["Sortie"].Value, comp.Attributes["TirCouvert"].Value, comp.Attributes["Immobile"].Value, comp.Attributes["CourseCouvert"].Value, comp.Attributes["CourseCible"].Value, comp.Attributes["SautATerre"].Value, comp.Attributes["Temerite"].Value);
				data.comportements.Add(comportement);
			}
			datas.Add(data);
		}
		if(i == 0){
			LoadDefault();
		}
	}
	//Sauvegarde du xml
	public IEnumerator SauvegarderXML(){
		// The root and IA wrapper elements are written so that ParseXML finds DataBots at any
		// depth when reading back. Numbers are written with a point, as DataBot reads them, and
		// the name is escaped.
		string dataTexte = "<XField><IA>";
		foreach(DataBot data in datas){
		dataTexte += "<DataBots Nom=\""+SecurityElement.Escape(data.nom)+"\" Speed=\""+data.speed.ToString(CultureInfo.InvariantCulture)+"\" Precision=\""+data.precision.ToString(CultureInfo.InvariantCulture)+"\" AngleDeviation=\""+data.angleDeviation.ToString(CultureInfo.InvariantCulture)+"\" SecondsBeetweenActions=\""+data.secondsBeetweenActions.ToString(CultureInfo.InvariantCulture)+"\">";
			foreach(Comportement comp in data.comportements){
				dataTexte += "<Comportement Type=\""+comp.Type.ToString()+"\" Sortie=\""+comp.Sortie.ToString(CultureInfo.InvariantCulture)+"\" TirCouvert=\""+comp.TirACouvert.ToString(CultureInfo.InvariantCulture)+"\" Immobile=\""+comp.Immobile.ToString(CultureInfo.InvariantCulture)+"\" CourseCouvert=\""+comp.CourseACouvert.ToString(CultureInfo.InvariantCulture)+"\" CourseCible=\""+comp.CourseSurCible.ToString(CultureInfo.InvariantCulture)+"\" Temerite=\""+comp.Temerite+"\" SautATerre=\""+comp.SautATerre.ToString(CultureInfo.InvariantCulture)+"\"></Comportement>";
			}
			dataTexte += "</DataBots>";
		}
		dataTexte += "</IA>";
		dataTexte += "</XField>";
		string fileName = Application.persistentDataPath + "/" + cheminXML;
		// File.CreateText replaces any existing file, so the saved content is exactly the current
		// datas, not a merge with what was on disk.
		StreamWriter fileWriter  = File.CreateText(fileName);
		fileWriter.WriteLine(dataTexte);
		fileWriter.Close();
		Debug.Log("Saving");
		yield return dataTexte;
	}
	
	
	/// <summary>
	/// OnGUI runs several times per frame, and every draw reads datas[actualData] and its
	/// comportements[actualComportement], so both indices must stay valid for the current lists.
	/// GUI.depth -5 draws this panel above GUI with a higher depth.
	/// </summary>
	void OnGUI(){
		GUI.depth = -5;
		if(showGUI)
		{
			GUI.Box(new Rect(0,0,Screen.width, Screen.height), string.Empty);
			if(GUI.Button(new Rect(140, 10, 100, 40), " Sup ")){
				SupprimerData();
			}
			if(GUI.Button(new Rect(240, 10, 100, 40), " - ")){
				ChangeData(-1);
			}
			GUI.Label(new Rect(Screen.width/2-50, 10, 100, 20), "Nom data : ", texte);
			datas[actualData].nom = GUI.TextField(new Rect(Screen.width/2-75, 30, 150, 20), datas[actualData].nom, texte);
			if(GUI.Button(new Rect(Screen.width-340, 10, 100, 40), " + ")){
				ChangeData(1);
			}
			if(GUI.Button(new Rect(Screen.width-240, 10, 100, 40), " New ")){
				AjouterData();
			}
			if(GUI.Button(new Rect(10, 70, 100, 40), " - ")){
				// Bot fields step by 0.05 for precision and 0.1 for the others; these and the
				// profile fields below, which step by 1, have no bounds.
				datas[actualData].precision -= 0.05f;
			}
			GUI.Label(new Rect(120, 80, 150, 20), "Precision : " + datas[actualData].precision);
			if(GUI.Button(new Rect(280, 70, 100, 40), " + ")){
				datas[actualData].precision += 0.05f;
			}
			if(GUI.Button(new Rect(10, 110, 100, 40), " - ")){
				datas[actualData].angleDeviation -= 0.1f;
			}
			GUI.Label(new Rect(120, 120, 150, 20), "Angle déviation : " + datas[actualData].angleDeviation);
			if(GUI.Button(new Rect(280, 110, 100, 40), " + ")){
				datas[actualData].angleDeviation += 0.1f;
			}
			if(GUI.Button(new Rect(10, 150, 100, 40), " - ")){
				datas[actualData].secondsBeetweenActions -= 0.1f;
			}
			GUI.Label(new Rect(120, 160, 150, 20), "Temps entre actions : " + datas[actualData].secondsBeetweenActions);
			if(GUI.Button(new Rect(280, 150, 100, 40), " + ")){
				datas[actualData].secondsBeetweenActions += 0.1f;
			}
			if(GUI.Button(new Rect(10, 190, 100, 40), " - ")){
				datas[actualData].speed -= 0.1f;
			}
			GUI.Label(new Rect(120, 200, 150, 20), "Vitesse : " + datas[actualData].speed);
			if(GUI.Button(new Rect(280, 190, 100, 40), " + ")){
				datas[actualData].speed += 0.1f;
			}
			GUI.Label(new Rect(10, 260, 300, 20), "Comportement des bots pour la partie : ");
			if(GUI.Button(new Rect(50, 290, 200, 40), SelectableComportements[selectedComportement])){
				NextComportement();
			}
			GUI.Label(new Rect(10, 330, 300, 20), "Nombre bots pour la partie : "+nbrEnnemies.ToString());
			if(GUI.Button(new Rect(50, 360, 100, 40), " + ")){
				ChangeNbrEnnemis(1);
			}
			if(GUI.Button(new Rect(170, 360, 100, 40), " - ")){
				ChangeNbrEnnemis(-1);
			}
			if(GUI.Button(new Rect(410, 70, 100, 40), " - ")){
				ChangeIndexComportement(-1);
			}
			GUI.Label(new Rect(520, 70, 150, 20), "Actual comportement : ");
			GUI.Label(new Rect(520, 90, 150, 20), datas[actualData].comportements[actualComportement].Type.ToString());
			if(GUI.Button(new Rect(680, 70, 100, 40), " + ")){
				ChangeIndexComportement(1);
			}
			if(GUI.Button(new Rect(410, 110, 100, 40), " - ")){
				datas[actualData].comportements[actualComportement].Sortie--;
			}
			GUI.Label(new Rect(520, 120, 150, 20), "Sortie : "+datas[actualData].comportements[actualComportement].Sortie);
			if(GUI.Button(new Rect(680, 110, 100, 40), " + ")){
				datas[actualData].comportements[actualComportement].Sortie++;
			}
			if(GUI.Button(new Rect(410, 150, 100, 40), " - ")){
				datas[actualData].comportements[actualComportement].TirACouvert--;
			}
			GUI.Label(new Rect(520, 160, 150, 20), "Tir à couvert : "+datas[actualData].comportements[actualComportement].TirACouvert);
			if(GUI.Button(new Rect(680, 150, 100, 40), " + ")){
				datas[actualData].comportements[actualComportement].TirACouvert++;
			}
			if(GUI.Button(new Rect(410, 190, 100, 40), " - ")){
				datas[actualData].comportements[actualComportement].Immobile--;
			}
			GUI.Label(new Rect(520, 200, 150, 20), "Inaction : "+datas[actualData].comportements[actualComportement].Immobile);
			if(GUI.Button(new Rect(680, 190, 100, 40), " + ")){
				datas[actualData].comportements[actualComportement].Immobile++;
			}
			if(GUI.Button(new Rect(410, 230, 100, 40), " - ")){
				datas[actualData].comportements[actualComportement].CourseACouvert--;
			}
			GUI.Label(new Rect(520, 240, 150, 20), "Cours à couvert : "+datas[actualData].comportements[actualComportement].CourseACouvert);
			if(GUI.Button(new Rect(680, 230, 100, 40), " + ")){
				datas[actualData].comportements[actualComportement].CourseACouvert++;
			}
			if(GUI.Button(new Rect(410, 270, 100, 40), " - ")){
				datas[actualData].comportements[actualComportement].CourseSurCible--;
			}
			GUI.Label(new Rect(520, 280, 150, 20), "Cours sur cible : "+datas[actualData].comportements[actualComportement].CourseSurCible);
			if(GUI.Button(new Rect(680, 270, 100, 40), " + ")){
				datas[actualData].comportements[actualComportement].CourseSurCible++;
			}
			if(GUI.Button(new Rect(410, 310, 100, 40), " - ")){
				datas[actualData].comportements[actualComportement].Temerite--;
			}
			GUI.Label(new Rect(520, 320, 150, 20), "Témérité : "+datas[actualData].comportements[actualComportement].Temerite);
			if(GUI.Button(new Rect(680, 310, 100, 40), " + ")){
				datas[actualData].comportements[actualComportement].Temerite++;
			}
			// StartCoroutine runs the save up to its first yield at once, so the file is written
			// before the panel is hidden.
			if(GUI.Button(new Rect(Screen.width/2-50, 440, 100, 40), "Valider")){
				StartCoroutine(SauvegarderXML());
				showGUI = false;
			}
		}
	}
	/// <summary>
	/// Wraps around both ends: with three profiles, -1 from index 0 gives 2, and +1 from index 2
	/// gives 0.
	/// </summary>
	void ChangeIndexComportement(int move){
		actualComportement += move;
		if(actualComportement < 0){
			actualComportement = datas[actualData].comportements.Count-1;
		}else if(actualComportement > datas[actualData].comportements.Count-1){
			actualComportement = 0;
		}
	}
	/// <summary>
	/// Wraps the same way over datas, then returns to the first profile of the newly shown bot.
	/// </summary>
	void ChangeData(int move){
		actualData += move;
		if(actualData < 0){
			actualData = datas.Count-1;
		}else if(actualData > datas.Count-1){
			actualData = 0;
		}
		actualComportement = 0;
	}
	void AjouterData(){
		DataBot data = ScriptableObject.CreateInstance<DataBot>();
		data.InitDefault();
		datas.Add(data);
		actualData = datas.Count-1;
		actualComportement = 0;
	}
	/// <summary>
	/// The last remaining bot cannot be removed. After a removal the previous bot is shown;
	/// deleting index 0 gives -1, which is clamped back to 0.
	/// </summary>
	void SupprimerData(){
		if(datas.Count > 1){
			datas.Remove(datas[actualData]);
			actualData = actualData-1;
			if(actualData < 0){
				actualData = 0;
			}
			actualComportement = 0;
		}
	}
	/// <summary>
	/// Only moves forward: with four entries, 3 becomes 4, which wraps to 0.
	/// </summary>
	void NextComportement(){
		selectedComportement++;
		if(selectedComportement < 0){
			selectedComportement = SelectableComportements.Count-1;
		}else if(selectedComportement > SelectableComportements.Count-1) {
			selectedComportement = 0;
		}
	}
	/// <summary>
	/// Wraps within 1 to 6: 6 + 1 gives 1, and 1 - 1 gives 6.
	/// </summary>
	void ChangeNbrEnnemis(int i){
		nbrEnnemies += i;
		if(nbrEnnemies > 6)
			nbrEnnemies = 1;
		else if(nbrEnnemies <= 0)
			nbrEnnemies = 6;
	}
	/// <summary>
	/// Returns the current bot's first profile whose Type name equals name, for example "Defensif";
	/// First throws InvalidOperationException when none matches.
	/// </summary>
	public Comportement GetComportementByName(string name) {
		return datas[actualData].comportements.Where(c => c.Type.ToString() == name).First();
	}
}
