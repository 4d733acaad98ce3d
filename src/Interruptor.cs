/*
 * Makes a switch react to the player standing on it: entering its trigger presses it, plays its
 * sound and shows the linked coin panel, and leaving reverses all three.
 */
using UnityEngine;

public class Interruptor : MonoBehaviour {

	private Animator _animator;
	private AudioSource _sonido;
	private string _nombreAobjeto;
	public GameObject _panelCoin;
	private Animator _animatorPanel;

	// Use this for initialization
	void Start () {
		_animator = gameObject.GetComponent<Animator>();
		_sonido = GetComponent<AudioSource> ();
		_animatorPanel = _panelCoin.GetComponent<Animator> ();
		_nombreAobjeto = gameObject.name;
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnTriggerEnter(Collider other){
		// Only colliders tagged "Player" count; other objects pass without effect.
		if(other.tag == "Player"){
			_animator.SetTrigger("Abajo");
			ReproducirAudio();
			_animatorPanel.SetTrigger("Mostrar");
		}
	}

	void OnTriggerExit(Collider other){
		if(other.tag == "Player"){
			_animator.SetTrigger("Arriba");
			ReproducirAudio();
			_animatorPanel.SetTrigger("Ocultar");
		}
	}

	public void ReproducirAudio(){
		_sonido.Play ();
	}
}
