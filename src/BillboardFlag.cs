/*
 * Draws an image over this object on screen while the object lies in the main camera's view.
 * Update projects the position and sets the visibility flag each frame. OnGUI reads both values,
 * so the image follows the object and disappears when it leaves the frame.
 */
using UnityEngine;

public class BillboardFlag : MonoBehaviour
{
	#region Variables

	public bool			Active 		= false;
	public Texture2D	image;
	public Vector2		taille 		= new Vector2(128, 128);

	GUIStyle 			styleImage;

	Vector3				screenPos;

	bool				inFieldOfView;

	Camera				currentCam;
	
	#endregion

	void Start()
	{
		styleImage = new GUIStyle();
		styleImage.normal.background = image;

		Active = true;
	}
	
	void Update()
	{
		if (Active)
		{
			if (currentCam == null)
				currentCam = GameObject.Find("MainCamera").camera;

			screenPos = currentCam.WorldToScreenPoint(transform.position);

			Vector3 BarycentreCam =	currentCam.WorldToViewportPoint(transform.position);

			if (BarycentreCam.x > 0 && BarycentreCam.x < 1 && BarycentreCam.y > 0 && BarycentreCam.y < 1 && BarycentreCam.z > 0) 
			{
				inFieldOfView = true;
			}
			else
			{
				inFieldOfView = false;
			}
		}
	}
		
	void OnGUI()
	{
		if (Active && inFieldOfView)
			GUI.Label(new Rect(screenPos.x - taille.x/2, Screen.height-screenPos.y - taille.y/2, taille.x, taille.y), string.Empty, styleImage);
	}
}
