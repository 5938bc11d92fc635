/*
 * Drives a touch-controlled first-person player. Update turns the body in yaw and the child camera
 * in pitch from the finger drag in DeplacementDoigt. FixedUpdate moves the player through a
 * CharacterController using a spawned on-screen joystick, with run, crouch, aim and slide states
 * changing the speed. Both only act while the match is running, the joystick is shown, no dialogue
 * is playing and the player is not dead. InitMainPlayer must supply the player script for the
 * joystick visibility logic, and Detruire tears down the joystick, that player object and this
 * one.
 */
using UnityEngine;
public class MouseLookTactil : MonoBehaviour {

	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
	public RotationAxes axes = RotationAxes.MouseXAndY;		
	private GameObject Parent;
	
	public Vector2 ActualPosition;
	public Vector2 OldPosition;
	public Vector2 DeplacementDoigt;
	
	public float	VitesseRotationSouris =2;
	
	public GameObject	cameraJoueur;
	
	public float sensitivityX = 15F;
	public float sensitivityY = 15F;
	
	public float minimumX = -360F;
	public float maximumX = 360F;
	
	public float minimumY = -60F;
	public float maximumY = 60F;
	
	public float VitesseDeplacementMax	=200;
	public float Acceleration			=100;
	public float VitesseInitiale		=100;	
	public float VitesseActuelle;
	
	
	private bool			FirstContact;
	
	private float			rotationY = 0F;
	
	public bool 			dead;
	public bool 			Run;
	public bool				Accroupi;
	public bool				Deraper;
	public bool				Grounded;
	public bool				Aim;
	private Vector3			OldDirection;
	
	public GameObject modeleJoystick;
	public GameObject modeleFondJoystick;
	private GameObject fondJoystick;
    public Joystick myJoystick;	
	
	public GameObject modeleJoystickTir;
    public Joystick myJoystickTir;	
	
	public MainScriptPartie MainScript;
	private MainPlayerTactil MainPlayer;
	
	void Start () 
	{
		// Make the rigid body not change rotation
		if (rigidbody)
			rigidbody.freezeRotation = true;
		
		Parent = GameObject.Find("First Person Controller");
		
		GameObject tempJoyDeplacement =  Instantiate(modeleJoystick) as GameObject;
		myJoystick = tempJoyDeplacement.GetComponent<Joystick>();
		
		cameraJoueur= transform.FindChild("MainCamera").gameObject;
	}
	
	public void InitMainPlayer(MainPlayerTactil script)
	{
		MainPlayer = script;
	}
	
	void FixedUpdate()
	{
		if(MainPlayer != null && myJoystick != null && myJoystick.fondJoystick != null)
		{
			bool displayJoy = false;
			// With blinking on, the joystick shows only during the visible phase; otherwise
			// showJoystick alone decides.
			if(!MainPlayer.ClignotementJoystick || (MainPlayer.ClignotementJoystick && MainPlayer.visible))
	      	{
	          
				if(MainPlayer.showJoystick)
				{
					displayJoy = true;
				}
			}
			
			myJoystick.fondJoystick.guiTexture.enabled = displayJoy;
		}
		if(MainScript.partieLancee && MainScript.joueur.showJoystick&& !MainScript.joueur.DialogueActing && !dead)
		{
			GestionDeplacement();
		}
	}
	
	void Update () 
	{
		if(MainScript.partieLancee && MainScript.joueur.showJoystick&& !MainScript.joueur.DialogueActing && !dead)
		{
		GestionRotation();
		}
		
	}
	
	private void GestionRotation()
	{
			float deplacementX = DeplacementDoigt.x;
			float deplacementY = DeplacementDoigt.y;
			
		// Aiming cuts the turn speed to a fifth.
		float Coef= 1;
		if(Aim)
		{
			Coef = 0.2f;
		}
		
			
			// Per-frame turn is drag × sensitivity × Coef × deltaTime × 10. For example, a drag of
			// 1, sensitivity 15 and a 0.02 s frame give 3 degrees.
			float rotationX  = transform.localEulerAngles.y + deplacementX *sensitivityX*Coef*Time.deltaTime*100/10;
			
			transform.localEulerAngles = new Vector3(0,rotationX,0);
			
			// Pitch is kept in its own field and clamped, so it never wraps through 360 the way
			// Euler angles read back from the transform would.
			rotationY -= deplacementY*sensitivityY*Coef*Time.deltaTime*100/10;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			cameraJoueur.transform.localEulerAngles = new Vector3(rotationY,0,0);
		
	}
	
	private void GestionDeplacement()
	{
		
		Vector3 direction = Vector3.zero;
		// In the editor, the Z, S, Q and D keys replace joystick input and overwrite whatever the
		// joystick set.
		if(Application.isEditor)
		{
			myJoystick.position = new Vector2(0,0);
			if(Input.GetKey(KeyCode.Z)){myJoystick.position.y = 1;}
			else if(Input.GetKey(KeyCode.S)){myJoystick.position.y= -1;}
			
			if(Input.GetKey(KeyCode.Q)){myJoystick.position.x = -1;}
			else if(Input.GetKey(KeyCode.D)){myJoystick.position.x= 1;}
	
		}
		
		// Running always goes straight forward and ignores the joystick direction.
		if(Run)
		{
			direction = transform.forward;
		}
		else
		{
			direction = myJoystick.position.x * transform.right + myJoystick.position.y * transform.forward;	
		}
		
				
		if (Deraper)
		{
			direction *=2;
			// Sliding sets three times the initial speed, and it is the only state exempt from the
			// cap below.
			VitesseActuelle = VitesseInitiale*3;
		}
		else
		{
			if (Run && !Accroupi){
				// Run speed grows by Acceleration each fixed step until it is capped at
				// VitesseDeplacementMax.
				VitesseActuelle +=Acceleration;
			}else
			{
				VitesseActuelle = VitesseInitiale*Mathf.Min(1,myJoystick.position.magnitude);
			}
		}
		
		if (VitesseActuelle>VitesseDeplacementMax && !Deraper)
		{VitesseActuelle=VitesseDeplacementMax;}
		
		if(Accroupi || Aim)
		{
			if(!Deraper)
			{
				// Crouching or aiming scales the speed by stick tilt again and halves it. For
				// example, an initial speed of 100 and a tilt of 0.5 give 50, then 12.5.
				VitesseActuelle =  VitesseActuelle*Mathf.Min(1,myJoystick.position.magnitude)/2;
			}
		}
		
		// The direction is normalized, so VitesseActuelle alone sets the speed. SimpleMove applies
		// gravity and returns whether the controller is grounded.
		Grounded = gameObject.GetComponent<CharacterController>().SimpleMove(direction.normalized*VitesseActuelle);
		
		OldDirection =direction;
	}
	
	
	
	public void Detruire()
	{
		myJoystick.Destroy();
		Destroy(MainPlayer.gameObject);
		
		Destroy(gameObject);
	}
	
	
}
