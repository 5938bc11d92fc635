/// <summary>
/// DB_ Input manager.cs
/// </summary>
using UnityEngine;

public class DB_InputManager : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake, so a script that reads it in its own Awake gets null unless this Awake ran
	/// first.
	/// </summary>
	public static DB_InputManager Instance;
	
	public delegate void ClickEvent(Vector3 _screenPosition);

	private bool locked;

	public GameObject modeleJoystick;
	private Joystick deplacementJoystick;
	private DB_Look_Joystick lookJoystick;
	public GameObject modeleBoutonCourse;
	private DB_Button_3D boutonCourse;
	
	private int fingerId = -1;
	public int touchCount;
	public float deltaMultiTap = 0.15f;
	private float tapTimeWindow = 0;
	
	/// <summary>
	/// Per-frame values read by the movement code. Lock zeroes them and stops Update from
	/// refreshing them.
	/// </summary>
	public Vector2 deplacementPersonnage;
	public Vector2 deplacementCamera;
	public float zoom;
	public bool run;
	public ClickEvent onClick;
	public Gyroscopie gyro;
	
	void Awake()
	{
		Instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
	    Init();
	}
	
	private void Init()
	{
		InitMobile();
	}
	
	private void InitPc()
	{
	}
	
	private void InitMobile()
	{
		// Spawns the movement joystick from modeleJoystick. The look joystick must be on this same
		// GameObject, and gyro must be assigned in the inspector.
		GameObject joystick = Instantiate(modeleJoystick) as GameObject;
		deplacementJoystick = joystick.GetComponent<Joystick>();
		lookJoystick = transform.GetComponent<DB_Look_Joystick>();
		gyro.ActiveGyro();
	}
	
	void Update () 
	{
		if(!locked)
		{
			UpdateMobileInput();
		}
	}
	
	public void DesactiveGyro()
	{
		gyro.DesactiveGyro();
	}
	
	public void ActiveGyro()
	{
		gyro.ActiveGyro();
	}
	
	private void UpdateMobileInput()
	{
		deplacementPersonnage = deplacementJoystick.position;
		deplacementCamera = lookJoystick.mouvementDoigt;
		// The look joystick's vertical drag drives both camera pitch and zoom, with zoom at half
		// strength.
		zoom = lookJoystick.mouvementDoigt.y / 2;
		UpdateMobileTouch();
	}
	
	private void UpdateMobileTouch()
	{
		// The tap window counts down in seconds. A touch that begins while it is still positive
		// counts as a repeat tap.
		if(tapTimeWindow > 0) tapTimeWindow -= Time.deltaTime;
		foreach (Touch touch in Input.touches) 
        {
			if (touch.phase == TouchPhase.Began)
			{
				NewTouch(touch);
			}
		}

	}
	
	public void NewTouch(Touch _touch)
	{
		fingerId = _touch.fingerId;
		
		// Example: with deltaMultiTap 0.15, a first tap sets touchCount to 1 and opens the window.
		// A second tap 0.1 s later raises it to 2, IsDoubleTap resets it to 0, and onClick
		// receives the tap position.
		if( tapTimeWindow > 0 )
		{
			touchCount++;
			
			if(IsDoubleTap(true))
			{
				onClick(_touch.position);
			}
		}
		else
		{
			touchCount = 1;
			tapTimeWindow = deltaMultiTap;
		}
	}
	
	public bool IsDoubleTap(bool reset)
	{
		if(touchCount >= 2)
		{
			// Passing reset as true clears the count, so one double tap is reported once.
			if(reset) touchCount = 0;
			return true;
		}
		return false;
	}
	
	private void UpdatePcInput()
	{
		deplacementPersonnage = new Vector2(Input.GetAxis("Horizontal"),Input.GetAxis("Vertical"));
		deplacementCamera = new Vector2(Input.GetAxis("Mouse X"),Input.GetAxis("Mouse Y"));
		zoom = Input.GetAxis("Mouse ScrollWheel");
		UpdateMouseClick();
	}
	
	private void UpdateMouseClick()
	{
		if(Input.GetButtonDown("Fire1"))
		{
			onClick(Input.mousePosition);
		}
	}
	
	public void Lock()
	{
		locked = true;
		deplacementPersonnage = Vector2.zero;
		deplacementCamera = Vector2.zero;
		zoom = 0;
		run = false;
	}
	
	public void Unlock()
	{
		locked = false;
	}
}
