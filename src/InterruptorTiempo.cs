using UnityEngine;

/// <summary>
/// Timed floor switch: stepping on it lowers a fence and raises it again after _tiempo seconds.
/// </summary>
public class InterruptorTiempo : MonoBehaviour 
{	
	Animator _animator;
	AudioSource _sonido;

	//Tiempo en segundos que tarda en subir la rampa.
	public float _tiempo;

	//Valla que bajará y subirá. 
	public GameObject _valla;
	Valla _vallaScript;

	//Referencia al gameManager.
	StateManager _manager;

	private bool _estaBajadoBool;



	void Start()
	{
		_estaBajadoBool = false;

		_animator = gameObject.GetComponent<Animator>();
		_sonido = GetComponent<AudioSource>();

		//Inicializamos el GameManager
		_manager = GameObject.Find("GameManager").GetComponent<StateManager>();

		//Inicializamos el GameObject
		_vallaScript = _valla.GetComponent<Valla>();
	}

	void OnTriggerEnter(Collider other)
	{
		// The flag blocks re-triggering while the switch is down, so only one SubirInterruptor is
		// ever queued at a time.
		if (other.tag == "Player" && !_estaBajadoBool)
		{
			_estaBajadoBool = true;
			BajarInterruptor();

			//le indicamos que tiene que subir de nuevo.
			Invoke("SubirInterruptor", _tiempo);
		} 

	}
	public void BajarValla()
	{
		_vallaScript.ReproducirAudioBajar();
		_valla.GetComponent<Animator>().SetTrigger("Bajar");
	}

	public void SubirValla()
	{
		_vallaScript.ReproducirAudioSubir();
		_valla.GetComponent<Animator>().SetTrigger("Subir");
	}

	public void BajarInterruptor()
	{
		//Animaciones y sonidos.
		_animator.SetTrigger("Abajo");
		ReproducirAudio();
		// The timer sound started here is stopped in SubirInterruptor; both must stay paired.
		_manager._audioEngine.ReproducirTimer();
		//Baja la valla
		BajarValla();
	}

	public void SubirInterruptor()
	{
		//Animaciones y sonidos.
		_animator.SetTrigger("Arriba");
		ReproducirAudio();
		_manager._audioEngine.DetenerTimer();

		//Sube la valla.
		SubirValla();

		// Cleared last, after the fence is raised, so the switch can be pressed again only once
		// the cycle is over.
		_estaBajadoBool = false;
	}

	public void ReproducirAudio()
	{
		_sonido.Play();
	}

}
