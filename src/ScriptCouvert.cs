using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A cover (object tagged Couvert), measured by its collider's bounds, or as a point at its
/// position when it has none. Its right axis runs along the cover: Droite and the firing side
/// are taken along it.
/// </summary>
public class ScriptCouvert : MonoBehaviour {
	
	public enum PosteTir
	{
		Haut,
		Droite,
		Gauche,
	}
	
	// Set when a bot picks this cover (GetDestinationBot), cleared when it leaves.
	public bool Occupe;
	
	// Room kept for the bot's body between the cover's edge and its spot.
	const float rayonBot = 0.5f;
	// A cover whose top is lower than this above the bot's feet is fired over.
	const float hauteurTirHaut = 1.5f;
	
	/// <summary>
	/// True when the position is on the cover's right half, along transform.right.
	/// </summary>
	public bool Droite(Vector3 position)
	{
		return Vector3.Dot(position - transform.position, transform.right) > 0;
	}
	
	/// <summary>
	/// Claims the cover and returns where the bot hides: just behind the cover on the side away
	/// from the enemies' mean position, slid toward the edge on the bot's side so it can lean
	/// out. The height is the bot's own.
	/// </summary>
	public Vector3 GetDestinationBot(Vector3 positionBot, List<GameObject> ennemis)
	{
		Occupe = true;
		Bounds limites = GetLimites();
		
		Vector3 ennemi = Vector3.zero;
		int nombre = 0;
		foreach (GameObject e in ennemis) {
			if (e != null) {
				ennemi += e.transform.position;
				nombre++;
			}
		}
		// With no enemy, the cover's back (-forward) is used.
		Vector3 fuite = nombre > 0 ? limites.center - ennemi / nombre : -transform.forward;
		fuite.y = 0;
		if (fuite.sqrMagnitude < 0.0001f)
			fuite = -transform.forward;
		fuite = fuite.normalized;
		Vector3 cote = Vector3.Cross(Vector3.up, fuite);
		if (Vector3.Dot(positionBot - limites.center, cote) < 0)
			cote = -cote;
		
		Vector3 destination = limites.center + fuite * (DemiTaille(limites, fuite) + rayonBot)
			+ cote * Mathf.Max(0, DemiTaille(limites, cote) - rayonBot);
		destination.y = positionBot.y;
		return destination;
	}
	
	/// <summary>
	/// Over the top when the cover is low for a bot standing at that position, else the side of
	/// the cover the position is on.
	/// </summary>
	public PosteTir ChoisirAngleTir(Vector3 position)
	{
		if (GetComponent<Collider>() != null && GetLimites().max.y - position.y < hauteurTirHaut)
			return PosteTir.Haut;
		return Droite(position) ? PosteTir.Droite : PosteTir.Gauche;
	}
	
	Bounds GetLimites()
	{
		Collider c = GetComponent<Collider>();
		return c != null ? c.bounds : new Bounds(transform.position, Vector3.zero);
	}
	
	// Half the bounds' extent along a horizontal direction.
	static float DemiTaille(Bounds limites, Vector3 direction)
	{
		return Mathf.Abs(direction.x) * limites.extents.x + Mathf.Abs(direction.z) * limites.extents.z;
	}
}
