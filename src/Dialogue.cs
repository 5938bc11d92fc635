/*
 * Shows a subtitle bar across the bottom 15% of the screen with a speaker name, the current line
 * fetched from game data, and a prompt text. Init, or InitCo (which waits one second first), sets
 * the speaker and line range and loads the first line. A click inside the bar then either hides
 * the bar or advances to the next line, depending on the flags. The bar hides itself once the line
 * index passes TexteMax.
 */
using UnityEngine;
using System.Collections;

public class Dialogue : MonoBehaviour 
{
	
	private GameData _data;
	
	public 	string		Nom;
	public	bool		Initialized;
	
	private	DialogueData dialogueData;
	private bool		DisbandOnClick;
	private bool 		NextOnclick;
	
	private GUIStyle	styleTexte;
	private GUIStyle	styleFond;
	
	public	int 		TexteActuel;
	private int			TexteMax;
	
	void Start () 
	{
		styleTexte = new GUIStyle();
		styleTexte.alignment = TextAnchor.MiddleCenter;
		styleTexte.wordWrap = true;
		styleTexte.normal.textColor = Color.white;
		
		if(GameData.IsHD())
		{
			styleTexte.font = Resources.Load("HUD/Police/COALITION_V2_16",typeof(Font)) as Font;
		}
		else
		{
			styleTexte.font = Resources.Load("HUD/Police/COALITION_V2_10",typeof(Font)) as Font;
		}
		
		styleFond = new GUIStyle();
		styleFond.normal.background = Resources.Load("HUD/sous_titre") as Texture2D;
	}
	
	public void Init (string _Nom,int _startTexte,bool _NextOnclick = false,int _texteMax = 999,bool _disbandOnClick = false)
	{
		TexteActuel = _startTexte-1; 
		TexteMax = _texteMax;
		
		Nom = _Nom;
		NextOnclick = _NextOnclick;
		DisbandOnClick = _disbandOnClick;
		_data = GameData.GetInstance();
		Initialized = true;
		NextDialogue();
	}
	
	/// <summary>
	/// Must be run with StartCoroutine; calling it directly does nothing.
	/// </summary>
	public IEnumerator InitCo (string _Nom,int _startTexte,bool _NextOnclick = false,int _texteMax = 999,bool _disbandOnClick = false)
	{
		yield return new WaitForSeconds(1);
		TexteActuel = _startTexte-1; 
		TexteMax = _texteMax;
		
		Nom = _Nom;
		NextOnclick = _NextOnclick;
		DisbandOnClick = _disbandOnClick;
		_data = GameData.GetInstance();
		Initialized = true;
		NextDialogue();
	}
	
	void Update()
	{
		if(Initialized)
		{
		if(Input.GetButtonDown("Fire1"))
		{
			Vector3 clickPosition = Input.mousePosition;
			
	        // Mouse y is counted from the bottom and GUI rects from the top, so y is flipped
	        // before the hit test.
	        clickPosition.y = Screen.height - clickPosition.y;
			
			Rect TouchRect = new Rect(0,Screen.height*0.85f,Screen.width,Screen.height*0.15f);
			if(TouchRect.Contains(clickPosition))
			{
				// DisbandOnClick takes priority over NextOnclick, and with both flags false a
				// click does nothing.
				if(DisbandOnClick)
				{
					Initialized = false;
				}
				else if(NextOnclick)
				{
					NextDialogue();
				}
			}
	 
		}	
			
		}
	}
	
	void OnGUI()
	{
		if(Initialized)
		{
			GUI.BeginGroup( new Rect(0,Screen.height*0.85f,Screen.width,Screen.height*0.15f) );
			
			GUI.Label(new Rect(0,0,Screen.width,Screen.height*0.15f),"",styleFond);			
			GUI.Label(new Rect(0,0,Screen.width*0.15f,Screen.height*0.05f),Nom,styleTexte);
			
			GUI.Label(new Rect(Screen.width*0.1f,Screen.height*0.03f,Screen.width*0.7f,Screen.height*0.12f),dialogueData.Texte,styleTexte);
			// Reads the interface text with key Appuie from game data on every GUI pass.
			GUI.Label(new Rect(Screen.width*0.81f,Screen.height*0.04f,Screen.width*0.2f,Screen.height*0.1f),_data.textesInterfaces["Appuie"].ToString(),styleTexte);
			GUI.EndGroup();
		}
	}
	
	void NextDialogue()
	{
		
		TexteActuel ++;
		// With the default TexteMax of 999, lines keep loading until the index reaches 1000.
		if(TexteActuel<=TexteMax)
		{
			dialogueData = _data.GetDialogue(Nom,TexteActuel);
		}
		else
		{
			Initialized = false;
		}
	}
	
}
