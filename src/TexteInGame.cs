using UnityEngine;

public class TexteInGame : MonoBehaviour {
	enum Step{
		FadeIn,
		Visible,
		FadeOut
	}
	//Position du texte
	public Rect position = new Rect(0.2f, 0.175f, 0.6f, 0.21f);
	//Durée de transition entre alpha 0 à 1
	public float dureeFadeIn = 0.1f;
	//Durée de transition entre alpha 1 à 0
	public float dureeFadeOut = 0.5f;
	//Durée de visibilité du texte
	public float dureeVisible = 1f;
	//Couleur du text mettre !! blanc !! pour que ça marche
	public Color couleur = Color.white;
	//Alpha du texte
	float alpha;
	//Le texte affiché ou non
	bool activated;
	//Le texte
	string texte;
	//Date de debu de l'affichage
	float dateDebut;
	//Le Step actuel
	Step actualStep;
	// Style des textes
	GUIStyle styleTexte;
	//Le texte fais il clignoter
	public bool clignote = false;
	//Force de lissage des transitions d'alpha
	float velocity;
	// Use this for initialization
	void Start () {
		//Init du style des textes
		styleTexte = new GUIStyle();
		// Font and colour are fixed here, so couleur only sets the tint multiplied over the yellow
		// text.
		styleTexte.font = Resources.Load("HUD/Police/COALITION_V2_35", typeof(Font)) as Font;
		styleTexte.normal.textColor = Color.yellow;
		styleTexte.wordWrap = true;
		styleTexte.alignment = TextAnchor.MiddleCenter;
		//Mise a l'echelle de la position
		position.x = Screen.width*position.x;
		position.y = Screen.height*position.y;
		position.width = Screen.width*position.width;
		position.height = Screen.height*position.height;
	}
	void Update(){
		if(activated){
			switch(actualStep){
				case Step.FadeIn:
					alpha = Mathf.SmoothDamp(alpha, 1, ref velocity, dureeFadeIn);
					// SmoothDamp never quite reaches 1, so the step changes at 0.9 instead.
					if(alpha > 0.9f) {
						actualStep = Step.Visible;
					}
					break;
				case Step.Visible:
					// The visible time is counted from activation plus the nominal fade-in time,
					// not from the moment the fade-in actually ended.
					if(dateDebut + dureeFadeIn + dureeVisible < Time.fixedTime){
						actualStep = Step.FadeOut;
					}
					break;
				case Step.FadeOut:
					alpha = Mathf.SmoothDamp(alpha, 0, ref velocity, dureeFadeOut);
					// With clignote the cycle loops back to fade-in and runs until Stop is called.
					if(alpha < 0.01f){
						if(clignote == false){
							activated = false;
						}else{
							dateDebut = Time.fixedTime;
							actualStep = Step.FadeIn;
						}
					}
					break;
			}
		}
	}
	void OnGUI () {
		if(activated){
			GUI.color = new Color(couleur.r, couleur.g, couleur.b, alpha);
			GUI.Label(position, texte, styleTexte);
		}
	}
	//Activation de l'affichage du texte
	public void SetTexte(string _texte){
		// While a blinking text is running, new text is ignored so the blink cycle keeps going; a
		// non-blinking text is always restarted.
		if(clignote == false || activated == false){
			dateDebut = Time.fixedTime;
			texte = _texte;
			activated = true;
			alpha = 0;
			actualStep = Step.FadeIn;
		}
	}
	/// <summary>
	/// Stops the dysplay.
	/// </summary>
	public void Stop(){
		activated = false;
	}
}
