using UnityEngine;
using System.Globalization;

public class OptionsData : ScriptableObject {
	
	public float Sensibility;
	public bool sonOn = true;
	public bool music = true;
	
	/// <summary>
	/// The sensitivity is written with a point, whatever the device's locale.
	/// </summary>
	public void Init(	string _Sensibility, string _Son, string _music)
	{
		Sensibility = 		float.Parse(_Sensibility, CultureInfo.InvariantCulture);
		sonOn = 			bool.Parse(_Son);
		music = 			bool.Parse(_music);
	}
}
