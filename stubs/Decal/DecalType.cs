// Stand-in for the decal package's DecalType: only the material the scripts set and read.
using UnityEngine;

public class DecalType : ScriptableObject {
	
	public Material i_material;
}
