/*
 * Shows a share dialog and, when the player accepts, posts their score through a web relay that
 * uses Facebook login. The Share button records the score and level name, then starts a chain of
 * coroutines. AskForUserToken opens the login page in the browser, GetUserToken asks the relay for
 * the stored code, ValidationUserToken exchanges that code for a name and id, and PostMessage
 * sends everything. savedCode, score and nomNiveau carry state between these steps, and a failure
 * at either parse step reopens the dialog. The object survives scene loads and is created once
 * through GetInstance.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class FacebookMain : MonoBehaviour {
	
	#region Variables
	
    string RedirectionURL = "https://paintball.example/facebook/test.php"; 
    string ApplicationID ="YOUR_FACEBOOK_APP_ID";
	
	
	bool				guiActive 			= false;
	
	string 				savedCode 			= null;
	string 				IdFacebook 			= null;
	
	string[]			score 				= null;
	string 				nomNiveau 			= null;
	
	GUIStyle			fondFacebook;
	GUIStyle			btnVide;
		
	#endregion
	
	void Awake()
	{
		GameObject.DontDestroyOnLoad(gameObject);
	}
	
	void Start()
	{
		fondFacebook = new GUIStyle();
		fondFacebook.normal.background = (Texture2D)Resources.Load("HUD/Facebook/GUI_Fond_Facebook");
	
		btnVide = new GUIStyle();
		btnVide.normal.background = (Texture2D)Resources.Load("HUD/MenuPrincipal/bouton_vide");	
		btnVide.normal.textColor = Color.white;
		btnVide.alignment = TextAnchor.MiddleCenter;
    	if (!GameData.IsHD())
			btnVide.font = (Font)Resources.Load("HUD/Police/COALITION_V2_12", typeof(Font));
		else
			btnVide.font = (Font)Resources.Load("HUD/Police/COALITION_V2_16", typeof(Font));
	}
	
	void OnGUI()
	{		
		if (guiActive)
		{			
			// A lower GUI depth draws on top, so this negative value puts the dialog above other
			// GUI.
			GUI.depth = -110;
			
			// The panel is a third of the screen high and twice that wide, and it is centred. On a
			// screen 1080 pixels high it is 360 by 720.
			float 	hauteur 	= (Screen.height/3);
			float 	largeur 	= hauteur*2;				
			
			GUI.BeginGroup(new Rect((Screen.width-largeur)/2, (Screen.height-hauteur)/2, largeur, hauteur), fondFacebook);
					
			if(GUI.Button(new Rect(largeur*0.05f, hauteur*0.65f, largeur*0.4f, largeur*0.1f),"Share", btnVide))
			{
				GameObject partie = GameObject.Find("MainObject");
				if (partie != null)
					score = partie.GetComponent<MainScriptPartie>().GetScore();
				else
				{
					// No match running (the menu's button): the saved profile's totals, the time
					// written as the match writes it.
					JoueurData joueur = GameData.GetInstance().joueur;
					int min = (int)(joueur.TempsTotal / 60);
					// If TempsTotal is 125.7, min is 2 and the time reads 2'5''. The order is
					// enemies, reputation, time, and the call to PostMessage reorders these values
					// by index.
					score = new string[3] { joueur.EnnemisElminies.ToString(), joueur.Reputation.ToString(), min + "'" + (int)(joueur.TempsTotal - (min * 60)) + "''" };
				}
				nomNiveau = Application.loadedLevelName;
				// A code kept from an earlier share skips the browser step and goes straight to
				// validation.
				if(null != savedCode)
					StartCoroutine(ValidationUserToken());
				else
					StartCoroutine(AskForUserToken());
				guiActive = false;
			}
			
			if(GUI.Button(new Rect(largeur*0.55f, hauteur*0.65f, largeur*0.4f, largeur*0.1f),"Cancel", btnVide))
				guiActive = false;
						
			GUI.EndGroup();
		}
	}
	
	#region Phase1: Ask For User's Token
	IEnumerator AskForUserToken()
	{
		// Start by opening up the webbrowser at Facebook Authentication URL with the redirection URI specified
		                Application.OpenURL("https://www.facebook.com/dialog/oauth?client_id=" + WWW.EscapeURL(ApplicationID) + "&redirect_uri=" + WWW.EscapeURL(RedirectionURL) + "&scope=publish_actions&state="+WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier)+"AskForCode");
            
		// A fixed three-second wait gives the browser step time before the relay is asked for the
		// code. The device identifier is sent both as state and as pseudo, which ties the two
		// requests together.
		yield return new WaitForSeconds(3);
		StartCoroutine(GetUserToken());
	}
	
	IEnumerator GetUserToken()
	{
		WWWForm form = new WWWForm();
	
		form.AddField("pseudo", SystemInfo.deviceUniqueIdentifier);
		
		WWW www = new WWW(RedirectionURL +"?state=GetCode", form);
   
		yield return www;   

		string answer = www.text;
	
		try
		{ 
			XmlDocument newDoc = new XmlDocument();
			newDoc.LoadXml(answer);

			XmlNodeList nodes = newDoc.GetElementsByTagName("Reponse");
			// A missing element or attribute, or a reply that is not XML, throws into the catch,
			// which reopens the dialog so the player can retry.
			savedCode = nodes[0].Attributes["code"].Value;
			StartCoroutine(ValidationUserToken());
		}
		catch
		{
			Debug.Log("GetUserError");
			guiActive = true;
		}
	}
	
	IEnumerator ValidationUserToken()
	{
		WWWForm form = new WWWForm();
	
		form.AddField("key", savedCode);
		
		WWW www = new WWW(RedirectionURL +"?state=GetNom", form);
   
		yield return www;   
	
		try
		{ 			
			XmlDocument newDoc = new XmlDocument();
			newDoc.LoadXml(www.text);

			XmlNodeList nodes = newDoc.GetElementsByTagName("Reponse");
			string Nom = nodes[0].Attributes["Nom"].Value;
			IdFacebook = nodes[0].Attributes["Id"].Value;
			StartCoroutine(PostMessage(score[0], score[2], score[1], nomNiveau, Nom));
		}
		catch
		{
			Debug.Log("ValidationError");
			// Clearing the code forces a fresh browser login on the next attempt.
			savedCode = null;
			guiActive = true;
		}
	}
	
	IEnumerator PostMessage(string _enemies, string _time, string _reputation, string _niveau, string _joueur)
	{
		WWWForm form = new WWWForm();
	
		form.AddField("access_token", savedCode);
		form.AddField("enemies", _enemies);
		form.AddField("time", _time);
		form.AddField("reputation", _reputation);
		form.AddField("niveau", _niveau);
		form.AddField("joueur", _joueur);
		form.AddField("idUser", IdFacebook);
		
		WWW www = new WWW(RedirectionURL +"?state=PostOnWall", form);
   
		yield return www;
	}
	
	#endregion
	
	public void Activate()
	{
		guiActive = true;
	}
	
	private static FacebookMain Instance;
	// Instantiates the prefab (with a FacebookMain) on first use, as FlurryMain does.
	public static FacebookMain GetInstance()
	{
		if (Instance == null)
			Instance = ((Instantiate(Resources.Load("Prefabs/Facebook/FacebookConnect")) as GameObject).GetComponent<FacebookMain>());
		return Instance;
	}
	
	// The message is unused: the relay builds the post from the score.
	public void WantToPostMessage(string message = null)
	{
		Activate();
	}
}
