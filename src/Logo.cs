/*
 * Plays one of three AudioSource components on this object on request; Start needs at least three,
 * taken in GetComponents order.
 */
using UnityEngine;

public class Logo : MonoBehaviour 
{
	AudioSource _audio1;
	AudioSource _audio2;
	AudioSource _audio3;
	// Use this for initialization
	void Start () 
	{
		AudioSource[] audios = GetComponents<AudioSource>();

		_audio1 = audios[0];
		_audio2 = audios[1];
		_audio3 = audios[2];
	}

	public void Play1()
	{
		_audio1.Play();
	}

	public void Play2()
	{
		_audio2.Play();
	}

	public void Play3()
	{
		_audio3.Play();
	}

}
