/*
 * Serializable record of a sponsor: a GUIStyle for its logo, a name and four web addresses.
 */
using UnityEngine;
using System;

[Serializable]
public class Sponsor{
    public GUIStyle Logo = new GUIStyle();
    public string Nom;
    public string siteURL;
    public string facebookURL;
    public string twitterURL;
    public string youtubeURL;
}
