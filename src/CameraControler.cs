/*
 * Moves this camera along a chain of waypoint objects, each of which holds links to a next and a
 * previous waypoint. DeplacerVers targets one waypoint and clears Arrive. Update then moves and
 * turns toward that waypoint each frame and, on reaching it, continues to the next or previous
 * link depending on the direction flag, stopping where the chain ends. Accelerer raises both
 * speeds for the rest of the trip, and TerminerTrajet snaps to the end. Once save data is loaded,
 * Update also keeps the audio listener in step with the sound option.
 */
using UnityEngine;

public class CameraControler : MonoBehaviour {
	
	MenuPrincipal _menu;
	
	public Transform Scene;

	public float	DampingRotation		= 2.0f;
	public float	vitesseTranslationMax= 1.0f;
	public float    VitesseRotationSouris =2;
	
	public float	RotationXMax		=30;
	public float 	RotationYMax		=30;
	
	Vector3  	Velocity3 = new Vector3(0f, 0f, 0f);
	
	private AudioListener audioList;
	private GameData _data;
	
	private float 	oldDampingRotation;
	private float	oldVitesseTranslationMax;
	
	
	public bool		Arrive;
	private Vector3 	Destination;
	private float 	DestinationAngleX;
	private float 	DestinationAngleY;
	private float	DecalageX;
	private float	DecalageY;
	private DestinationCamera destScript;
	private	bool	sensDeplacement;
	private GUIStyle	emptyStyle;
	
	
	private bool temporisation;
	
	
	// Use this for initialization
	void Start () 
	{
		_menu = GameObject.Find("MenuPrincipal").GetComponent<MenuPrincipal>();
		
		emptyStyle = new GUIStyle();
		
		// Captured once so that the speeds raised by Accelerer can be restored on arrival.
		oldDampingRotation = DampingRotation;
		oldVitesseTranslationMax = vitesseTranslationMax;
		
		_data = GameData.GetInstance();
	}
	
	void Update()
	{
		
		if(audioList != null)
		{
			if(_data.svgLoaded)
			{
				audioList.enabled = _data.options.sonOn;	
			}
		}
		else
		{
			// The listener is cached lazily here, so it is first toggled on the following frame.
			audioList = GetComponent<AudioListener>();	
		}
		
		
		if(!Arrive)
		{
			if(transform.position != Destination)
			{
				// Moves at a constant vitesseTranslationMax units per second, without overshooting
				// the destination.
				transform.position = Vector3.MoveTowards(transform.position,Destination,Time.deltaTime*vitesseTranslationMax);
			}
			if(transform.eulerAngles.y != DestinationAngleY || transform.eulerAngles.x != DestinationAngleX)
			{
				// Covers a fraction of the remaining angle each frame, so turning slows as it
				// nears the target. LerpAngle takes the shorter way round 360.
				float AngleX	= Mathf.LerpAngle(transform.eulerAngles.x,DestinationAngleX,Time.deltaTime*DampingRotation);
				float AngleY 	= Mathf.LerpAngle(transform.eulerAngles.y,DestinationAngleY,Time.deltaTime*DampingRotation);
				
				transform.eulerAngles = new Vector3(AngleX,AngleY,0);	
			}
			
			// Only distance and yaw are tested for arrival; pitch is not checked. Example: a
			// target of 10 and a current yaw of 9.6 give diffY 0.4, which is inside the ±1 band.
			float diffY = (DestinationAngleY-transform.eulerAngles.y)%360;
			float distance = Vector3.Distance(transform.position,Destination);
			
			if(distance<0.1 && diffY<1 && diffY>-1)
			{
				// Arriving at a linked waypoint chains straight into the next leg in the same
				// direction.
				if(sensDeplacement && destScript.NextDummy!= null)
				{
					DeplacerVers(destScript.NextDummy.name,sensDeplacement);
				}
				else if(!sensDeplacement && destScript.PreviousDummy!= null)
				{
					DeplacerVers(destScript.PreviousDummy.name,sensDeplacement);
				}
				else
				{
					Arrive = true;
					vitesseTranslationMax = oldVitesseTranslationMax;
					DampingRotation = oldDampingRotation;
				}
			}
			
		}
		
		
        
    }
	
	
	public void DeplacerVers(string destination, bool Sens)
	{
		sensDeplacement = Sens;
			Arrive= false;
			DecalageX = 0;
			DecalageY = 0;
			GameObject objetDestination = GameObject.Find(destination);
			
			destScript = objetDestination.GetComponent<DestinationCamera>();
			
			print(destination);
			Destination = objetDestination.transform.position;
			
			Vector3 RotationEuler = objetDestination.transform.eulerAngles;
			// A t far above 1 is clamped to 1, so this returns the target yaw expressed relative
			// to the current yaw. For example, current 350 and target 10 give 370, and the arrival
			// test (370 - 10) % 360 = 0 still passes once the camera reads 10.
			DestinationAngleY = Mathf.LerpAngle(transform.eulerAngles.y,RotationEuler.y,10000);
			DestinationAngleX = RotationEuler.x;
}

	/// <summary>
	/// Jumps straight to the last waypoint in the current direction. If there is no further
	/// waypoint, it goes to the current target, and the speeds changed by Accelerer are restored.
	/// </summary>
	public void TerminerTrajet()
	{
		
		Vector3 Position = destScript.transform.position;
		Vector3 Rotation= destScript.transform.eulerAngles;
		
		DestinationCamera Dummy;
		if(sensDeplacement){Dummy = destScript.NextDummy;}
		else{Dummy = destScript.PreviousDummy;}
		
		
		while(Dummy != null)
		{
			Position = Dummy.transform.position;
			Rotation = Dummy.transform.eulerAngles;
			
			if(sensDeplacement){Dummy = Dummy.NextDummy;}
			else{Dummy = Dummy.PreviousDummy;}
		}
		
		transform.position = Position;
		transform.eulerAngles = Rotation;
		Arrive = true;
		vitesseTranslationMax = oldVitesseTranslationMax;
		DampingRotation = oldDampingRotation;
	}
	
	public void Accelerer()
	{
		// Both speeds return to their Start values on arrival, in Update or in TerminerTrajet.
		vitesseTranslationMax = 15;
		DampingRotation = 15;
	}
	
}
