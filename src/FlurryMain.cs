/*
 * Creates a persistent analytics object from a prefab on first use. It forwards session start, age
 * and event logging to FlurryAndroid.
 */
using UnityEngine;

public class FlurryMain : MonoBehaviour {
	
	#region ClasseSingleton
	
	private static FlurryMain Instance;
	public static FlurryMain	GetInstance()
	{
		if (Instance == null)
		{
			Instance = ((Instantiate(Resources.Load("Prefabs/Flurry/FlurryConnect")) as GameObject).GetComponent<FlurryMain>());
		}
		
		return Instance;
	}
	
	#endregion
	
	public string flurrySessionID = "YOUR_FLURRY_API_KEY";

	
	void Start () {	
			
		// The object is kept across scene loads so that the session started below stays with a
		// single instance.
		DontDestroyOnLoad (this.gameObject);
    	
		FlurryAndroid.onStartSession(flurrySessionID, false, false);					
       
	}
	
	public void SetAge( int _age)
	{
		  FlurryAndroid.setAge(_age);					
	}
	
	public void SetGenre( string _genre)
	{
	}
	
	public void LogEvent( string _Event)
	{
		  FlurryAndroid.logEvent(_Event, false);					
	}
}
