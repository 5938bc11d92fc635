/// <summary>
/// Mini plane script.cs
/// </summary>
using UnityEngine;

public class MiniPlaneScript : MonoBehaviour
{
	public Transform FPSCamera;

	void Update ()
	{
		Vector3 forward = FPSCamera.transform.forward;
		// Flattening y keeps the plane upright while it faces opposite the camera's horizontal
		// heading.
		forward.y = 0;
		
		transform.forward = -forward;
		
		
	}
}
