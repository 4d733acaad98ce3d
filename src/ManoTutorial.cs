using UnityEngine;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Tutorial hand that moves to a new spot after each touch and is destroyed on the fourth.
/// </summary>
public class ManoTutorial : MonoBehaviour 
{
	StateManager _manager;
	private int _contadorDeToques;

	private AudioSource _sonido;


	public ParticleSystem _particulaDesaparecer;
	AudioSource _audioParticulas;

	SpriteRenderer _renderer;
	BoxCollider _collider;

	bool _esperaActiva;
	
	void Awake()
	{
		_contadorDeToques = 0;
		_sonido = GetComponent<AudioSource>();

		_renderer = gameObject.GetComponent<SpriteRenderer>();
		_collider = GetComponent<BoxCollider>();

		_audioParticulas = _particulaDesaparecer.GetComponent<AudioSource>();

		//Referencia
		_manager = GameObject.Find("GameManager").GetComponent<StateManager>();
	}

	void Start()
	{
		// If the hand was already dismissed in saved data, the whole object is switched off on
		// load.
		if (_manager.gameDataRef._datosGuardadosRef.ManoDesaparecida) {

			Destroy (this);

			gameObject.SetActive (false);
		}
	}

	void OnTriggerEnter(Collider other)
	{

		// Only players and ColliderRaycast count as touches; any other collider is ignored.
		if (other.gameObject.tag == "Player" || other.gameObject.tag == "ColliderRaycast") 
		{
			//contador de toques
			_contadorDeToques++;
		}
		else
		{
			return;
		}

		//Desaparece el sprite
		if (_contadorDeToques == 1) 
		{
			//Desactivamos los componentes del objeto.
			_collider.enabled = false;
			_renderer.enabled = false;

			//Particulas
			_particulaDesaparecer.Play();
			_audioParticulas.Play();
				
			// The flag stops a second wait from starting while one is still running.
			if(!_esperaActiva)
			{
				StartCoroutine(Cambio());
			}

			Analytics.CustomEvent ("Tutorial", new Dictionary<string, object> {
				{ "Paso", _contadorDeToques }
			});


		} else if (_contadorDeToques == 2)
		{
			//Desactivamos los componentes del objeto.
			_collider.enabled = false;
			_renderer.enabled = false;

			//Particulas
			_particulaDesaparecer.Play();
			_audioParticulas.Play();

			if(!_esperaActiva)
			{
				StartCoroutine(Cambio());
			}

			Analytics.CustomEvent ("Tutorial", new Dictionary<string, object> {
				{ "Paso", _contadorDeToques }
			});

		} else if (_contadorDeToques == 3)
		{
			//Desactivamos los componentes del objeto.
			_collider.enabled = false;
			_renderer.enabled = false;

			//Particulas
			_particulaDesaparecer.Play();
			_audioParticulas.Play();

			if(!_esperaActiva)
			{
				StartCoroutine(Cambio());
			}

			Analytics.CustomEvent ("Tutorial", new Dictionary<string, object> {
				{ "Paso", _contadorDeToques }
			});
		} else if (_contadorDeToques >= 4) {

			_audioParticulas.Play ();

			Analytics.CustomEvent ("Tutorial", new Dictionary<string, object> {
				{ "Paso", _contadorDeToques }
			});

			Destruir();



		}
	}

	public void ReproducirAudio()
	{
		_sonido.Play();
	}

	public void Destruir()
	{
		Destroy(gameObject);

	}

	IEnumerator Cambio()
	{
		_esperaActiva = true;

		yield return new WaitForSeconds(1);

		_esperaActiva = false;

		//Ajustamos la posición del GameObject en el espacio
		if (_contadorDeToques == 1) 
		{

			transform.position = new Vector3(1.153f, 0, 1.793f);
		} else if (_contadorDeToques == 2)
		{
			transform.position = new Vector3(1.575f, 0, 3.899f);
		} else if (_contadorDeToques == 3)
		{
			transform.position = new Vector3(-1.176f, 0.322f, 9.168f);
		}

		//Activamos los componentes del objeto
		_renderer.enabled = true;
		_collider.enabled = true;
	}

	void Update()
	{

		//Esto es por si se repite el tutorial se desactive la mano, que solo aparece en el tutorial 1.
		if (_manager.gameDataRef._datosGuardadosRef.ManoDesaparecida) {
			Destroy (gameObject);
		}
	}
}
