// Stand-in for the decal package's DecalCreator: no mesh projection, a splat is a named child.
using UnityEngine;
using System.Runtime.CompilerServices;

/// <summary>
/// CreateDecalMesh returns an empty mesh that remembers the hit point; CreateDynamicDecal and
/// CreateDynamicSkinnedDecal then add an empty child to the object hit, named after the decal
/// type's material and placed at that point, so a run can see where paint landed.
/// </summary>
public static class DecalCreator {
	
	static ConditionalWeakTable<Mesh, object> points = new ConditionalWeakTable<Mesh, object>();
	
	public static Mesh CreateDecalMesh(DecalType decalType, Vector3 point, Vector3 normal, GameObject target, Vector3 up = default(Vector3))
	{
		Mesh mesh = new Mesh();
		points.Add(mesh, point);
		return mesh;
	}
	
	public static GameObject CreateDynamicDecal(Mesh mesh, GameObject target, DecalType decalType)
	{
		object point;
		points.TryGetValue(mesh, out point);
		GameObject tache = new GameObject(decalType.i_material != null ? decalType.i_material.name : "Decal");
		tache.transform.parent = target.transform;
		tache.transform.position = (Vector3)point;
		return tache;
	}
	
	public static GameObject CreateDynamicSkinnedDecal(Mesh mesh, GameObject target, DecalType decalType, object bones = null)
	{
		return CreateDynamicDecal(mesh, target, decalType);
	}
}
