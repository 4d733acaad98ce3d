using UnityEngine;

/// <summary>
/// Key pickup: marks the key as taken, shows it on the HUD and enables the level exit.
/// </summary>
public class ItemsDetection : MonoBehaviour 
{
	public GameObject _padre;

	public GameObject _particulaCogerLlave;
	private ParticleSystem _particula;

	public GameObject _particulaNormalGameObject;
	private ParticleSystem _particulaNormal;

	public GameObject _lightGameObject;
	private Light _light;

	public GameObject _llave; 

	StateManager _manager;

	HUDManager _hudManager;

	FinalNivel _finalNivel;

	void Start()
	{
		//Referencia
		_manager = GameObject.Find("GameManager").GetComponent<StateManager>();

		//Componente particula cogerLlave
		_particula = _particulaCogerLlave.GetComponent<ParticleSystem>();
		//Componente particula normal
		_particulaNormal = _particulaNormalGameObject.GetComponent<ParticleSystem>();
		//Componente Light
		_light = _lightGameObject.GetComponent<Light>();

		//Referencia HUDManager
		_hudManager = GameObject.Find("HUD").GetComponent<HUDManager>();

		_finalNivel = GameObject.Find ("FinalDeNivel").GetComponent<FinalNivel> ();
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			// Saves the key before enabling the exit, so the exit sees it as taken.
			LlaveATrue();
			_hudManager.MostrarLlave();
			ActivarFinalNivel();

			//Item conseguido. Se activa la particula de conseguido
			_particulaNormal.Stop();
			// The key model is hidden at once, while the parent lives 1.5 s more so the pickup
			// particles can finish.
			_llave.SetActive (false);
			_particula.gameObject.SetActive(true);
			_particula.Play();
			//Desactivamos la luz
			_light.enabled = false;
			//El objeto se destruye al cabo de 1.5 segundos.
			Destroy(_padre, 1.5f);

		}
	}

	private void LlaveATrue()
	{
		_manager.gameDataRef.LlaveConseguidaATrue();
	}

	private void ActivarFinalNivel () {
		_finalNivel.ActivarParticulaFinalDeNivel ();
	}
}
