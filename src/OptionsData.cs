using UnityEngine;

public class OptionsData : ScriptableObject {
	
	public float Sensibility;
	public bool sonOn = true;
	public bool music = true;
	
	/// <summary>
	/// float.Parse uses the current culture, so the decimal separator must match it.
	/// </summary>
	public void Init(	string _Sensibility, string _Son, string _music)
	{
		Sensibility = 		float.Parse(_Sensibility);
		sonOn = 			bool.Parse(_Son);
		music = 			bool.Parse(_music);
	}
}
