using UnityEngine;

/// <summary>
/// One line of a character's dialogue, read from the dialogues XML of the current language.
/// Objectif is the tutorial objective text that goes with the line.
/// </summary>
public class DialogueData : ScriptableObject {
	
	public string		Personnage;
	public int			Numero;
	public string		Texte;
	public string		Objectif;
	
	public void Init(	string _Personnage, 
						string _Numero, 
						string _Texte, 
						string _Objectif)
	{
		Personnage =		_Personnage;
		Numero =			int.Parse(_Numero);
		Texte =				_Texte;
		Objectif =			_Objectif;
	}
}
