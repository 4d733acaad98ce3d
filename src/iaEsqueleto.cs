/*
 * Moves with a NavMeshAgent and starts the game-over sequence on contact. A forward ray of 2 units
 * from 0.4 above the pivot that first hits a collider tagged ColliderRaycast, or a trigger entry
 * by Player or ColliderRaycast, calls GameOver while the StateManager's _gameOver is false.
 * GameOver sets the shared state to MorirPorMirada, halts the agent and plays the skeleton_panic
 * clip and the sound.
 */
using UnityEngine;

public class iaEsqueleto : MonoBehaviour {

	Animation _anim;
	NavMeshAgent _navAgent;

	float _distanciaDeVision;

	StateManager _stateManager;

	AudioSource _sonidoGameOver;
	
	void Start () {
		
		// Needs an object named GameManager with a StateManager in the scene when Start runs.
		_stateManager = GameObject.Find ("GameManager").GetComponent<StateManager>();
		
		_anim = GetComponent <Animation>();
		_navAgent = GetComponent <NavMeshAgent>();
		
		_distanciaDeVision = 2f;

		_sonidoGameOver = GetComponent <AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		
		Vector3 _vectorRaycast = new Vector3 (transform.position.x,transform.position.y+.4f,transform.position.z);
		Ray _rayDeteccionAdelante = new Ray ( _vectorRaycast, transform.forward);
		
		RaycastHit hitRayDeteccionAdelante;
		
		if (Physics.Raycast (_rayDeteccionAdelante.origin, _rayDeteccionAdelante.direction, out hitRayDeteccionAdelante, _distanciaDeVision))
		{
			if (hitRayDeteccionAdelante.collider.tag == "ColliderRaycast")
			{
				
				if (!_stateManager._gameOver)
				{
					GameOver ();
				}
			}
		}
	}
	
	void LateUpdate()
	{
		if(_stateManager._estado == StateManager.EstadoDeJuego.Jugar)
		{
			// Skipping a zero desired velocity keeps LookRotation from receiving a zero vector.
			if (_navAgent.hasPath && _navAgent.desiredVelocity != Vector3.zero)
			{
				Quaternion _rotacion = Quaternion.LookRotation(_navAgent.desiredVelocity);
				// The turn is capped at angularSpeed degrees per second: at 120 and 0.02 s per
				// frame, at most 2.4 degrees.
				transform.rotation = Quaternion.RotateTowards(transform.rotation, _rotacion, _navAgent.angularSpeed * Time.deltaTime);           
			}
		}
		else if (_stateManager._estado == StateManager.EstadoDeJuego.Morir)
		{
		}
	}
	
	void OnTriggerEnter(Collider other)
	{   
		if ( other.gameObject.tag == "Player" || other.gameObject.tag == "ColliderRaycast")
		{
			if (!_stateManager._gameOver)
			{
				GameOver ();
			}
		}
	}
	
	void GameOver ()
	{
		_stateManager._estado = StateManager.EstadoDeJuego.MorirPorMirada;
		_navAgent.angularSpeed = 0f;
		_navAgent.speed = 0f;
		_navAgent.Stop ();
		_anim.CrossFade ("skeleton_panic");

		ReproducirSonidoGameOver();
	}

	public void ReproducirSonidoGameOver()
	{
		// A repeated GameOver call does not restart the clip while it plays.
		if (!_sonidoGameOver.isPlaying)
		{
			_sonidoGameOver.Play();
		}
	}
}
