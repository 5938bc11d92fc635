/// <summary>
/// DB_ Button GUI.cs
/// </summary>
using UnityEngine;
using System;

public class DB_3DGUI_Button : MonoBehaviour {
	
	/// <summary>
	/// Stays false until InitRectPosition or Activate runs, so Update and OnGUI do nothing before
	/// then.
	/// </summary>
	private bool activated = false;
	private Camera GUICam;
	/// <summary>
	/// Screen-pixel corners of the hit rectangle that OnButton tests against; InitRectPosition
	/// fills them.
	/// </summary>
	private Vector3 min;
	private Vector3 max;
	
	/// <summary>
	/// Finger that last fired Call; when that finger's touch is Canceled or Ended, startClickTime
	/// is cleared.
	/// </summary>
	private int fingerID = -1;
	
	/// <summary>
	/// clicked is rebuilt every frame, and lastClickedState keeps the previous frame's value, so
	/// Call swaps the texture only on the first frame of a press.
	/// </summary>
	private bool clicked = false;
	private bool lastClickedState = false;
	public GameObject itemToCall;
	public string functionToCall;
	public string paramsToSend;
	public bool clickContinue;
	/// <summary>
	/// Seconds, measured on Time.fixedTime, that a held touch must wait after it began before Call
	/// fires for it.
	/// </summary>
	public float continueInterval = 0.15f;
	
	private float startClickTime;
	
	public bool changeTextureOnClick;
	private bool clickedTextureActive;
	private Texture initialTexture;
	public Texture clickedTexture;
	public float dureeClickedTexture = 0.1f;
	
	public bool modeGUI = false;
	public Rect GUIPosition;
	private GUIStyle styleGUI;
	public Vector2 scale = new Vector2(1 ,1);
	public float rotation = 0;

	// Use this for initialization
	void Start () 
	{
		GUICam = MarchageGUI.Instance.GetGUICamera();
		// Kept so ChangeToInitialTexture can put it back after the clicked texture has been shown.
		initialTexture = renderer.material.mainTexture;
	}
	
	/// <summary>
	/// Initializes the rect position.
	/// </summary>
	public void InitRectPosition(bool _modeGUI = false)
	{
		modeGUI = _modeGUI;
		activated = true;
		
		// In 3D mode the rectangle comes from projecting the renderer bounds through GUICam, so
		// Start must have run first. In GUI mode GUIPosition holds screen fractions and y is
		// flipped, because GUI rects count from the top while touch positions count from the
		// bottom.
		if(!modeGUI)
		{
			min = GUICam.WorldToScreenPoint(renderer.bounds.min);
			max = GUICam.WorldToScreenPoint(renderer.bounds.max);
		}
		else
		{
			styleGUI = new GUIStyle();
			styleGUI.normal.background = (Texture2D)transform.renderer.material.mainTexture;
			// Example: on a 1000x500 screen with xMin 0.1, yMin 0.2 and width 0.3, min.x is 100,
			// max.x is 400 and max.y is 500 - 100 = 400. The height fraction is scaled by
			// Screen.width here and in OnGUI.
			min = new Vector3(GUIPosition.xMin * Screen.width,Screen.height - (GUIPosition.yMin * Screen.height + GUIPosition.height * Screen.width),0);
			max = new Vector3((GUIPosition.xMin + GUIPosition.width) * Screen.width,Screen.height - GUIPosition.yMin * Screen.height,0);
		}
	}
	
	public void Activate()
	{
		activated = true;
		gameObject.SetActive(true);
	}
	
	public void Desactivate()
	{
		activated = false;
		gameObject.SetActive(false);
	}
	
	void OnGUI()
	{
		if(activated && modeGUI)
		{
			// The pivot is the rectangle's centre in GUI pixels, so scale and rotation act around
			// the button's middle. These calls change GUI.matrix for the rest of this OnGUI call.
			Vector2 pivot = new Vector2((GUIPosition.x + GUIPosition.width/2) * Screen.width,GUIPosition.y * Screen.height + GUIPosition.height * Screen.width / 2);
			if(scale != new Vector2(1,1))
			{
				GUIUtility.ScaleAroundPivot(scale,pivot);
			}
			
			if(rotation != 0)
			{
				GUIUtility.RotateAroundPivot(rotation,pivot);
			}
			
			GUI.Label(new Rect(GUIPosition.x * Screen.width,GUIPosition.y * Screen.height,GUIPosition.width * Screen.width,GUIPosition.height * Screen.width),string.Empty,styleGUI);
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if(activated)
		{
			lastClickedState = clicked;
			clicked = false;
			
			foreach (Touch touch in Input.touches)
			{
				// A touch that has just begun always counts. With clickContinue, a finger that is
				// held still or moving counts too.
				if(touch.phase == TouchPhase.Began || (clickContinue && (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)))
				{
					if(OnButton(touch.position))
					{
						clicked = true;
						// A Began touch starts the timer. A held touch returns early until
						// continueInterval has passed since that start, and the early return also
						// skips the remaining touches and the texture check for this frame.
						if(touch.phase == TouchPhase.Began)
						{
							startClickTime = Time.fixedTime;
						}
						else if(startClickTime + continueInterval > Time.fixedTime)
						{
							return;
						}
						Call();
						fingerID = touch.fingerId;
					}
				}
				else if(touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
				{
					if(touch.fingerId == fingerID)
					{
						startClickTime = -1;
					}
				}
			}
			
			// Once no touch is on the button, the initial texture comes back after
			// dureeClickedTexture seconds. The flag is cleared first, so the Invoke is scheduled
			// only once.
			if(!clicked && clickedTextureActive)
			{
				clickedTextureActive = false;
				Invoke("ChangeToInitialTexture",dureeClickedTexture);
			}
		}
		
	}
	
	public void Call()
	{
		// The texture swaps only on the first frame of a press, not on the repeated calls made
		// while the finger is held.
		if(!lastClickedState)
		{
			ChangeToClickedTexture();
		}
		if(itemToCall != null)
		{
			if(functionToCall != String.Empty)
			{
               	// With DontRequireReceiver, a missing method on itemToCall is ignored. A non-empty
               	// paramsToSend is passed as the single string argument.
               	if(paramsToSend != String.Empty)
				{
					itemToCall.SendMessage(functionToCall,paramsToSend,SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					itemToCall.SendMessage(functionToCall,SendMessageOptions.DontRequireReceiver);
				}
			}
			else
			{
				Debug.Log("No function to call on "+transform.name);
			}
		}
		else
		{
			Debug.Log("No item to call on "+transform.name);
		}
	}
	
	private void ChangeToClickedTexture()
	{
		if(changeTextureOnClick && clickedTexture != null)
		{
			// In GUI mode the texture lives in styleGUI, which exists only after
			// InitRectPosition(true).
			if(modeGUI)
			{
				styleGUI.normal.background = (Texture2D)clickedTexture;
			}
			else
			{
				renderer.material.mainTexture = clickedTexture;
			}
			clickedTextureActive = true;
		}
	}
	
	private void ChangeToInitialTexture()
	{
		if(modeGUI)
		{
			styleGUI.normal.background = (Texture2D)initialTexture;
		}
		else
		{
			renderer.material.mainTexture = initialTexture;
		}
		clickedTextureActive = false;
	}
	
	public bool OnButton(Vector2 _position)
	{
		// The test is inclusive on all four edges.
		if(_position.x >= min.x && _position.x <= max.x &&
			_position.y >= min.y && _position.y <= max.y)
		{
			return true;
		}
		return false;
	}
}
