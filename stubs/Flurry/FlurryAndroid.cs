// Stand-in for the analytics SDK's Android binding (FlurryAndroid): every call is only logged.
using UnityEngine;

public static class FlurryAndroid {
	
	public static void onStartSession(string apiKey, bool param1, bool param2)
	{
		Debug.Log("Flurry onStartSession " + apiKey);
	}
	
	public static void setAge(int age)
	{
		Debug.Log("Flurry setAge " + age);
	}
	
	public static void logEvent(string eventName, bool timed)
	{
		Debug.Log("Flurry logEvent " + eventName);
	}
}
