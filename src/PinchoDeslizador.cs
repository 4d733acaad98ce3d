/*
 * Runs a sliding spike hazard. Start fires its "Ejecutar" animation and caches references. When
 * the Player-tagged object enters its trigger before the game is over, the spike silences its
 * audio, tells PlayerController to die, and halts its own NavMeshAgent and animation.
 */
using UnityEngine;

public class PinchoDeslizador : MonoBehaviour
{

    private Animator _anim;
    private UnityEngine.NavMeshAgent _navAgent;
    private StateManager _stateManager;
    private PlayerController _playerController;

    private AudioSource _audio;

    // Use this for initialization
    void Start()
    {
        _stateManager = GameObject.Find("GameManager").GetComponent<StateManager>();

        _anim = GetComponent<Animator>();
        _anim.SetTrigger("Ejecutar");

        _navAgent = GetComponent<UnityEngine.NavMeshAgent>();

        _playerController = GameObject.Find("Player").GetComponent<PlayerController>();


        _audio = GetComponent<AudioSource>();

    }

    void OnTriggerEnter(Collider other)
    {
        // The _gameOver check keeps a later contact from repeating the death sequence once the
        // game has ended.
        if (other.gameObject.tag == "Player" && !_stateManager._gameOver)
        {
            _audio.Stop();
            GameOver();
        }
    }

    void GameOver()
    {
        _playerController.MorirPorPinchoDeslizante();

        _navAgent.ResetPath();

        _navAgent.angularSpeed = 0;
        _navAgent.speed = 0;

        _navAgent.Stop();

        _anim.Stop();
    }
}
