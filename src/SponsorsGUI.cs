/*
 * Draws a full-screen sponsors page with immediate-mode GUI on every OnGUI call: a background, a
 * title, a back button that loads the menu, then one row per sponsor with its logo, its site link
 * and optional social buttons. Positions and sizes are stored as screen fractions and scaled by
 * the current screen size each time, so the layout follows resolution changes. Start swaps in the
 * low-definition fonts when the game is not HD.
 */
using UnityEngine;
using System.Collections.Generic;

public class SponsorsGUI : MonoBehaviour 
{
	public Font LDFontTitre;
	public Font LDFontTexte;
	public List<Sponsor> sponsors = new List<Sponsor>();
	public GUIStyle fondEcran = new GUIStyle();
	public GUIStyle logoFacebook = new GUIStyle();
	public GUIStyle logoTwitter = new GUIStyle();
	public GUIStyle logoYouTube = new GUIStyle();
	
	public GUIStyle styleTitre = new GUIStyle();
	/// <summary>
	/// These are fractions of the screen: x and width scale by Screen.width, y and height by
	/// Screen.height.
	/// </summary>
	public Rect paramsTitre = new Rect();
	
	public Rect paramsLogoXField = new Rect();
	public GUIStyle logoXField = new GUIStyle();
	
	public Rect paramsBtnRetour = new Rect();
	public GUIStyle btnRetour = new GUIStyle();

	public GUIStyle styleTexte = new GUIStyle();
	public Rect conteneurRect = new Rect();
	public Vector2 groupSize = new Vector2();
	/// <summary>
	/// This is the vertical gap between rows as a fraction of the container height, added to
	/// groupSize.y for each row.
	/// </summary>
	public float ecartEntreGroupes = 0.05f;
	public float largeurURL = 0.4f;
	
	private void Start()
	{
		if(!GameData.IsHD())
		{
			styleTitre.font 			= LDFontTitre;
			styleTexte.font 			= LDFontTexte;
		}		
	}
	
	private void OnGUI() 
	{
		//fond global
		GUI.Label(new Rect(0,0, Screen.width, Screen.height), string.Empty, fondEcran);
		
		
		//Titre
		GUI.Label(new Rect(Screen.width*paramsTitre.x, Screen.height*paramsTitre.y, Screen.width*paramsTitre.width, Screen.height*paramsTitre.height),"SPONSORS", styleTitre);
		
		
		//Bouton Retour
		if(GUI.Button(new Rect(Screen.width*paramsBtnRetour.x, Screen.height*paramsBtnRetour.y, Screen.width*paramsBtnRetour.width, (Screen.width*paramsBtnRetour.width)/4),string.Empty, btnRetour))
		{			
			// The back button's height is a quarter of its scaled width, so it keeps a 4:1 shape
			// on any screen.
			Chargement.GetInstance().Charger("_menu", "Bar",3,0);
		}
		
		
		//GROUPES		
		float largeurConteneur = Screen.width * conteneurRect.width;
		float hauteurConteneur = Screen.height * conteneurRect.height;	
		// The outer group clips its children and makes their rects relative to the container's
		// top-left corner.
		GUI.BeginGroup(new Rect(Screen.width * conteneurRect.x, Screen.height * conteneurRect.y, largeurConteneur, hauteurConteneur));	
		for(int i=0;i<sponsors.Count;i++)
		{
			Sponsor sponsor = sponsors[i];
			
			// The logo is a square whose side equals the row height, and the URL button starts
			// after it plus a gap of 5% of the container width.
			float tailleX = largeurConteneur * groupSize.x ;
			float tailleY = hauteurConteneur * groupSize.y;
			
			// Row i starts at i*(groupSize.y+gap) of the container height; with a height of 500,
			// groupSize.y of 0.2 and a gap of 0.05, the rows sit at 0, 125 and 250.
			GUI.BeginGroup(new Rect(0, i * hauteurConteneur * (groupSize.y + ecartEntreGroupes), tailleX, tailleY));
			
			//Logo
			GUI.Label(new Rect(0,0,tailleY,tailleY),string.Empty, sponsor.Logo);		    
			
			//URL
			if(GUI.Button(new Rect(tailleY + (largeurConteneur*0.05f), 0, tailleX * largeurURL, tailleY), sponsor.siteURL, styleTexte))
			{
				Application.OpenURL(sponsor.siteURL);
			}
			
			//FACEBOOK
			if(sponsor.facebookURL != string.Empty)
			{
				// Social icons sit at fixed fractions of the container width, are half the row
				// height in size, and are centred vertically by the 0.25 offset.
				if(GUI.Button(new Rect(largeurConteneur*0.71f, tailleY*0.25f, tailleY*0.5f,tailleY*0.5f), string.Empty, logoFacebook))
				{
					Application.OpenURL(sponsor.facebookURL);
				}
			}
			//TWITTER
			if(sponsor.twitterURL != string.Empty)
			{
				if(GUI.Button(new Rect(largeurConteneur*0.785f, tailleY*0.25f, tailleY*0.5f,tailleY*0.5f), string.Empty, logoTwitter))
				{
					Application.OpenURL(sponsor.twitterURL);
				}
			}
			//YOUTUBE
			if(sponsor.youtubeURL != string.Empty)
			{
				if(GUI.Button(new Rect(largeurConteneur*0.86f, tailleY*0.25f, tailleY*0.5f,tailleY*0.5f), string.Empty, logoYouTube))
				{
					Application.OpenURL(sponsor.youtubeURL);
				}
			}
		
			// Each BeginGroup needs a matching EndGroup: the inner one closes here for each row,
			// and the outer one closes after the loop.
			GUI.EndGroup();
		}		
		GUI.EndGroup();
		
	}
}
