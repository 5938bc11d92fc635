/*
 * Keeps one music clip playing across scene loads, smoothly fading its volume in and out.
 * PlaySound and StopSound only set a target volume and fade time; Update starts or stops the audio
 * each frame, following a playing flag and the music option. A fade-out ends playback once volume
 * falls below 0.01.
 */
using UnityEngine;

public class LecteurSon : MonoBehaviour {
	AudioClip playingSound;
	bool isPlaying=false;
	float DestVolume=1;
	bool fadeOut = false;
	float velocityVolume = 0;
	float dureeFadeVolume = 0;
	GameData _data;
	public LecteurSon(){
	}
	void Start () {
		DontDestroyOnLoad(gameObject);
		playingSound=Resources.Load("Sons/Let's Dance Radio Show 5 1") as AudioClip;
		audio.clip=playingSound;
		_data = GameData.GetInstance();
	}
	void Update () {
		// Options not yet loaded (null) count as music enabled.
		if (isPlaying && !audio.isPlaying && (_data.options==null || _data.options.music)) {
			audio.Play ();
		}
		else if((!isPlaying && audio.isPlaying) || (_data.options!=null && !_data.options.music)) {
			audio.Stop ();
		}
		// The fade duration serves as SmoothDamp's smoothing time, so volume eases toward the
		// target rather than changing at a fixed rate.
		audio.volume = Mathf.SmoothDamp (audio.volume, DestVolume, ref velocityVolume, dureeFadeVolume);
		// SmoothDamp only approaches zero, so a threshold decides when the fade-out has finished.
		if(fadeOut && audio.volume<0.01f) {
			fadeOut=false;
			isPlaying=false;
		}
	}
	public void StopSound(float dureeFadeOut) {
		dureeFadeVolume = dureeFadeOut;
		DestVolume = 0;
		fadeOut = true;
	}
	public void PlaySound(float dureeFadeIn) {
		dureeFadeVolume = dureeFadeIn;
		DestVolume = 1;
		isPlaying = true;
	}
}
