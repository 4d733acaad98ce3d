/*
 * When any collider enters the trigger, the chest plays its open animation and, if a coin sprite
 * is set, that sprite's animation and this object's sound. When a collider leaves, the chest plays
 * its close animation.
 */
using UnityEngine;

public class Cofre : MonoBehaviour
{
    public GameObject _nodoAnimator;
    Animator _animator;
	public GameObject _spriteCoin;
	Animator _animSpriteCoin;

    AudioSource _playerAudio;


    // Start is called before the first frame update
    void Start()
    {
        _animator = _nodoAnimator.GetComponent<Animator>();
		_animSpriteCoin = _spriteCoin.GetComponent<Animator>();
        _playerAudio = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter(Collider other)
    {
        _animator.SetTrigger("Abrir");
		// Only the coin animation and sound depend on this check; the open trigger above fires in
		// every case.
		if (_spriteCoin != null)
		{
			_animSpriteCoin.SetTrigger("Ejecutar");
			_playerAudio.Play();
		}
	}

    private void OnTriggerExit(Collider other)
    {
        _animator.SetTrigger("Cerrar");
    }
}
