/// <summary>
/// DB_ Button 3d.cs
/// </summary>
using UnityEngine;

public class DB_Button_3D : MonoBehaviour {
	
	public Camera UsedCamera;
	private Vector3 min;
	private Vector3 max;
	private int fingerId = -1;
	/// <summary>
	/// clicked is the value other scripts read. constantClick marks a frame whose hit came from a
	/// touch held still.
	/// </summary>
	public bool activated = true;
	public bool activeOnStay;
	public bool activeUntilFingerUp;
	public bool clicked;
	public bool constantClick;
	public Rect pixelPosition;
	private GUIStyle style;

	void Start()
	{
		InitRectPosition();
	}
	
	private void InitRectPosition()
	{
		//Create rect from renderer bounds
		min = UsedCamera.WorldToScreenPoint(new Vector3(renderer.bounds.min.x,renderer.bounds.min.y,renderer.bounds.min.z));
		max = UsedCamera.WorldToScreenPoint(new Vector3(renderer.bounds.max.x,renderer.bounds.max.y,renderer.bounds.max.z));
		// A turned camera can project the corners the other way round.
		Vector3 coin = min;
		min = Vector3.Min(coin, max);
		max = Vector3.Max(coin, max);
	}

    // Update is called once per frame
	void Update () {
		// Cleared every frame, even when the button is inactive, so it never lasts past the frame
		// that set it.
		constantClick = false;
		if(activated)
		{
			// With activeUntilFingerUp, clicked stays true across frames until the finger that hit
			// the button ends its touch. Otherwise it is rebuilt each frame.
			if(!activeUntilFingerUp)
			{
				clicked = false;
			}
			
			foreach (Touch touch in Input.touches) {
			// Only a Began touch, or a Stationary one when activeOnStay is set, can hit the
			// button. A Moved touch never sets clicked.
			if(touch.phase == TouchPhase.Began || (touch.phase == TouchPhase.Stationary && activeOnStay)) 
			{
				Vector3 touchPos = touch.position;
				if(touchPos.x >= min.x && touchPos.x <= max.x && 
					touchPos.y >= min.y && touchPos.y <= max.y)
				{
					fingerId = touch.fingerId;
					clicked = true;
					if(touch.phase == TouchPhase.Stationary)
					{
						constantClick = true;
					}
				}
			}
			else if(touch.phase == TouchPhase.Ended && activeUntilFingerUp && touch.fingerId == fingerId)
			{
				fingerId = -1;
				clicked = false;
			}
			}
		}
	}
}
