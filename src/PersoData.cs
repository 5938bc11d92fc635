/*
 * Describes a playable character: its name, the reputation it needs, a text, numeric tuning values
 * and a list of Comportement. Init sets only the first three, from strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class PersoData : ScriptableObject {
	
	public string 				Nom;
	public int				  	ReputationNeeded;
	public string				Texte;
	
	public float				speed;
	public float				precision;
	public float   	    		angleDeviation;
	public float				secondsBeetweenActions;
	
	public List<Comportement>	comportements;

	public void Init(	string _Nom, 
						string _ReputationNeeded, 
						string _Texte)
	{
		Nom =					_Nom;
		ReputationNeeded = 		int.Parse(_ReputationNeeded);
		Texte = 				_Texte;
	}
	
	public void AddComportement()
	{
	}
}
