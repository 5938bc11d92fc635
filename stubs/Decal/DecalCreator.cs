// Stand-in for the decal package's DecalCreator: no mesh projection, a splat is a named child.
using UnityEngine;

/// <summary>
/// CreateDecalMesh returns a mesh of one vertex, the hit point; CreateDynamicDecal and
/// CreateDynamicSkinnedDecal then add an empty child to the object hit, named after the decal
/// type's material and placed at that point, so a run can see where paint landed.
/// </summary>
public static class DecalCreator {
	
	public static Mesh CreateDecalMesh(DecalType decalType, Vector3 point, Vector3 normal, GameObject target, Vector3 up = default(Vector3))
	{
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { point };
		return mesh;
	}
	
	public static GameObject CreateDynamicDecal(Mesh mesh, GameObject target, DecalType decalType)
	{
		GameObject tache = new GameObject(decalType.i_material != null ? decalType.i_material.name : "Decal");
		tache.transform.parent = target.transform;
		tache.transform.position = mesh.vertices[0];
		return tache;
	}
	
	public static GameObject CreateDynamicSkinnedDecal(Mesh mesh, GameObject target, DecalType decalType, object bones = null)
	{
		return CreateDynamicDecal(mesh, target, decalType);
	}
}
