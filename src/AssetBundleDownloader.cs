/*
 * Downloads an asset bundle through Unity's WWW cache and keeps it in a static field, so the next
 * instance of this component can unload it when it starts. LoadMap starts the DownloadMap
 * coroutine, which waits for the request to finish. On error it logs the message and passes it to
 * failEvent; otherwise it stores the bundle and calls successEvent. GetAvancement reads the shared
 * download field, so it must only be called after LoadMap has assigned it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Asset bundle downloader.
/// </summary>
public class AssetBundleDownloader : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Awake, so it points to whichever instance woke last.
	/// </summary>
	public static AssetBundleDownloader Instance; // On récupère l'instance de cette classe
	
	// Internal
	private WWW download; // Permet de chargé les données
	
	// map
	private static AssetBundle bundle; // Permet de récupérer l'asset bundle a charger
	
	// Callbacks
	public delegate void FailCallback(string error);
	public FailCallback failEvent;
	
	public delegate void SuccessCallback();
	public SuccessCallback successEvent;
	
	void Awake() {
		Instance = this; // On garde en memoire l'instance de cette classe
	}
	
	void Start () {
		if (bundle != null) { // S'il y a une map avec cet assetbundle
			// Passing true also unloads every object already loaded from this bundle, not just the
			// bundle's compressed data.
			bundle.Unload(true); // Alors on la décharge
			Destroy(bundle);
		}
		// Runs after the unload, so the assets freed by the bundle count as unused and can be
		// released here.
		Resources.UnloadUnusedAssets (); // On nettoye les assets inutiles
		System.GC.Collect (); // On passe le clean
	}
	
	/// <summary>
	/// Load a map.
	/// </summary>
	/// <param name='_URL'>
	/// the URL to reach the AssetBundle
	/// </param>
	/// <param name='_version'>
	/// a version number (anything because cached)
	/// </param>
	public void LoadMap(string _URL, int _version)
	{
		StartCoroutine(DownloadMap(_URL, _version)); // On lance la méthode de téléchargement
	}

	/// <summary>
	/// Download the bundle from given URL
	/// asynchronously.
	/// </summary>
	/// <returns>
	/// a loop (actually the function {yield}s)
	/// </returns>
	/// <param name='_URL'>
	/// the URL of the AssetBundleS to download
	/// </param>
	/// <param name='_version'>
	/// the version number of the AssetBundle requested
	/// </param>
	IEnumerator DownloadMap(string _URL, int _version) {
		
		// The URL and version together act as the cache key: the same pair reuses the cached copy,
		// and a new version forces a fresh download.
		download = WWW.LoadFromCacheOrDownload(_URL, _version);
		yield return download;
		
		if (download.error != null) {
			Debug.LogError(download.error);
			
			if(failEvent != null)
				failEvent(download.error);
		} else {
			bundle = download.assetBundle; // On récupère l'assetBundle
			if(successEvent != null)
				successEvent();					// Calls the function {successEvent} should be pointing to
		}
	}
	
	/// <summary>
	/// {get} current level of download
	/// (serves the interface)
	/// </summary>
	/// 
	/// <returns>
	/// current avancement of download (* 100)
	/// </returns>
	public float GetAvancement()
	{
		// progress runs from 0 to 1, so a half-finished download returns 50.
		return (download.progress) * 100 ; // On récupère le niveau d'avancement
	}
}
