using UnityEngine;


[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour {

	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
	public RotationAxes axes = RotationAxes.MouseXAndY;		
	
	public float sensitivityX = 15F;
	public float sensitivityY = 15F;
	
	public float minimumX = -360F;
	public float maximumX = 360F;
	
	public float minimumY = -60F;
	public float maximumY = 60F;
	
	private float rotationY = 0F;

	/// <summary>
	/// Vertical angle is kept in rotationY and clamped, so pitch cannot wrap past
	/// minimumY..maximumY.
	/// </summary>
	void Update ()
	{
		//  Capture mouse coordinates as rotation angles and adjust this 
		//  transform's rotation accordingly.
		//  (Notes: transform.localRotation is this transform's 
		//  rotation relative to its parent.
		//  An axis can be ignored by leaving sensitivity at 0 or setting the
		//  axis rotation limit extents to the same numbers.)

		if (axes == RotationAxes.MouseXAndY)
		{
			// Horizontal angle is read back from the transform each frame, so it is not clamped by
			// minimumX/maximumX.
			float rotationX  = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;
			
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			// Pitch is negated so that positive mouse Y looks up.
			transform.localEulerAngles=new Vector3(-rotationY,rotationX,0);
		}
		else if (axes == RotationAxes.MouseX)
		{
			transform.Rotate(0, (Input.GetAxis("Mouse X") * sensitivityX)	,0);
		}
		else
		{
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY,transform.localEulerAngles.y,0);
		}
	}
	
	void Start ()
	{
		// Make the rigid body not change rotation
		   if (rigidbody)
			rigidbody.freezeRotation = true;
	}
}
