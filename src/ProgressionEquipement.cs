/*
 * A piece of equipment with in-use, unlocked and equipped flags and a quantity. Init parses all of
 * these from strings.
 */
using UnityEngine;

public class ProgressionEquipement : ScriptableObject {
	
	public string 	Nom;
	public bool 	Utilisee;
	public bool 	Debloquee;
	public bool		Equipe 	= false;
	public int		Quantite 	= 0;
	
	public void Init(	string _nom, 
						string _utilisee, 
						string _debloquee,
						string _Equipe,
						string _Quantite = "0")
	{
		Nom = 			_nom;
		Utilisee = 		bool.Parse(_utilisee);
		Debloquee =		bool.Parse(_debloquee);
		Equipe = 		bool.Parse(_Equipe);
		// Callers may leave out the quantity, and its default "0" parses to zero.
		Quantite = int.Parse(_Quantite);
	}
}
