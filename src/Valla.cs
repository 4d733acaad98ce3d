using UnityEngine;

public class Valla : MonoBehaviour {

	AudioSource _audiSubir;  
	AudioSource _audiBajar;  
	
	void Start () 
	{
		AudioSource[] _audios = gameObject.GetComponents<AudioSource>();  


		// Relies on component order: the first AudioSource lowers, the second raises.
		_audiBajar = _audios[0];
		_audiSubir = _audios[1];
	}
	
	public void ReproducirAudioBajar()
	{
		_audiBajar.Play ();  
	}
	
	public void ReproducirAudioSubir()
	{
		_audiSubir.Play ();  
	}
}
