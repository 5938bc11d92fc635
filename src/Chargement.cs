/*
 * Implements a persistent loading screen. GetInstance creates the loader from a prefab on first
 * use. Charger picks a random background image, shows a spinning icon, loads sceneTemp
 * asynchronously and then the requested scene, and hides the screen when the second load
 * completes. The object survives scene loads, so it keeps drawing through both of them.
 */
using UnityEngine;
using System.Collections;

public class Chargement : MonoBehaviour 
{
	
	private static Chargement Instance;
	
	private bool loading;
	private AsyncOperation async = null;
	
	private float angle;
	
	private GUIStyle styleTexte;
	private GUIStyle styleChargement;
	private GUIStyle fondChargement;
	
	public string sceneToLoad;
	public string nomImage;
	public string sceneTemp;
	public int parametre=LoadingProfil.Player1;
	void Awake()
	{
		// Kept across scene loads, because otherwise the very load it displays would destroy it.
		DontDestroyOnLoad(gameObject);
		styleChargement = new GUIStyle();
		
		styleChargement.normal.background = Resources.Load("HUD/MenuPrincipal/chargement")as Texture2D;
		
		
		styleTexte = new GUIStyle();
		styleTexte.alignment =TextAnchor.MiddleCenter;
		styleTexte.font = Resources.Load("HUD/COALITION_V2",typeof(Font)) as Font;
		styleTexte.normal.textColor =Color.yellow;
		
		
		fondChargement = new GUIStyle();
	}
	
	public static Chargement GetInstance ()
	{
		if (Instance == null) {
            Instance = (Instantiate(Resources.Load("Prefabs/Loader")) as GameObject).GetComponent<Chargement> ();
        }
		return Instance;
	}
	
	void OnGUI()
	{
		// A very low depth keeps the loader above all other GUI.
		GUI.depth = -100;
		if(loading)
		{
			GUI.Label(new Rect(0,0,Screen.width,Screen.height),"",fondChargement);
			Matrix4x4 matrixBackup = GUI.matrix;
			// Adds one degree per OnGUI call, so the spin speed depends on how often OnGUI runs,
			// which can be several times per frame.
			angle ++;
			// The pivot is the icon's centre: its rect starts at 0.9 of the width and 0.8 of the
			// height and is 0.062 of the width square, so its half-size is 0.031 of the width.
			GUIUtility.RotateAroundPivot(angle, new Vector2(Screen.width*0.9f + Screen.width*0.031f,Screen.height*0.8f+Screen.width*0.031f));
			
			GUI.Label(new Rect(Screen.width*0.9f,Screen.height*0.8f,Screen.width*0.062f,Screen.width*0.062f),"",styleChargement);
			
			// Restores the matrix so the rotation does not affect GUI drawn after this point.
			GUI.matrix = matrixBackup;
		}
	}
	
	public void Charger(string lvl,string _nomImage,int nombreImages,int _parametre = 0)
	{
		parametre = _parametre;
		nomImage = _nomImage;
		// Picks an image from 1 to nombreImages as two digits, for example nombreImages 3 gives name_01 to
		// name_03.
		fondChargement.normal.background = Resources.Load("HUD/Chargement/"+nomImage+"_"+Random.Range(1,nombreImages+1).ToString("00")) as Texture2D;
		
		sceneToLoad = lvl;
		loading = true;
		
		StartCoroutine(ChargementSceneTemp());
		
	}
	
	private IEnumerator ChargementSceneTemp()
	{
		// Loads the intermediate scene first; the real scene starts loading only after it
		// finishes.
		async =Application.LoadLevelAsync(sceneTemp);
		
		yield return async;
		
		StartCoroutine(ChargementAsync());
	}
	
	private IEnumerator ChargementAsync()
	{
	
		async = Application.LoadLevelAsync(sceneToLoad);
		
		yield return async;
		
		loading = false;
	}
}
