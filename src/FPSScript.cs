/*
 * Spawns a projectile at the current weapon's "Canon" child and launches it forward at
 * VitesseProjectile.
 */
using UnityEngine;

public class FPSScript : MonoBehaviour {

    public Transform Arme;
    public Transform Projectile;    
    Transform Canon;
    public float VitesseProjectile = 30;

	// Use this for initialization
	void Start () {
        ChangerArme(Arme);
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Tirer spawns from the cached Canon, so this must run before any shot; Start runs it with the
    /// weapon set in the inspector.
    /// </summary>
    public void ChangerArme(Transform _Arme)
    {
        Arme = _Arme;
        Canon = Arme.FindChild("Canon");        
    }

    public void Tirer()
    {
        Transform Projectilebis = Instantiate(Projectile, Canon.position, Canon.rotation) as Transform;
        // The speed is set along this object's local forward axis, converted to world space, not
        // along the barrel's own rotation.
        Projectilebis.rigidbody.velocity = transform.TransformDirection(new Vector3(0, 0, VitesseProjectile)); 
    }

    public void Accroupir()
    {
    }
}
