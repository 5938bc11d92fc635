/*
 * A serializable pair of a name and a scene name.
 */
using UnityEngine;

[System.Serializable]
public class MarchageData {

	public string Nom;
	
	public string NomScene;
	
	public MarchageData(string _Nom, string _NomScene)
	{
		Nom = _Nom;
		NomScene = _NomScene;
	}
}
