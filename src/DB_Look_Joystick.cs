/// <summary>
/// DB_ Look joystick.cs
/// </summary>
using UnityEngine;

public class DB_Look_Joystick : MonoBehaviour {
	
	public Vector2 mouvementDoigt;
	private bool activated;
	public Rect touchZone;
	public Vector2 sensibility;
	private int fingerId = -1;
	public int touchCount;
	public float deltaMultiTap = 0.15f;
	private float tapTimeWindow = 0;
	
	void Start()
	{
		// touchZone is set in the inspector as screen fractions and converted to pixels once here.
		// Example: (0.5, 0, 0.5, 1) on a 1000x500 screen becomes x 500, width 500, height 500.
		touchZone = new Rect(Screen.width * touchZone.xMin, Screen.height * touchZone.yMin,
		    Screen.width * touchZone.width, Screen.height * touchZone.height);
		Activate();
	}
	
	public void Activate()
	{
		activated = true;
	}
	
	public void Desactivate()
	{
		activated = false;
		mouvementDoigt = Vector2.zero;
		touchCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(activated)
		{
			if(tapTimeWindow > 0) tapTimeWindow -= Time.deltaTime;
			// Reset every frame, so it holds only this frame's movement. When several touches are
			// in the zone, the last one wins.
			mouvementDoigt = Vector2.zero;
			
			
			for(int i = 0; i < Input.touches.Length; i++) 
	        {
				// Touches that MarchageGUI reports as lying over its GUI are skipped.
				if(!MarchageGUI.Instance.IsThereGUIAtScreenPos(Input.touches[i].position))
				{
					if(Input.touches[i].phase == TouchPhase.Began || Input.touches[i].phase == TouchPhase.Moved)
					{
						if(touchZone.Contains(Input.touches[i].position))
						{
							float deltaPosX = 0;
							float deltaPosY = 0;
							
							// A zero deltaTime leaves the movement at zero instead of using
							// deltaPosition.
							if(Input.touches[i].deltaTime > 0)
							{
								deltaPosX = Input.touches[i].deltaPosition.x;
								deltaPosY = Input.touches[i].deltaPosition.y;
							}
							
							// sensibility scales the pixel delta on each axis. Example: a 10 px
							// drag with sensibility.x 0.2 gives 2.
							mouvementDoigt.x = deltaPosX * sensibility.x;
							mouvementDoigt.y = deltaPosY * sensibility.y;
							
							if(Input.touches[i].phase == TouchPhase.Began)
							{
								NewTouch(Input.touches[i]);
							}
						}
					}
				}
				else
				{
					Debug.Log("GUI !!!");
				}
         	}
		}
	}
	
	public void NewTouch(Touch _touch)
	{
		fingerId = _touch.fingerId;
		
		// Same multi-tap counting as the input manager but with no callback; callers poll
		// IsDoubleTap.
		if( tapTimeWindow > 0 )
		{
			touchCount++;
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
			if(reset) touchCount = 0;
			return true;
		}
		return false;
	}
}
