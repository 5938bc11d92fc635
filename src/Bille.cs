/*
 * A projectile that hits whatever it touches, then destroys itself. A player or bot whose tag
 * differs from the shooter's takes a hit credited to the shooter. Other surfaces that are not on
 * the Ground layer get a paint decal. Start picks one random material for both the surface and
 * skin decals, and Update removes the projectile after ten seconds if nothing was hit.
 */
using UnityEngine;

public class Bille : MonoBehaviour {
	
	public Color 		Couleur;
	public float		Precision;
	public Material[]	TexturesSplatch;
	public Transform	Tireur;
	
	public DecalType	i_decalType;
	public DecalType	i_flow;
	public DecalType	i_blood;	
	
	float 				HeureCreation;
	float				Duree = 10;
		
	void Start () {
		
		HeureCreation = 	Time.fixedTime;
		
		// Random.Range with int arguments excludes the upper bound, so r is always a valid index.
		// An empty array makes the indexing throw.
		int 			r = Random.Range(0, TexturesSplatch.Length);
		Material currentMat = TexturesSplatch[r];
		i_decalType.i_material = currentMat;
		i_blood.i_material = currentMat;
		
	}
		
	void Update () {
		
		if (HeureCreation + Duree < Time.fixedTime)
		 Destroy(gameObject);
	}
	
	void FixedUpdate()
	{
		rigidbody.AddForce(transform.forward * 0.0001f);
	}

	void OnCollisionEnter(Collision collision)
	{
		Collision(collision);
	}

	void OnCollisionStay(Collision collisionInfo)
	{		
		// Routing Stay as well as Enter means a contact missed on entry is still handled. Either
		// path destroys the projectile.
		Collision(collisionInfo);
	}
	
	#region Décal
	
	void SkinDecal(ContactPoint Contact, GameObject objWithSkin)
	{
		var mesh = DecalCreator.CreateDecalMesh(i_blood, Contact.point, -Contact.normal, objWithSkin, Vector3.zero);
		DecalCreator.CreateDynamicSkinnedDecal(mesh, objWithSkin, i_blood);
	}
	
	#endregion
	
	#region Collision manager
	
	void Collision (Collision collision)
	{	
		// The root object is used so that a hit on any child collider resolves to the object that
		// carries the character's layer and tag.
		GameObject objTouche = collision.transform.root.gameObject;
		
		// Si Le joueur Touche => Faire dégat sur le player
		if (objTouche.layer == LayerMask.NameToLayer("Player") && objTouche.tag != Tireur.tag) 
		{
			MainPlayerTactil player = objTouche.GetComponent<MainPlayerTactil>();
			player.Toucher(Tireur);
		}		
		// Si Le bot touche, do damage au bot et decal de sang
		else if (objTouche.layer == LayerMask.NameToLayer("MainBot") && objTouche.tag != Tireur.tag) 
		{
			Bots bot = objTouche.GetComponent<Bots>();
			bot.Toucher(Tireur);
			
			SkinnedMeshRenderer HIT = (SkinnedMeshRenderer)objTouche.transform.FindChild("185").GetComponent<SkinnedMeshRenderer>();
			
			SkinDecal(collision.contacts[0], HIT.gameObject);
		}
		else if (collision.gameObject.layer != LayerMask.NameToLayer("Ground"))
		{
			var mesh = DecalCreator.CreateDecalMesh(i_decalType, collision.contacts[0].point, -collision.contacts[0].normal, collision.collider.gameObject);
			DecalCreator.CreateDynamicDecal(mesh, collision.collider.gameObject, i_decalType);
		}
		
		Destroy(gameObject);
	}
	
	#endregion
}
