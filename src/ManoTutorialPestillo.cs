/*
 * When the player enters the trigger, records in saved data that the tutorial hand is gone and
 * destroys the assigned hand, if set.
 */
using UnityEngine;

public class ManoTutorialPestillo : MonoBehaviour {

	public GameObject _mano;

	StateManager _manager;

	void Start()
	{
		_manager = GameObject.Find("GameManager").GetComponent<StateManager>();
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player") {
			_manager.gameDataRef.ManoDesaparecidaATrue();

			if (_mano != null) {

				Destroy (_mano);
			}
		}
	}
}
