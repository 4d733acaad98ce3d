/*
 * Plays this object's first AudioSource for lowering and its second for raising; Start needs at
 * least two.
 */
using UnityEngine;

public class Valla : MonoBehaviour {

	AudioSource _audioSubir;  
	AudioSource _audioBajar;  
	
	void Start () 
	{
		AudioSource[] _audios = gameObject.GetComponents<AudioSource>();  


		_audioBajar = _audios[0];
		_audioSubir = _audios[1];
	}
	
	public void ReproducirAudioBajar()
	{
		_audioBajar.Play ();  
	}
	
	public void ReproducirAudioSubir()
	{
		_audioSubir.Play ();  
	}
}
