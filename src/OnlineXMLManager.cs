/*
 * Fetches an XML catalogue of online levels and turns each Level element into an OnlineLevelData
 * with a name, version and URL. ForceDownloadXML makes a plain request and falls back to the
 * cached copy on network error. CacheDownloadXML goes straight to the cache with a fixed version.
 * Both paths share the download field and end in ReadXMLFromWWW, which rebuilds onlineMaps and
 * then calls successEvent. Parse errors are caught by the coroutines and passed to failEvent.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// OnlineLevel data container
/// </summary>
public class OnlineLevelData
{
	public string Name;
	public int Version;
	public string URL;
	
	public OnlineLevelData(string _name, string _version, string _url)
	{
		Name = _name;
		// Non-numeric or out-of-range text makes int.Parse throw; the exception reaches the catch
		// in the calling coroutine and is reported through failEvent.
		Version = int.Parse(_version);
		URL = _url;
	}
}

/// <summary>
/// Online XM manager.
/// </summary>
public class OnlineXMLManager : MonoBehaviour {
		
	public static OnlineXMLManager Instance; // On récupère l'instance de cette classe
	
	// Internal
	private string URLXML = "http://www.levels-host.example/apps/XFPaintball/OnlineLevelsMarchage.xml"; // On lance l'URL du xml
	/// <summary>
	/// Shared by both coroutines; whichever request was started last is the one ReadXMLFromWWW
	/// parses.
	/// </summary>
	private WWW download; // On gère le téléchargement
	public List<OnlineLevelData> onlineMaps = new List<OnlineLevelData>(); // On créé une instance de la liste OnlineLevelData
	
	// Callbacks
	public delegate void FailCallback(string error);
	public FailCallback failEvent;
	
	public delegate void SuccessCallback();
	public SuccessCallback successEvent;
	
	void Awake() {
		Instance = this; // On garde en memoire l'instance de cette classe
	}
	
	/// <summary>
	/// Forces the download XML file "online level marchage", in case
	/// it has changed.
	/// </summary>
	public void ForceDownloadXML()
	{
		StartCoroutine(LoadDownloadXML());
	}
	/// <summary>
	/// Forces the download XML file if it has changed
	/// </summary>
	/// <returns>
	/// an IEnumerator from {yield}
	/// (should be an synchrone HTTP GET but it's coroutine instead)
	/// </returns>
	IEnumerator LoadDownloadXML() {
		
		download = new WWW(URLXML); //On lance la demande du xml
		yield return download;	//On attend que la réponse revienne
		
		if (download.error != null) { // Si on rencontre une erreur
			// The cached path reports its own failure or success, so this branch does not call
			// failEvent itself.
			StartCoroutine(LoadFromCacheOrDownloadXML()); // Alors on chargera le xml que il y en aurait en cache
			Debug.LogError(download.error); // On affiche l'erreur
		}
		else { // Sinon on lit les données
			// A catalogue that does not parse is reported as a failure.
			try { ReadXMLFromWWW(); } catch (Exception e) { if(failEvent != null) failEvent(e.Message); }
		}
	}
	
	/// <summary>
	/// Downloads and caches the online_level_marchage (if not cached)
	/// </summary>
	public void CacheDownloadXML()
	{
		StartCoroutine(LoadFromCacheOrDownloadXML());
	}

	/// <summary>
	/// Loads data from cache or download,
	/// that's the coroutine being called and {yielded} from
	/// CacheDownloadXML()
	/// </summary>
	/// <returns>
	/// the loop (actually the function is {yield}ing)
	/// </returns>
	IEnumerator LoadFromCacheOrDownloadXML() {
		// The cached copy is reused as long as this version stays the same; changing the number
		// forces a new download.
		download = WWW.LoadFromCacheOrDownload(URLXML, 5); // On met la version a 5 pour limiter les cas d'erreurs
		yield return download;
		
		// A null body is treated the same as a transport error.
		if (download.error != null || download.text == null) { // Si le fichier est corrompu
			Debug.LogError(download.error);
			if(failEvent != null)
				failEvent(download.error);
		} else { // Sinon on lit les données
			try { ReadXMLFromWWW(); } catch (Exception e) { if(failEvent != null) failEvent(e.Message); }
		}
	}
	
	
	/// <summary>
	/// Reads xml file from WWW.
	/// </summary>
	void ReadXMLFromWWW() {
		XmlDocument _XMLdoc = new XmlDocument(); // On créé l'instance
		// With no resolver, external DTDs and entities referenced by the downloaded text are not
		// fetched.
		_XMLdoc.XmlResolver = null;
		_XMLdoc.LoadXml(download.text); // On charge le document
		
		// A new list rather than a cleared one, so callers holding the previous list keep the old
		// entries. If parsing throws partway, this field is left with only the levels read so far.
		onlineMaps = new List<OnlineLevelData>(); // On créé la liste des niveaux
	
		// On saisi et lit tous les levels les uns au dessus des autres
        XmlNodeList _LevelList = _XMLdoc.GetElementsByTagName("Level"); // On récupère la liste des niveaux
        for (int i = 0; i<_LevelList.Count; i++) // Pour chaque niveau
        { 
             XmlNode _levelNode = _LevelList[i]; // On récupère l'information contenu dans le {Level}
             // A Level missing one of these attributes yields a null node here, which throws and
             // stops the loop before successEvent runs.
             OnlineLevelData _level = new OnlineLevelData(_levelNode.Attributes["Name"].Value, _levelNode.Attributes["Version"].Value, _levelNode.Attributes["URL"].Value); // On crée un élément de la classe OnlineLevelData
             onlineMaps.Add(_level); // On ajoute le niveau a la liste des niveaux
        }
		
		// Reached only after every Level has been parsed, so listeners always see the complete
		// list.
		if(successEvent != null)	// If needed,
			successEvent();			// Calls the function pointed by {successEvent}
	}
}
