/*
 * Stores one character's saved state: whether it is in use and unlocked, plus its own reputation
 * and match statistics. Init parses all of these from strings.
 */
using UnityEngine;

public class PersoSave : ScriptableObject {
	
	public string 	Nom;
	public bool 	Utilise;
	public bool 	Debloque 		= 	false;
	public bool		DebloqueBarman	=	false;
	
	public int		Reputation;
	public int		NbrPartie;
	public int		NbrGagnees;
	public int		NbrPerdues;
	public int		EnnemisElimines;
	public int		NbrSorties;
	public float	MeilleurTemps;
	public float	TempsTotal;
	public int		NbrBillesTirees;
	
	public void Init(	string _Nom, 
						string _Utilise, 
						string _Debloque,
						string _DebloqueBarman, 
						string _Reputation, 
						string _NbrPartie, 
						string _NbrGagnees, 
						string _EnnemisElminies, 
						string _NbrSorties, 
						string _MeilleurTemps, 
						string _TempsTotal, 
						string _NbrBillesTirees)
	{
		Nom = _Nom;
		
		Utilise = 				bool.Parse(_Utilise);
		Debloque = 				bool.Parse(_Debloque);
		DebloqueBarman =		bool.Parse(_DebloqueBarman);
		Reputation = 			int.Parse(_Reputation);
		NbrPartie = 			int.Parse(_NbrPartie);
		NbrGagnees = 			int.Parse(_NbrGagnees);
		// Losses are computed from the two counts rather than stored, so 12 played and 5 won gives
		// 7. Unlike JoueurData, reputation here is not clamped at zero.
		NbrPerdues = 			NbrPartie - NbrGagnees;
		EnnemisElimines = 		int.Parse(_EnnemisElminies);
		NbrSorties = 			int.Parse(_NbrSorties);
		MeilleurTemps = 		float.Parse(_MeilleurTemps);
		TempsTotal = 			float.Parse(_TempsTotal);
		NbrBillesTirees = 		int.Parse(_NbrBillesTirees);
	}
}
