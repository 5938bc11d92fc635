using UnityEngine;

public class SplashScreen : MonoBehaviour {
	//La durée d'affichage
	public float dureeBillBoard = 1f;
	//La durée de transition entre alpha 1 à 0
	public float dureeFadeOut = 0.5f;
	//L'alpha pour le fade out
	float alpha = 1;
	//La velocité de l'alpha pendant le FadeOut
	float velocityAlpha;
	//Style du fond de l'image
	GUIStyle fondImage;
	//L'image à afficher
	public Texture2D image;
	//Date de debut du billBoard
	float dateDebutBillboard;
	//BillBoard actif ou non
	bool activated;
	
	void Start () {
		//Style du background
		fondImage = new GUIStyle();
		fondImage.normal.background = image;
	}
	/// <summary>
	/// Gestion du billBoard
	/// </summary>
	void OnGUI(){
		if(activated){
			// The image stays fully visible for dureeBillBoard seconds, then fades out.
			if(dateDebutBillboard + dureeBillBoard <= Time.fixedTime){
				// SmoothDamp with dureeFadeOut as its smoothing time approaches 0 only
				// asymptotically, hence the 0.1 cut-off just below. It steps once a frame, on the
				// repaint pass.
				if(Event.current.type == EventType.Repaint)
					alpha = Mathf.SmoothDamp(alpha, 0, ref velocityAlpha, dureeFadeOut);
				if(alpha <= 0.1f){
					activated = false;
				}
			}
			GUI.depth = -5;
			// GUI.color is not restored, so the alpha also tints any GUI drawn after this in the
			// same pass.
			GUI.color = new Color(1,1,1,alpha);
			GUI.Label(new Rect(0,0,Screen.width,Screen.height), string.Empty, fondImage);
		}
	}
	/// <summary>
	/// Activation du billBoard
	/// </summary>
	public void Activate(){
		activated = true;
		alpha = 1;
		dateDebutBillboard = Time.fixedTime;
	}
}
