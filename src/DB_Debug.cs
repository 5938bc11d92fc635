/// <summary>
/// DB_ Debug.cs
/// </summary>
using UnityEngine;

public class DB_Debug : MonoBehaviour {
	public enum DebugMode
	{
		NoDebug,
		UnityDebug,
		DBDebug,
		FullDebug
	}
	
	public enum DebugGuiMode
	{
		NoGUI,
		Label,
		ScrollView
	}
	
	/// <summary>
	/// Created on first use by GetInstance and cleared in OnDestroy, so the next log after
	/// destruction loads a new prefab.
	/// </summary>
	private static DB_Debug Instance;
	
	/// <summary>
	/// This and the other header strings are inspector labels that the code never reads.
	/// </summary>
	public string logParameters = "------- Log Parameters -------";
	public DebugMode mode = DebugMode.FullDebug;
	
	public string debugGui = "------- Debug GUI -------";
	public DebugGuiMode GuiMode = DebugGuiMode.ScrollView;
	public Rect debugArea = new Rect(0f,0f,0.3f,0.3f);
	public Color couleur = Color.red;
	
	private Vector2 scrollPosition;
	
	public string values = "------- Values -------";
	/// <summary>
	/// Once the log text grows past this many characters, AddElement cuts it to its first 1000,
	/// which are the newest entries.
	/// </summary>
	public int stringSizeLimit = 5000;
	private string longString;

	public string frameRate = "------- Frame rate -------";
	public bool showFPS = true;
	public Vector2 fpsPosition = new Vector2(0.01f,0.95f);
	public float updateInterval = 1;

	
	private float lastInterval;
	private float frames = 0;
	private float fps;
	
	private static DB_Debug GetInstance()
	{
		if(Instance == null)
		{
			// Loads the debug prefab from Resources. The object it creates must carry a DB_Debug
			// component.
			GameObject obj = Instantiate(Resources.Load("Prefabs/Generic/_Debug")) as GameObject;
			Instance = obj.GetComponent<DB_Debug>();
			// Starting text of the on-screen log; each new entry is placed above it.
			Instance.longString = "Init";
		}
		return Instance;
	}
	
	public static void AddLog(string _log)
	{
		DB_Debug instance = GetInstance();
		// DBDebug writes only to the on-screen text, UnityDebug only to the console, FullDebug to
		// both and NoDebug to neither.
		if(instance.mode == DebugMode.DBDebug || instance.mode == DebugMode.FullDebug)
		{
			//Write the string in
			instance.AddElement("Log - "+ UnityEngine.Time.timeSinceLevelLoad + " : " + _log);
		}
		
		if(instance.mode == DebugMode.UnityDebug || instance.mode == DebugMode.FullDebug)
		{
			//Write in debug console
			Debug.Log(_log);
		}
	}
	
	public static void AddLogError(string _log)
	{
		DB_Debug instance = GetInstance();
		if(instance.mode == DebugMode.DBDebug || instance.mode == DebugMode.FullDebug)
		{
			//Write the string in
			instance.AddElement("Error - "+ UnityEngine.Time.timeSinceLevelLoad + " : " + _log);
		}
		
		if(instance.mode == DebugMode.UnityDebug || instance.mode == DebugMode.FullDebug)
		{
			//Write in debug console
			Debug.LogError(_log);
		}
	}
	
	private void AddElement(string _log)
	{
			// The newest entry goes first. Example: with a limit of 5000, a string that reaches
			// 5003 characters is cut to its first 1000, which keeps the most recent lines.
			longString = _log + "\n" + longString;
			
			if(longString.Length > stringSizeLimit)
			{
				longString = longString.Substring(0,1000);
			}
	}
	
	// Use this for initialization
	void Start () 
	{
	    lastInterval = Time.realtimeSinceStartup;
	    frames = 0;
	}

    // Update is called once per frame
	void Update () 
	{
		//estimate FPS
        ++frames;
        // Uses realtimeSinceStartup, so the rate ignores the time scale. Example: 45 frames over
        // 1.5 seconds gives 30 fps, and then the frame count and the interval start reset.
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {
          	fps = frames / (timeNow - lastInterval);
	          frames = 0;
	          lastInterval = timeNow;
        }
	}
	
	void OnGUI()
	{
		GUI.color = couleur;
		// debugArea is a fraction of the screen. With the default 0.3 x 0.3 on a 1000x500 screen,
		// the log fills 300x150 pixels at the top-left.
		if(GuiMode == DebugGuiMode.Label || GuiMode == DebugGuiMode.ScrollView)
		{
			if(mode == DebugMode.DBDebug || mode == DebugMode.FullDebug)
			{
				if(GuiMode == DebugGuiMode.Label)
				{
					GUI.Label(new Rect(Screen.width * debugArea.x,Screen.height * debugArea.y,Screen.width * debugArea.width,Screen.height * debugArea.height),longString);
				}
				else
				{
					GUILayout.BeginArea (new Rect (Screen.width * debugArea.x, Screen.height * debugArea.y, Screen.width * debugArea.width, Screen.height * debugArea.height));
					// The scroll view is one percent of the screen smaller than the area on each
					// axis. scrollPosition is kept between frames, so the user's scrolling
					// persists.
					scrollPosition = GUILayout.BeginScrollView (scrollPosition, GUILayout.Width (Screen.width * (debugArea.width - 0.01f)), GUILayout.Height (Screen.height * (debugArea.height - 0.01f)));
					GUILayout.Label (longString);
					GUILayout.EndScrollView ();
					GUILayout.EndArea ();
				}
			}
		}
		
        // The FPS label is red whatever couleur is, and sits in a fixed 100x20 pixel box placed at
        // fpsPosition's screen fractions.
        GUI.color = Color.red;
	    if(showFPS)
	    GUI.Label(new Rect(Screen.width * fpsPosition.x, Screen.height * fpsPosition.y, 100, 20), fps.ToString("f2"));
	}
	
	void OnDestroy()
	{
		Instance = null;
	}
	
}
