/// <summary>
/// Gyroscopie.cs
/// </summary>
using UnityEngine;

public class Gyroscopie : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the most recently woken instance.
	/// </summary>
	public static Gyroscopie Instance;
	
	private Gyroscope gyro;
	private Quaternion rotFix;
	private bool gyroActive = false;
	private bool isGyroAvailable = false;
	private bool lockGyro = false;
	
	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () {
	}
	
	public void ActiveGyro()
	{
		isGyroAvailable = SystemInfo.supportsGyroscope;
		if(isGyroAvailable)
		{
			gyro = Input.gyro;
			gyro.enabled = true;
			// Correction applied after the device attitude every frame. ActiveGyro also turns the
			// parent to (90, 90, 0), so this object needs a parent.
			rotFix = new Quaternion(0,0,1,0);
			transform.parent.transform.eulerAngles = new Vector3(90,90,0);
							
			gyroActive = true;
		}
	}
	
	public void DesactiveGyro()
	{
		gyroActive = false;
	}
	
	public bool IsGyroActive()
	{
		return gyroActive;
	}
	
	public void Lock()
	{
		lockGyro = true;
	}
	
	public void Unlock()
	{
		lockGyro = false;
	}
	
	// Update is called once per frame
	void Update () {
		// The rotation follows the sensor only while the gyro is active on a device that supports
		// it and is not locked. DesactiveGyro and Lock both leave the last rotation in place.
		if(gyroActive && isGyroAvailable && !lockGyro)
		{
			transform.localRotation = gyro.attitude * rotFix;
		}
	}
}
