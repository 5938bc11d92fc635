/*
 * Holds the tuning data for computer-controlled bots. Comportement stores one behaviour profile:
 * numeric weights and a recklessness integer. DataBot stores a bot's name, speed, precision, angle
 * deviation and delay between actions, plus a list of such profiles. Both are ScriptableObjects,
 * filled either from attribute strings read out of the XML file through Init, or from fixed
 * presets through InitDefault. DataBot.Init leaves the profile list empty for the caller to fill,
 * while DataBot.InitDefault builds three presets itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class Comportement : ScriptableObject {
	public enum TypeComportement{
		Agressif = 0,
		Defensif = 1,
		Equilibre = 2
	}
	public TypeComportement Type;

	/// <summary>
	/// These field initialisers equal the Agressif preset in InitDefault, and Type defaults to 0,
	/// which is Agressif, so a fresh instance already holds that preset.
	/// </summary>
	public float Sortie = 30f;
	public float TirACouvert = 65f;
	public float Immobile = 5f;
	public float CourseACouvert = 90f;
	public float CourseSurCible = 10f;
	public float SautATerre = 60f;
	public int Temerite = 1;

	/// <summary>
	/// Parses the attribute strings from the XML file, whose numbers use a point whatever the
	/// device's locale; float.Parse and int.Parse throw on text that is not a number.
	/// </summary>
	public void Init(string _Type, string _Sortie, string _TirACouvert, string _Immobile, string _CourseACouvert, string _CourseSurCible, string _SautATerre, string _Temerite){
		Type = GetTypeComportement(_Type);
		Sortie = float.Parse(_Sortie, CultureInfo.InvariantCulture);
		TirACouvert = float.Parse(_TirACouvert, CultureInfo.InvariantCulture);
		Immobile = float.Parse(_Immobile, CultureInfo.InvariantCulture);
		CourseACouvert = float.Parse(_CourseACouvert, CultureInfo.InvariantCulture);
		CourseSurCible = float.Parse(_CourseSurCible, CultureInfo.InvariantCulture);
		SautATerre = float.Parse(_SautATerre, CultureInfo.InvariantCulture);
		Temerite = int.Parse(_Temerite);
	}
	/// <summary>
	/// The match is exact and case-sensitive; anything else, such as "agressif", "Equilibre" or an
	/// unknown word, falls through to Equilibre.
	/// </summary>
	TypeComportement GetTypeComportement(string _type){
		if(_type == "Agressif"){
			return TypeComportement.Agressif;
		}else if(_type == "Defensif"){
			return TypeComportement.Defensif;
		}else{
			return TypeComportement.Equilibre;
		}
	}
	public void InitDefault(TypeComportement comport){
		Type = comport;
		switch(comport){
			case TypeComportement.Agressif:
				Sortie = 30f;
				TirACouvert = 65f;
				Immobile = 5f;
				CourseACouvert = 90f;
				CourseSurCible = 10f;
				SautATerre = 60f;
				Temerite = 1;
				break;
			case TypeComportement.Equilibre:
				Sortie = 25f;
				TirACouvert = 65f;
				Immobile = 10f;
				CourseACouvert = 92.5f;
				CourseSurCible = 7.5f;
				SautATerre = 50f;
				Temerite = 0;
				break;
			case TypeComportement.Defensif:
				Sortie = 20f;
				TirACouvert = 70f;
				Immobile = 10f;
				CourseACouvert = 95f;
				CourseSurCible = 5f;
				SautATerre = 40f;
				Temerite = 0;
				break;
		}
	}
}

public class DataBot : ScriptableObject {
	public string nom;
	public List<Comportement> comportements;
	public float speed;
	public float precision;
	public float angleDeviation;
	public float secondsBeetweenActions;
	
	public void Init(string _nom, string _speed, string _precision, string _angleDeviation, string _secondsBeetweenActions){
		nom = _nom;
		speed = float.Parse(_speed, CultureInfo.InvariantCulture);
		precision = float.Parse(_precision, CultureInfo.InvariantCulture);
		angleDeviation = float.Parse(_angleDeviation, CultureInfo.InvariantCulture);
		secondsBeetweenActions = float.Parse(_secondsBeetweenActions, CultureInfo.InvariantCulture);
		// Starts with an empty list; ParamBots.ParseXML then adds one Comportement per child
		// element.
		comportements = new List<Comportement>();
	}
	public void InitDefault(){
		nom = "Default";
		speed = 3.5f;
		precision = 0.2f;
		angleDeviation = 2;
		secondsBeetweenActions = 3f;
		comportements = new List<Comportement>();
		// Presets are added in the order Agressif, Defensif, Equilibre, so index 0 is the
		// aggressive profile for a default bot.
		Comportement comp = ScriptableObject.CreateInstance<Comportement>();
		comp.InitDefault(Comportement.TypeComportement.Agressif);
		comportements.Add(comp);
		comp = ScriptableObject.CreateInstance<Comportement>();
		comp.InitDefault(Comportement.TypeComportement.Defensif);
		comportements.Add(comp);
		comp = ScriptableObject.CreateInstance<Comportement>();
		comp.InitDefault(Comportement.TypeComportement.Equilibre);
		comportements.Add(comp);
	}
}
