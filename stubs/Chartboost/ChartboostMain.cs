// Stand-in for the ad service's entry point (ChartboostMain): logs the calls, never shows an ad.
using UnityEngine;

/// <summary>
/// Callers only go through GetInstance, so this is a plain class, not a component.
/// </summary>
public class ChartboostMain {
	
	private static ChartboostMain Instance;
	
	public static ChartboostMain GetInstance()
	{
		if (Instance == null)
			Instance = new ChartboostMain();
		return Instance;
	}
	
	// No ad is ever loaded.
	public bool pubActive = false;
	
	public void CacheDefault()
	{
		Debug.Log("Chartboost CacheDefault");
	}
	
	public void ShowDefaultInterstitial()
	{
		Debug.Log("Chartboost ShowDefaultInterstitial");
	}
}
