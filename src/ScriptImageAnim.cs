using UnityEngine;

public class ScriptImageAnim : MonoBehaviour {
	//La liste d'images
	public Texture2D[] images;
	//Vitesse de transition entre les images
	public float vitesseAnimation = 1;
	//Vitesse du fondu entre les images
	public float vitesseFade = 2;
	//Vitesse du deplacement du fond
	public float vitesseDeplacementFond = 2;
	//Image d'arrière plan
	public Texture2D arrierePlan;
	//Alpha de couleur
	float alpha = 1;
	//Index image
	int indexImage;
	//Date du changement
	float dateChangement;
	//Style du FPO
	GUIStyle styleImage;
	//Style du Background
	GUIStyle styleArrierePlan;
	//Position du fond sur l'axe X
	float positionArrierePlanX;
	//Debut de l'animation
	bool start;
	//Fin de l'animation
	bool end;
	
	// Use this for initialization
	void Start () {
		//Init style Animation
		styleImage = new GUIStyle();
		// Shows the first image at once, so the images array must hold at least one texture or
		// this throws.
		styleImage.normal.background = images[indexImage];
		//Init style arrierePlan
		styleArrierePlan = new GUIStyle();
		styleArrierePlan.normal.background = arrierePlan;
	}
	
	// Update is called once per frame
	void Update () {
		//Changement du FPO
		if(dateChangement + vitesseAnimation <= Time.fixedTime && start){
			// Steps forward until the last image, then stops stepping and keeps the last image on
			// screen.
			if(indexImage < images.Length-1){
				indexImage++;
				styleImage.normal.background = images[indexImage];
			}else{
				start = false;
			}
			// The timer restarts on every tick, including the one that ends the sequence, so
			// frames are spaced vitesseAnimation seconds apart.
			dateChangement = Time.fixedTime;
		}
		//Changement de l'image de fond
		if(end){
			// Lerp with a per-frame factor eases out: the background slides quickly at first and
			// approaches -1000 without quite reaching it.
			positionArrierePlanX = Mathf.Lerp(positionArrierePlanX, -1000, Time.deltaTime * vitesseDeplacementFond);
			// Same easing for the alpha, so the image fades towards 0 but never reaches exactly 0.
			alpha =  Mathf.Lerp(alpha, 0, Time.deltaTime * vitesseFade);
		}
	}
	void OnGUI(){
		//Changement de l'alpha
		Color alphaColor = GUI.color;
		alphaColor.a = alpha;
		GUI.color = alphaColor;
		//Affichage de l'animation
		GUI.Label(new Rect(0,0,Screen.width,Screen.height),string.Empty,styleImage);
		//Retour de l'alpha de couleur
		alphaColor.a = 1;
		GUI.color = alphaColor;
		//Affichage du fond arriere plan
		GUI.Label(new Rect(positionArrierePlanX,0,256,128),string.Empty,styleArrierePlan);
	}
	//Demarre les animations
	public void Masquer(){
		start = true;
		end = true;
	}
}
