/*
 * Shows a scrollable grid of walking maps, one button per GameData.mapsMarchage entry, each
 * skinned with a texture loaded from Resources under the map's Nom. Start polls InitTextures every
 * half second until the save data reports loaded, then builds the style table once and stops;
 * until then OnGUI draws only the two backgrounds. Clicking a tile records the map, saves and
 * loads its scene, and a back button loads the menu scene.
 */
using UnityEngine;
using System.Collections;

public class MenuSelectionMarchage : MonoBehaviour
{
	private GameData _data;
    private Chargement _Loader;
	
	// scroll bar
    private Vector2 scrollBarPosition;
	
	// GUI Style
	public GUIStyle guiFond1 = new GUIStyle();
	public GUIStyle guiFond2 = new GUIStyle();
	public Rect tailleFond2 = new Rect();
	
	// Nombre d'element par ligne
	public int nbrElementLigne = 3;
	
	public GUIStyle guiTexte = new GUIStyle();
	public GUIStyle guiBtnRetour = new GUIStyle();
	public GUIStyle styleNew = new GUIStyle();
	
	// Gestion style GUI map
	private Hashtable guiStyleMaps;
	
	private bool loaded;

	void Start () 
	{
		_data = GameData.GetInstance();
        _Loader = Chargement.GetInstance();
		
		// Repeats from time 0 every 0.5 s until svgLoaded is true, then InitTextures cancels
		// itself.
		InvokeRepeating("InitTextures",0,0.5f);
	}
	
	void InitTextures()
	{
		if(_data.svgLoaded)
		{
			guiStyleMaps = new Hashtable();
			// Assigner les images par hashtable
			for(int i = 0; i < _data.mapsMarchage.Count; i++)
			{
				MarchageData _data_map = _data.mapsMarchage[i];
			
				GUIStyle _style = new GUIStyle();
				_style.normal.background = Resources.Load("HUD/Walkin/"+_data_map.Nom) as Texture2D;
				// Hashtable.Add throws if two maps share a Nom; OnGUI looks styles up by the same
				// Nom.
				guiStyleMaps.Add(_data_map.Nom,_style);
			}
			
			loaded = true;
			
			CancelInvoke("InitTextures");
		}
		
	}
	
	
	
	void OnGUI () 
	{
		// Fond 1 par dessus les modes de jeu
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height),string.Empty, guiFond1);
		
		GUI.Label(new Rect(Screen.width * tailleFond2.x, Screen.height * tailleFond2.y, Screen.width * tailleFond2.width, Screen.height * tailleFond2.height), string.Empty, guiFond2);
		
		if(loaded)
		{
			float _scrollBarWidth = tailleFond2.width * Screen.width * 0.9f;
			float _scrollBarHeight = tailleFond2.height * Screen.height * 0.9f;
			
			GUI.BeginGroup(new Rect(tailleFond2.x*Screen.width + tailleFond2.width * Screen.width * 0.05f, tailleFond2.y*Screen.height + tailleFond2.height * Screen.height * 0.06f,_scrollBarWidth, _scrollBarHeight));
			
			float _tileWidthMap = _scrollBarWidth / nbrElementLigne;
			// With nbrElementLigne 3, seven maps give 7 / 3 + 1 = 3 rows, each 0.75 tile widths
			// tall in the scroll content.
			int max_Ligne = (_data.mapsMarchage.Count / nbrElementLigne) +1;
			
			scrollBarPosition = GUI.BeginScrollView(new Rect(0,0, _scrollBarWidth, _scrollBarHeight*0.98f) ,scrollBarPosition, new Rect(0,0, _scrollBarWidth * 0.9f, _tileWidthMap * 0.75f*max_Ligne));

			float _positionW = 0;
			float _positionH = 0;
			
			for(int i = 0; i < _data.mapsMarchage.Count; i++)
			{
				MarchageData _data_map = _data.mapsMarchage[i];
				
				if (GUI.Button(new Rect(_positionW,_positionH, _tileWidthMap * 0.95f, _tileWidthMap * 0.7f),string.Empty, (GUIStyle)guiStyleMaps[_data_map.Nom]))
                {
                    _data.StartMarchage(_data.mapsMarchage[i].Nom);
                    _data.Save();
                    _Loader.Charger(_data_map.NomScene,_data_map.Nom,0,0);
                }
				
				
				// NEW
				if(! _data.newMarchage.ContainsKey(_data.mapsMarchage[i].Nom))
				{
					// The badge sits at the tile's right for maps whose Nom is not a key of
					// newMarchage.
					GUI.Label(new Rect(_positionW + _tileWidthMap * 0.6f,_positionH, _tileWidthMap * 0.3f, _tileWidthMap * 0.3f),string.Empty, styleNew);
				}
				
				// Tile draw
				_positionW += _tileWidthMap;
				// With a 900-pixel area and 300-pixel tiles, x reaches 600 after the second tile
				// (not above 810) and 900 after the third, which starts a new row, giving three
				// per row.
				if(_positionW > (_scrollBarWidth * 0.9f))
				{
					_positionW = 0f;
					_positionH += _tileWidthMap * 0.75f;
				}
			}
			
			GUI.EndScrollView();
			GUI.EndGroup();
		
		if (GUI.Button(new Rect(Screen.width * 0.02f, Screen.height * 0.91f, Screen.width * 0.2f, Screen.width * 0.05f),string.Empty, guiBtnRetour))
        {
            _Loader.Charger("_menu","Bar",3,0);
        }
		}
	}
}
