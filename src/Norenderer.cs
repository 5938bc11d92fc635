using UnityEngine;

public class Norenderer : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Hides the object's mesh at run time while keeping it in the scene, for example for
		// colliders or markers.
		gameObject.renderer.enabled = false;
	}
}
