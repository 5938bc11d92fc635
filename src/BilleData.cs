using UnityEngine;
using System.Globalization;

/// <summary>
/// Paint ball definition read from the content XML (&lt;Bille&gt;); a missing or malformed number
/// (written with a point) throws.
/// </summary>
public class BilleData : ScriptableObject {
	
	public string		Nom;
	public string		Model; // prefab Billes/Model, art and splat material name
	public int			ReputationNeeded; // "Notoriete" in the XML
	public int			Cout;
	public float		Precision;
	
	public void Init(	string _Nom, 
						string _Model, 
						string _Notoriete, 
						string _Cout, 
						string _Precision)
	{
		Nom =				_Nom;
		Model =				_Model;
		ReputationNeeded =	int.Parse(_Notoriete);
		Cout =				int.Parse(_Cout);
		Precision =			float.Parse(_Precision, CultureInfo.InvariantCulture);
	}
}
