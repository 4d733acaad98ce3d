/*
 * Plays a spike's _sonidoSubir and _sonidoBajar sounds on request, taken in Start from the
 * object's first and second AudioSource components, in component order.
 */
using UnityEngine;

public class Pincho : MonoBehaviour {

    AudioSource _sonidoSubir;
    AudioSource _sonidoBajar;

    // Use this for initialization
    void Start () {

        AudioSource[] audios = this.gameObject.GetComponents<AudioSource>();

        _sonidoSubir = audios[0];

        _sonidoBajar = audios[1];
	}

    public void ReproducirSubir()
    {
        _sonidoSubir.Play();
    }

    public void ReproducirBajar()
    {
        _sonidoBajar.Play();
    }
}
