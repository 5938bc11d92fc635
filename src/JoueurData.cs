/*
 * Holds the player's profile: name, money, reputation, tutorial flags, language and career
 * statistics. Init fills all of these from strings.
 */
using UnityEngine;

public class JoueurData : ScriptableObject {
	
	public string			Nom;
	public int				reputation;
	public int				argent;
	public bool				TutoBarman;
	public bool				TutoField;
	public string			Langue;
	
	public int				NbrPartie;
	public int				NbrGagnees;
	public int				NbrPerdues;
	public int				EnnemisElminies;
	public int				NbrSorties;
	public float			MeilleurTemps;
	public float			TempsTotal;
	public int				NbrBillesTirees;
	
	/// <summary>
	/// Money and reputation are clamped at zero, so setting Argent to -30 stores 0.
	/// </summary>
	public int Argent { 
		get { return argent; }
		set { argent = Mathf.Max(0, value); }
	}
    public int Reputation { 
		get { return reputation; }
		set { reputation = Mathf.Max(0, value); }
	}
	
	public void Init(string _Nom, string _Reputation, string _Argent, string _TutoBarman, string _TutoField, string _Langue, string _NbrPartie, string _NbrGagnees, string _EnnemisElminies, string _NbrSorties, string _MeilleurTemps, string _TempsTotal, string _NbrBillesTirees)
	{
		Nom = 				_Nom;
		// Init assigns through the properties, so negative saved values load as 0. A malformed
		// string makes Parse throw and leaves the fields assigned so far in place.
		Reputation = 		int.Parse(_Reputation);
		Argent = 			int.Parse(_Argent);
		TutoBarman = 		bool.Parse(_TutoBarman);
		TutoField = 		bool.Parse(_TutoField);
		Langue = 			_Langue;
		
		NbrPartie = 		int.Parse(_NbrPartie);
		NbrGagnees = 		int.Parse(_NbrGagnees);
		// Losses are derived rather than read: 10 played and 7 won gives 3.
		NbrPerdues = 		NbrPartie - NbrGagnees;
		EnnemisElminies = 	int.Parse(_EnnemisElminies);
		NbrSorties = 		int.Parse(_NbrSorties);
		MeilleurTemps = 	float.Parse(_MeilleurTemps);
		TempsTotal = 		float.Parse(_TempsTotal);
		NbrBillesTirees = 	int.Parse(_NbrBillesTirees);
	}
}
