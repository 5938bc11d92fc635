/*
 * Holds one achievement definition from the game data file. Init fills it from the file's string
 * attributes, converting them to numbers and booleans.
 */
using UnityEngine;
using System.Globalization;

public class HautFait : ScriptableObject
{
	public string Nom;
	public bool Realise;
	public string Personnage;
	public string Map;
	public string Mode;
	public int Reputation;
	public int NbrPartie;
	public int NbrGagnees;
	public int NbrPerdues;
	public int EnnemisElmines;
	public int NbrSorties;
	public float MeilleurTemps;
	public float TempsTotal;
	public int SeriePlusLongue;
	
	public void Init(string _Nom,string _Realise, string _Personnage,string _Map,string _Mode,string _Reputation,string _NbrPartie,string _NbrGagnees,string _EnnemisElmines,string _NbrSorties, string _MeilleurTemps, string _TempsTotal,string _SeriePlusLongue){
		Nom = _Nom;
		// bool.Parse accepts True or true in any case and throws on anything else. The int.Parse
		// calls below use the device culture.
		Realise = bool.Parse(_Realise);
		Personnage = _Personnage;
		Map = _Map;
		Mode = _Mode;
		Reputation = int.Parse(_Reputation);
		NbrPartie = int.Parse(_NbrPartie);
		NbrGagnees = int.Parse(_NbrGagnees);
		// Derived rather than read from the file: 10 games with 7 wins gives 3 losses.
		NbrPerdues = NbrPartie - NbrGagnees;
		EnnemisElmines = int.Parse(_EnnemisElmines);
		NbrSorties = int.Parse(_NbrSorties);
		// The invariant culture makes "12.5" parse the same on any device locale.
		MeilleurTemps = float.Parse(_MeilleurTemps, CultureInfo.InvariantCulture);
		TempsTotal = float.Parse(_TempsTotal, CultureInfo.InvariantCulture);
		SeriePlusLongue = int.Parse(_SeriePlusLongue);
	}
}
