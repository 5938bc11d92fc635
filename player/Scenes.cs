using System;
using UnityEngine;

/// <summary>The scenes and prefabs the scripts load, each holding only what the scripts look up.</summary>
public static partial class Scenes
{
	/// <summary>The loader's temporary scene: loaded between two scenes so the first is gone before the next loads.</summary>
	public const string Temp = "_chargement";

	public static void Register()
	{
		Engine.RegisterScene(Temp, () => { });
		Engine.RegisterPrefab("Prefabs/Loader", () => Obj("Loader").With<Chargement>(c => c.sceneTemp = Temp).gameObject);
		RegisterMenu();
		RegisterMatch();
		RegisterWalk();
		RegisterOnline();
	}
	static partial void RegisterMenu();
	static partial void RegisterMatch();
	static partial void RegisterWalk();
	static partial void RegisterOnline();

	/// <summary>An object at a position, with a tag, a layer (by name) and a parent if given.</summary>
	public static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, string tag = "Untagged", string layer = null, GameObject parent = null)
	{
		var g = new GameObject(name) { tag = tag };
		if (layer != null) g.layer = LayerMask.NameToLayer(layer);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.position = new Vector3(x, y, z);
		return g;
	}
	/// <summary>Adds a component and sets its inspector fields.</summary>
	public static T With<T>(this GameObject g, Action<T> set = null) where T : Component
	{
		var c = g.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}
}
