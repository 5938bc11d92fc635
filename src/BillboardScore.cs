/*
 * Shows a floating label, made of an icon and text, that rises from where it was spawned and
 * destroys itself after three seconds. Start loads the font and icon and records the creation
 * time. Update projects the position, tests visibility and moves the object up. OnGUI draws only
 * while the object is visible.
 */
using UnityEngine;

public class BillboardScore : MonoBehaviour {
	
	public Texture2D image;
	public string texte;

	Camera		actualCam;

	float 		dateCreation;

	Vector3		screenPoint;
	bool		IsInViewport;

	GUIStyle	styleTexte;

	float 		duree 			= 3;
	float 		vitesseMontee 	= 2;

	// Use this for initialization
	void Start () {
	
		actualCam = GameObject.Find("MainCamera").camera;

		styleTexte = new GUIStyle();
		
		styleTexte.alignment = TextAnchor.MiddleLeft;
		styleTexte.normal.textColor = Color.yellow;
		styleTexte.font = (Font)Resources.Load("HUD/Police/COALITION_V2_16");
		
		image = (Texture2D)Resources.Load("HUD/MenuPrincipal/Store/dollar");

		dateCreation = Time.fixedTime;
	}
	
	// Update is called once per frame
	void Update () {
		screenPoint = actualCam.WorldToScreenPoint(transform.position);

		Vector3 BarycentreCam =	actualCam.WorldToViewportPoint(transform.position);

		// Viewport x and y strictly between 0 and 1 mean the point is inside the frame, and z
		// greater than 0 rejects points behind the camera.
		if (BarycentreCam.x > 0 && BarycentreCam.x < 1 && BarycentreCam.y > 0 && BarycentreCam.y < 1 && BarycentreCam.z > 0) 
		{
			IsInViewport = true;
		}
		else
		{
			IsInViewport = false;
		}

		transform.Translate(new Vector3(0,vitesseMontee*Time.deltaTime,0));

		// With duree at 3, an object created at fixedTime 10 is destroyed on the first frame where
		// fixedTime reaches 13.
		if (dateCreation + duree <= Time.fixedTime)
			Destroy(gameObject);
	}

	void OnGUI()
	{
		if (IsInViewport)
		{
			GUI.Label (new Rect(screenPoint.x-80, Screen.height-screenPoint.y-20, 40, 40), image);
			GUI.Label (new Rect(screenPoint.x-40, Screen.height-screenPoint.y-25, 80, 50), texte, styleTexte);
		}
	}
}
