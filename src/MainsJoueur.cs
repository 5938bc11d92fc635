/*
 * Makes this object follow a player transform each late update, 0.57 units above it, with its
 * pitch trailing the player's camera and its yaw trailing the player. Init must be called with a
 * player that has a MainCamera child; until then LateUpdate does nothing. On each axis the angle
 * eases slowly toward its target while inside a tolerance, and is pulled quickly to the edge of
 * that tolerance when the lag exceeds it.
 */
using UnityEngine;

public class MainsJoueur : MonoBehaviour {
	
	public Transform WeaponsRight;
	public Transform WeaponsLeft;
	private  Transform joueur;
	private float AttenuationSuivitX=0.2f;
	private float AttenuationSuivitY=0.2f;
	private Transform MainCam;
	/// <summary>
	/// Left at zero, so pitch has no slack and any rounded lag takes the fast path.
	/// </summary>
	private float ecartMaxX;
	private float ecartMaxY=5;
	private bool initiated;
	private float velocityX;
	private float velocityY;
	
	void Start () 
	{
		gameObject.name = "MainsJoueur";
	}
	
	public void Init(Transform _joueur)
	{
		joueur= _joueur;
		MainCam =joueur.FindChild("MainCamera");
		transform.rotation = joueur.rotation;
		initiated = true;
	}
	
	/// <summary>
	/// Runs after the camera and player have moved this frame, so it follows their final pose.
	/// </summary>
	void LateUpdate ()
	{
		if(initiated)
		{
			transform.position = joueur.position;
			transform.position += new Vector3(0,0.57f,0);
			
			 
			//Gestion axe X
			float angleX = transform.eulerAngles.x	;
			float diffX = Mathf.DeltaAngle(MainCam.eulerAngles.x,transform.eulerAngles.x)	;
			
			// A lag beyond the limit is pulled, with a very short smoothing time, to the edge of
			// the band. For example, a limit of 5 and a lag of -8 drive the angle to 5 degrees
			// below the camera's.
			if(Mathf.RoundToInt(diffX)<-(ecartMaxX)){
				angleX = Mathf.SmoothDampAngle(angleX,MainCam.eulerAngles.x-ecartMaxX,ref velocityX,0.01f);}
			else
			if(Mathf.RoundToInt(diffX)>(ecartMaxX)){
				angleX = Mathf.SmoothDampAngle(angleX,MainCam.eulerAngles.x+ecartMaxX,ref velocityX,0.01f);}
			else{
				angleX = Mathf.SmoothDampAngle(angleX,MainCam.eulerAngles.x,ref velocityX,AttenuationSuivitX);}
			
			//Gestion axe Y
			float angleY = transform.eulerAngles.y	;
			float diffY = Mathf.DeltaAngle(joueur.eulerAngles.y,transform.eulerAngles.y)	;
			
			if(Mathf.RoundToInt(diffY)<-(ecartMaxY)){
				angleY = Mathf.SmoothDampAngle(angleY,joueur.eulerAngles.y-ecartMaxY,ref velocityY,0.01f);}
			else
			if(Mathf.RoundToInt(diffY)>(ecartMaxY)){
				angleY = Mathf.SmoothDampAngle(angleY,joueur.eulerAngles.y+ecartMaxY,ref velocityY,0.01f);}
			else{
				angleY = Mathf.SmoothDampAngle(angleY,joueur.eulerAngles.y,ref velocityY,AttenuationSuivitY);}
			
			Vector3 angleFinal =transform.eulerAngles;
			angleFinal.x =angleX;
			angleFinal.y =angleY;
			
			transform.rotation = Quaternion.Euler(angleFinal);
		}
	}
}
