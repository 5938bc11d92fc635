/*
 * Destroys its object once duree seconds of fixed time have passed since Start.
 */
using UnityEngine;

public class ScriptBille : MonoBehaviour 
{
	private float	dateCreation;
	public float	duree;
	
	public float	precision;
	
	public int		ReputationRequise;
	void Start () {
		
		dateCreation = Time.fixedTime;
		
	}
	
	void Update () 
	{
		if(Time.fixedTime > dateCreation+duree)
		{
			Destroy(gameObject);
		}
	}
}
