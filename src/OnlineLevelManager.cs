/*
 * Drives a menu that fetches a list of online maps, lets the player pick one, downloads that map's
 * content and then loads the scene named after it. Start attaches handlers to two shared singleton
 * instances and runs a first fetch through Refresh. The handlers only set flags and the error
 * text. OnGUI reads those flags every frame to show an error, the map list, download progress or a
 * loading message.
 */
using System;
using UnityEngine;

public class OnlineLevelManager : MonoBehaviour
{
    private OnlineXMLManager XMLManager;
    private AssetBundleDownloader AssetDownloader;

    private bool xmlCorrupted;
    private string error;

    private bool xmlLoaded;
    private bool mapDownloading;
    private bool mapDownloadingFail;

    private OnlineLevelData downloadingMap;

    private Vector2 scrollPosition;
    
    void Start()
    {
        XMLManager = OnlineXMLManager.Instance;
        AssetDownloader = AssetBundleDownloader.Instance;
        // Handlers are attached before the Refresh call below, so they are in place when the first
        // fetch reports back.
        XMLManager.successEvent += new OnlineXMLManager.SuccessCallback(XMLLoadSuccess);
        XMLManager.failEvent += new OnlineXMLManager.FailCallback(XMLLoadFail);
        
        AssetDownloader.failEvent += new AssetBundleDownloader.FailCallback(LoadLevelFail);
        AssetDownloader.successEvent += new AssetBundleDownloader.SuccessCallback(LoadLevelSuccess);

        Refresh();
    }

    private void Refresh()
    {
        xmlCorrupted = false;
        error = string.Empty;

        xmlLoaded = false;

        mapDownloading = false;
        mapDownloadingFail = false;
        downloadingMap = null;
        // All flags are cleared before the fetch starts, so OnGUI shows the loading message until
        // one of the XML handlers fires.
        XMLManager.ForceDownloadXML();
    }

    private void XMLLoadSuccess()
    {
        xmlLoaded = true;
    }

    private void XMLLoadFail(string _error)
    {
        error = _error;
        xmlCorrupted = true;
    }

    private void LoadLevelSuccess()
    {
        // Runs only after a map was picked, because downloadingMap is set first in
        // StartDownloadMap; a success arriving after Refresh cleared it loads nothing.
        if (downloadingMap != null)
            Application.LoadLevel(downloadingMap.Name);
    }

    private void LoadLevelFail(string _error)
    {
        error = _error;
        mapDownloadingFail = true;
    }

    private void StartDownloadMap(OnlineLevelData _Level)
    {
        // downloadingMap is set before LoadMap so the progress and failure labels and
        // LoadLevelSuccess can read its Name.
        downloadingMap = _Level;
        mapDownloading = true;
        AssetDownloader.LoadMap(_Level.URL, _Level.Version);
    }

    void OnGUI()
    {
        // A fetch failure takes precedence, so the list stays hidden even if xmlLoaded is also
        // true.
        if (xmlCorrupted)
        {
            GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.45f, Screen.width * 0.6f, Screen.height * 0.2f),
                "Impossible de récupérer les données. Vérifiez que vous êtes bien connecté à internet. \n Error : " +
                error);
        }
        else if (xmlLoaded)
        {
            // Clicking a button starts the download during this pass, but the rest of the list is
            // still drawn until the next frame hides it.
            if (!mapDownloading)
            {
                GUI.BeginGroup(new Rect(Screen.width*0.2f, Screen.height*0.1f, Screen.width*0.6f, Screen.height*0.8f));
                scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(Screen.width*0.6f), GUILayout.Height(Screen.height*0.8f));

                for (int i = 0; i < XMLManager.onlineMaps.Count; i++)
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.Label(XMLManager.onlineMaps[i].Name);

                    if (GUILayout.Button("Start map"))
                    {
                        StartDownloadMap(XMLManager.onlineMaps[i]);
                    }
                    GUILayout.EndHorizontal();
                }

                GUILayout.EndScrollView();
                GUI.EndGroup();
            }
            else if (mapDownloadingFail)
            {
                GUI.Label(new Rect(Screen.width*0.2f, Screen.height*0.45f, Screen.width*0.6f, Screen.height*0.1f),
                    "Impossible de récupérer la map " + downloadingMap.Name +
                    ". Vérifiez que vous êtes bien connecté à internet. \n Error : " + error);
            }
            else
            {
                // The value from GetAvancement is shown with a percent sign after it.
                GUI.Label(new Rect(Screen.width * 0.2f, Screen.height * 0.45f, Screen.width * 0.6f, Screen.height * 0.1f),
                    "Loading online content : " + downloadingMap.Name + " ==> " + AssetDownloader.GetAvancement() + "%");
            }
        }
        else
        {
            GUI.Label(new Rect(Screen.width*0.35f, Screen.height*0.45f, Screen.width*0.3f, Screen.height*0.1f),
                "Loading online content...");
        }

        // The button is drawn in every state, including during a download.
        if (GUI.Button(new Rect(Screen.width*0.4f, Screen.height*0.8f, Screen.width*0.2f, Screen.height*0.1f), "Refresh"))
        {
            Refresh();
        }
    }
}
