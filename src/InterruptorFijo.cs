/*
 * A one-time switch: the first time the player enters its trigger it animates down, plays its
 * sound and lowers the linked fence through the fence's Valla sound and Animator trigger.
 */
using UnityEngine;

public class InterruptorFijo : MonoBehaviour {

	private Animator _animator;
	private AudioSource _sonido;
	public GameObject _valla;
	private Valla _vallaScript;
	private StateManager _manager;
	/// <summary>
	/// Set on the first press and never cleared, so later entries do nothing and the switch stays
	/// down.
	/// </summary>
	private bool _estaBajadoBool;
	
	void Start () {
		_estaBajadoBool = false;
		_animator = gameObject.GetComponent<Animator>();
		_sonido = GetComponent<AudioSource> ();
		_manager = GameObject.Find ("GameManager").GetComponent<StateManager>();
		_vallaScript = _valla.GetComponent<Valla>();
	}

	void OnTriggerEnter(Collider other){
		if(other.tag == "Player" && !_estaBajadoBool){
			_estaBajadoBool = true;
			BajarInterruptor();
		}
	}

	public void BajarValla(){
		// _valla must carry both a Valla and an Animator.
		_vallaScript.ReproducirAudioBajar ();
		_valla.GetComponent<Animator> ().SetTrigger ("Bajar");
	}

	public void BajarInterruptor(){
		_animator.SetTrigger("Abajo");
		ReproducirAudio();
		BajarValla ();	
	}
	
	public void ReproducirAudio(){
		_sonido.Play ();
	}
}
