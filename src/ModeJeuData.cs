/*
 * Describes one game mode: its type, description, reputation and money rewards, and timing and
 * wave settings. Init fills the type and rewards from strings, mapping the type name through
 * GetTypeFromString. The timing and wave fields keep their defaults.
 */
using UnityEngine;

public class ModeJeuData : ScriptableObject{
	
	public enum TypePartie
	{
		TimeAttack,
		Overkill,		
		SurvivalShoot,
		SurvivalFlag,
		Assaut,
		QG,
		Tutorial,
	}
	
	public TypePartie	Type;
	public string		Descriptif;
	
	public int			gainReputObjectif;
	public int			gainArgentObjectif;
	
	public int			gainReputElimination;
	public int			gainArgentElimination;
	
	public int			NombreEnnemis; // Time Attack
	
	public float 		TempMaxPartie = 60;// Time Attack
	
	public float 		dureeRespawnBot = 1;
	public float		intervalRepop = 2;
	public float		intervalAttente = 5;
	
	public int			nombreVagues = 3; // Drapeau
	public int			nombreParVague = 5;
	

	public void Init(	string _Type, 
						string _Descriptif, 
						string _gainReputObjectif, 
						string _gainArgentObjectif, 
						string _gainReputElimination, 
						string _gainArgentElimination, 
						string _NombreEnnemis)
	{
		Type = 					GetTypeFromString(_Type);
		Descriptif = 			_Descriptif;
		// int.Parse throws on a malformed value, and the fields assigned before it stay set.
		gainReputObjectif = 	int.Parse(_gainReputObjectif);
		gainArgentObjectif = 	int.Parse(_gainArgentObjectif);
		gainReputElimination = 	int.Parse(_gainReputElimination);
		gainArgentElimination = int.Parse(_gainArgentElimination);
		NombreEnnemis =			int.Parse(_NombreEnnemis);
	}
	
	public static TypePartie GetTypeFromString(string nomType)
	{	
		// Each comparison matches an enum member's name exactly and is case-sensitive. Any string
		// that matches none of these six names, including null, yields TimeAttack, as "TimeAttack"
		// itself does.
		if (nomType == TypePartie.Assaut.ToString())
			return TypePartie.Assaut;
		else if (nomType == TypePartie.Overkill.ToString())
			return TypePartie.Overkill;
		else if (nomType == TypePartie.QG.ToString())
			return TypePartie.QG;
		else if (nomType == TypePartie.SurvivalFlag.ToString())
			return TypePartie.SurvivalFlag;
		else if (nomType == TypePartie.SurvivalShoot.ToString())
			return TypePartie.SurvivalShoot;
		else if (nomType == TypePartie.TimeAttack.ToString())
			return TypePartie.TimeAttack;
		
		return TypePartie.TimeAttack;
	}
}
