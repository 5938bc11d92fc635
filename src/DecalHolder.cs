/*
 * Keeps one GameObject per DecalType and offers two lookups over that map: a single type, or every
 * stored object at once.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Holds all decal informations.
/// </summary>
public class DecalHolder : MonoBehaviour {
	private Dictionary<DecalType, GameObject> _decalType2DecalObject = new Dictionary<DecalType, GameObject>();
	
	/// <summary>
	/// Gets the mapping between DecalType and decal object.
	/// </summary>
	/// <value>
	/// The Dictionary mapping DecalType to decal object.
	/// </value>
	public Dictionary<DecalType, GameObject> DecalType2DecalObject { get { return _decalType2DecalObject; } }
	
	/// <summary>
	/// Gets the decal expeditor.
	/// </summary>
	/// <returns>
	/// The decal expeditor.
	/// </returns>
	/// <param name='decalType'>
	/// Decal type.
	/// </param>
	public GameObject GetExpeditor(DecalType decalType) {
		GameObject decalGo;
		// TryGetValue leaves decalGo null for a missing type, so an unknown type returns null
		// instead of throwing.
		_decalType2DecalObject.TryGetValue(decalType, out decalGo);
		return decalGo;
	}
	
	/// <summary>
	/// Gets all expeditors.
	/// </summary>
	/// <returns>
	/// The all expeditors.
	/// </returns>
	public GameObject[] GetAllExpeditors() {
		List<GameObject> expeditors = new List<GameObject>();
		// Order follows the dictionary's enumeration, which is not guaranteed to match insertion
		// order.
		foreach(var decalGo in _decalType2DecalObject.Values) expeditors.Add(decalGo);
		return expeditors.ToArray();
	}
}
