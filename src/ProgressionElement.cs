/*
 * A named item with in-use and unlocked flags. Init parses them from strings such as "true", and
 * any other text makes it throw.
 */
using UnityEngine;

public class ProgressionElement : ScriptableObject {
	
	public string Nom;
	public bool Utilisee;
	public bool Debloquee;
	
	public void Init(	string _nom, 
					string _utilisee, 
					string _debloquee)
	{
		Nom = 				_nom;
		Utilisee = 			bool.Parse(_utilisee);
		Debloquee =			bool.Parse(_debloquee);
	}
}
