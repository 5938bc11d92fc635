using UnityEngine;
using System.Globalization;

/// <summary>
/// Weapon definition read from the content XML (&lt;Arme&gt;). Type must be an exact TypeArme name;
/// like the numbers (written with a point), a missing or malformed value throws.
/// </summary>
public class ArmeData : ScriptableObject {
	
	public enum TypeArme
	{
		Fluo,
		Stock,
		Camo,
	}
	
	public string		Nom;
	public string		Model; // name of the weapon child shown in the hands
	public TypeArme		Type;
	public int			ReputationNeeded; // "Notoriete" in the XML
	public int			Cout;
	public float		Precision;
	public float		CadenceTir; // seconds between two shots
	public int			Contenance;
	
	public void Init(	string _Nom, 
						string _Model, 
						string _Type, 
						string _Notoriete, 
						string _Cout, 
						string _Precision, 
						string _CadenceTir, 
						string _Contenance)
	{
		Nom =				_Nom;
		Model =				_Model;
		Type =				(TypeArme)System.Enum.Parse(typeof(TypeArme), _Type);
		ReputationNeeded =	int.Parse(_Notoriete);
		Cout =				int.Parse(_Cout);
		Precision =			float.Parse(_Precision, CultureInfo.InvariantCulture);
		CadenceTir =		float.Parse(_CadenceTir, CultureInfo.InvariantCulture);
		Contenance =		int.Parse(_Contenance);
	}
}
