/*
 * Camera waypoint that links to its neighbours in a chain; its renderer is hidden at start.
 */
using UnityEngine;

public class DestinationCamera : MonoBehaviour 
{
	
	public DestinationCamera NextDummy;
	public DestinationCamera PreviousDummy;
	
	void Start () 
	{
		renderer.enabled = false;
	}
	
}
