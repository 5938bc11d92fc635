/// <summary>
/// Navmesh agent_ player.cs
/// </summary>
using UnityEngine;

public class NavMeshAgent_Player : MonoBehaviour
{
	private NavMeshAgent _NavAgent;
	private DB_InputManager _Inputs;
	private Camera FPSCamera;
	private AudioListener FPSAudio;
	
	private bool activated;
	
	public string paramsFPS = "------- FPS -------";
	public float vitesseFPS = 5.0f;
	public float vitesseRotationX = 2.0f;
	public float vitesseRotationY = 10;
	public float ecartCamMax = 50.0f;
	
	public string paramsCam = "------- HauteurCam -------";
	public float hauteurDebout = 1.8f;
	public float hauteurGenoux = 0.9f;
	public float hauteurCouche = 0.3f;
	public float hauteurMax = 3;
	public float vitesseVariationHauteur = 0.5f;
	public float hauteurMin;
	
	private float hauteurActuelle;
	
	void Awake()
	{
		_NavAgent = transform.GetComponent<NavMeshAgent>();
		_Inputs = DB_InputManager.Instance;
		// Needs a scene object named VueJoueur that has a camera and an AudioListener. Its parent
		// is the transform moved for position and height.
		FPSCamera = GameObject.Find("VueJoueur").camera;
		FPSAudio = FPSCamera.GetComponent<AudioListener>();

		// Starts with FPS mode off, which also locks the gyro, and with the camera at standing
		// height.
		DesactiveFPSMode();
		PositionnementDebout();
		// After one second, baseOffset is set to the negative of the object's current height, and
		// standing height is applied again.
		Invoke("InitBaseOffset",1f);
	}
	
	private void InitBaseOffset()
	{
		_NavAgent.baseOffset = -transform.position.y;
		PositionnementDebout();
	}
	
	public void GoToDestination(Vector3 _destination)
	{
		_NavAgent.SetDestination(_destination);
	}
	
	public Camera GetFPSCamera()
	{
		return FPSCamera;
	}
	// Update is called once per frame
	void Update () 
	{
		// The camera parent follows the player on x and z every frame, even outside FPS mode,
		// while keeping the height that SetCameraAltitude set.
		Vector3 fPSCamPosition = transform.position;
		fPSCamPosition.y = FPSCamera.transform.parent.position.y;
		FPSCamera.transform.parent.position = fPSCamPosition; 
		if(activated)
		{	
			UpdateFPSMouvements();
			UpdateFPSCamera();
			Vector3 forward = FPSCamera.transform.forward;
			forward.y = 0;
			// Turns the body to the camera's flattened heading, so the agent faces where the
			// player looks.
			transform.forward = forward;
		}
	}
	
	private void UpdateFPSMouvements()
	{
		if(_Inputs.deplacementPersonnage.magnitude > 0)
		{
			// Joystick input cancels any path set by GoToDestination and moves the agent directly.
			// Example: input (0, 1), vitesseFPS 5 and a 0.02 s frame move 0.1 units along the
			// camera's forward.
			_NavAgent.ResetPath();
			Vector3 forward = FPSCamera.transform.forward;
			Vector3 right = FPSCamera.transform.right;
			
			Vector3 deplacement = (forward * _Inputs.deplacementPersonnage.y + right * _Inputs.deplacementPersonnage.x) 
				* vitesseFPS * Time.deltaTime;
			_NavAgent.Move(deplacement);
		}
	}
	
	private void UpdateFPSCamera()
	{
		// While the gyro drives the camera, joystick look is ignored. Yaw turns around world up,
		// and pitch turns around the camera's own right axis.
		if(!_Inputs.gyro.IsGyroActive())
		{
			FPSCamera.transform.RotateAround(Vector3.up, _Inputs.deplacementCamera.x * vitesseRotationY * Time.deltaTime);
			FPSCamera.transform.RotateAround(FPSCamera.transform.right, -_Inputs.deplacementCamera.y * vitesseRotationX * Time.deltaTime);
		}
		
	}
	
	public static float ClampAngle(float angle, float min, float max) 
	{
        // Wraps the angle at most once below -360 or above 360 before clamping. Example: 370 with
        // a range of -80 to 80 becomes 10.
        if(angle < -360f)
        angle += 360f;
        
        if(angle > 360f)
        angle -= 360f;
                
        return Mathf.Clamp(angle, min, max);
    }
	
	public void ActiveFPSMode()
	{
		activated = true;
		FPSCamera.enabled = true;
		FPSAudio.enabled = true;
		_Inputs.gyro.Unlock();
	}
	
	public void DesactiveFPSMode()
	{
		activated = false;
		FPSCamera.enabled = false;
		FPSAudio.enabled = false;
		_Inputs.gyro.Lock();
	}
	
	public void SetCameraAltitude(float _altitude)
	{
		// The altitude is the absolute world y of the camera parent, clamped between hauteurMin
		// and hauteurMax.
		_altitude = Mathf.Clamp(_altitude,hauteurMin, hauteurMax);
		hauteurActuelle = _altitude;
		
		Vector3 camPosition = FPSCamera.transform.parent.position; 
		camPosition.y = _altitude;
		FPSCamera.transform.parent.position = camPosition;
	}
	
	public void RotateAroundY(float _angle)
	{
		transform.Rotate(new Vector3(0,_angle,0));
	}
	
	public void ResetRotation()
	{
	}
	
	public void PositionnementDebout()
	{
		SetCameraAltitude(hauteurDebout);
	}
	
	public void PositionnementGenoux()
	{
		SetCameraAltitude(hauteurGenoux);
	}
	
	public void PositionnementCouche()
	{
		SetCameraAltitude(hauteurCouche);
	}
	
	public void MonterCamera()
	{
		// Meant to be called every frame while held. With a speed of 0.5, each second of holding
		// raises the camera by 0.5.
		SetCameraAltitude(hauteurActuelle + vitesseVariationHauteur * Time.deltaTime);
	}
	
	public void DescendreCamera()
	{
		SetCameraAltitude(hauteurActuelle - vitesseVariationHauteur * Time.deltaTime);
	}
	
	public float GetHauteurActuelle(bool enPieds)
	{
		if(enPieds)
		{
			// Converts metres to feet, for example 1.8 * 100 / 30.48 is about 5.91.
			return hauteurActuelle * 100 / 30.48f;
		}
		else
		{
			return hauteurActuelle;
		}
	}
}
