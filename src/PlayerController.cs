/*
 * Moves the player by tap-to-walk on a NavMesh and turns touches, trigger contacts and NavMesh
 * areas into deaths reported to StateManager.GameOver. Each Update turns touches into a nav
 * destination and syncs animator speed to agent speed. It then picks a MoveState from the game
 * state and path, and ends the run if the agent stands on the "Caida" area. OnAnimatorMove then
 * applies root-motion velocity while walking or reports a death. Portals and level-end code take
 * over movement through RecorridoFinalNivel, ResetearRutaPlayer and _movimientoActivo.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{

    /// <summary>
    /// The order matters because the int value is sent to the Animator's "MoveState" parameter:
    /// Idle 0, Walking 1, Die 2, DieForLook 3.
    /// </summary>
    public enum MoveState { Idle, Walking, Die, DieForLook };
    [HideInInspector]
    public Animator _animController;

    private StateManager _stateManager;


    [HideInInspector]
    public NavMeshAgent _navAgent;

    [HideInInspector]
    public Rigidbody _rigidbody;
    [HideInInspector]
    public CapsuleCollider _capsuleCollider;

    public MoveState _moveState;

    private PanelFinalNivelManager _panelManager;


    /// <summary>
    /// Single-bit mask of the "Caida" NavMesh area, compared with NavMeshHit.mask to detect falling
    /// tiles.
    /// </summary>
    private int _mask_Caida;

    public int _cofresAbiertos;

    public bool _movimientoActivo;

    AudioSource _audioPisada1;
    AudioSource _audioPisada2;
    AudioSource _audioPisada3;
    AudioSource _audioPisada4;

    EventSystem _eventSystem;


private void Awake()
    {
        _cofresAbiertos = 0;
    }

    void Start()
    {
        _movimientoActivo = true;

        _stateManager = GameObject.Find("GameManager").GetComponent<StateManager>();

        _animController = GetComponent<Animator>();

        _navAgent = GetComponent<NavMeshAgent>();

        // Area index n becomes bit 1 << n; for example, area index 3 gives mask 8.
        _mask_Caida = 1 << NavMesh.GetAreaFromName("Caida");

        _rigidbody = GetComponent<Rigidbody>();

        _capsuleCollider = GetComponent<CapsuleCollider>();


        string nombreEscena = _stateManager.NombreDeNivel();
        // Only level scenes have the end-of-level panel; in the main and splash scenes
        // _panelManager stays null, so NivelTerminado must not be called there.
        if (nombreEscena != "EscenaPrincipal" && nombreEscena != "EscenaSplashScreen")
        {
            _panelManager = GameObject.Find("Canvas/PanelFinalNivel").GetComponent<PanelFinalNivelManager>();
        }

        if (SceneManager.GetActiveScene().name.Equals("EscenaPrincipal") && _stateManager.gameDataRef._datosGuardadosRef.PosicionamientoPlataforma)
        {
            PosicionamientoPlayerEnPlataforma();
        }

        // Needs at least four AudioSource components; the first four, in component order, become
        // the footstep sounds.
        AudioSource[] audios = GetComponents<AudioSource>();
        _audioPisada1 = audios[0];
        _audioPisada2 = audios[1];
        _audioPisada3 = audios[2];
        _audioPisada4 = audios[3];

        _eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
    }

    void Update()
    {
        Movimiento();

        // Animation playback rate follows the agent's speed, so setting the agent's speed to 0
        // also freezes the animation.
        _animController.speed = _navAgent.speed;

        // Only in the Jugar state does MoveState follow the path; in other states, apart from
        // MorirPorMirada, it keeps its last value.
        if (_stateManager._estado == StateManager.EstadoDeJuego.Jugar)
        {
            if (_navAgent.hasPath)
            {
                _moveState = MoveState.Walking;
            }
            else
            {
                _moveState = MoveState.Idle;
            }
        }
        else if (_stateManager._estado == StateManager.EstadoDeJuego.MorirPorMirada)
        {
            FinalPorMirada();
        }


        _animController.SetInteger("MoveState", (int)_moveState);

        if (_navAgent.enabled == true)
        {
            NavMeshHit hit;
            // A sample distance of 0 reads the area at the agent's current position rather than
            // further along its path.
            _navAgent.SamplePathPosition(NavMesh.AllAreas, 0.0f, out hit);

            // Exact equality: only a position whose area mask is exactly the Caida bit counts as a
            // fall.
            if (hit.mask == _mask_Caida)
            {
                FinalPorLosaCaida();
            }
        }
    }

    void FinalPorMirada()
    {
        _moveState = MoveState.DieForLook;
    }

    void FinalPorLosaCaida()
    {
        // The agent is switched off and the body made non-kinematic with gravity so physics drops
        // the player; with the capsule collider disabled, nothing holds it on the floor.
        _navAgent.enabled = false;

        _rigidbody.isKinematic = false;
        _rigidbody.useGravity = true;

        _capsuleCollider.enabled = false;
        _capsuleCollider.isTrigger = false;

        GameOver(Constantes.CausaDeGameOver.LosaCaida);

    }

    /// <summary>
    /// All death paths end here and hand their cause to StateManager.GameOver.
    /// </summary>
    public void GameOver(Constantes.CausaDeGameOver causa)
    {
        _stateManager.GameOver(causa);
    }

    void OnAnimatorMove()
    {
        if (_moveState == MoveState.Walking)
        {


            if (_navAgent.hasPath)
            {
                // Root motion drives the agent: this frame's animator displacement divided by
                // frame time is the velocity, e.g. 0.05 units over 0.02 s gives 2.5 units/s.
                _navAgent.velocity = _animController.deltaPosition / Time.deltaTime;
                // With no desired velocity the player keeps its heading.
                Quaternion lookRotation = _navAgent.desiredVelocity == Vector3.zero ? transform.rotation : Quaternion.LookRotation(_navAgent.desiredVelocity);
                // Turns toward the path at seven times the agent's angular speed, capped per
                // frame: with angularSpeed 120 and a 0.02 s frame, at most 16.8 degrees.
                transform.rotation = Quaternion.RotateTowards(transform.rotation, lookRotation, _navAgent.angularSpeed * 7 * Time.deltaTime);
            }
        }
        else if (_moveState == MoveState.Die || _moveState == MoveState.DieForLook)
        {
            // Both death states stop and disable the agent and report EnemigoMirada as the cause.
            _navAgent.velocity = new Vector3(0f, 0f, 0f);
            _navAgent.enabled = false;

            GameOver(Constantes.CausaDeGameOver.EnemigoMirada);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Lava and spike contacts kill only when this object itself is tagged Player.
        if ((other.gameObject.tag == "lava" && this.gameObject.tag == "Player") 
            || (other.gameObject.tag == "Pincho" && this.gameObject.tag=="Player"))
        {

            _stateManager._estado = StateManager.EstadoDeJuego.Morir;

            _moveState = MoveState.Die;

            GameOver(Constantes.CausaDeGameOver.TodosLosDemas);
        }

        // Touching a chest or a fence cancels the current path, so the player stops there.
        if (other.gameObject.tag == "Cofre" || other.gameObject.tag == "Valla")
        {
            this._navAgent.ResetPath();
        }
    }

    public void MorirPorPinchoDeslizante()
    {
        _stateManager._estado = StateManager.EstadoDeJuego.Morir;

        _moveState = MoveState.Die;

        GameOver(Constantes.CausaDeGameOver.TodosLosDemas);
    }

    /// <summary>
    /// Each touch that is not over a UI element and not ending sets a destination at the tapped
    /// point; with several touches, the last one processed wins.
    /// </summary>
    void Movimiento()
    {
        if (_movimientoActivo)
        {

            foreach (Touch touch in Input.touches)
            {



                if (_eventSystem.IsActive() && 
                    !EventSystem.current.IsPointerOverGameObject(touch.fingerId) && 
                    touch.phase != TouchPhase.Ended)
                {


                    Ray ray = Camera.main.ScreenPointToRay(touch.position);
                    RaycastHit hit;

                    // Ray length is 100 units; objects tagged ColliderRaycast are hit but ignored.
                    if (Physics.Raycast(ray, out hit, 100))
                    {

                        if (hit.collider.tag != "ColliderRaycast")
                        {
                            float distance = Vector3.Distance(transform.position, hit.point);
                            // distance > 0 skips a tap on the player's exact position, and a
                            // disabled agent is never given a destination.
                            if (distance > 0 && this._navAgent.enabled == true)
                            {
                                this._navAgent.destination = hit.point;
                            }
                        }
                    }
                }

            }
        }
    }

    public void PosicionamientoPlayerEnPlataforma()
    {
        // The agent is disabled around the move because an enabled agent keeps its own position;
        // re-enabling it places the agent at the new spot.
        Transform t = GameObject.FindWithTag("PosicionPlataforma").transform;
        _navAgent.enabled = false;
        transform.position = t.position;
        _navAgent.enabled = true;
    }

    public void ResetearRutaPlayer()
    {
        if (this._navAgent.isActiveAndEnabled)
            this._navAgent.ResetPath();
    }


    /// <summary>
    /// Takes control from the player: touches are ignored and the agent follows a path computed to
    /// destino; callers set _movimientoActivo back to true.
    /// </summary>
    public void RecorridoFinalNivel(Transform destino)
    {
        _movimientoActivo = false;
        this._navAgent.ResetPath();

        NavMeshPath path = new NavMeshPath();
        NavMesh.CalculatePath(transform.position, destino.position, NavMesh.AllAreas, path);

        _navAgent.SetPath(path);

    }

    public void NivelTerminado(float tiempo)
    {
        _panelManager.faseFinalNivel(tiempo, _cofresAbiertos);
    }


    /// <summary>
    /// Increments the chest count and shows it on the HUD; NivelTerminado later passes this count
    /// to the end-of-level panel.
    /// </summary>
    public void CofresAbiertosSubirUnaUnidad()
    {
        _cofresAbiertos++;

        HUDManager hudManager = GameObject.FindObjectOfType<HUDManager>();
        hudManager.ActualizarCofresNumero(_cofresAbiertos);
    }


    public void SonidosPisadas()
    {
        // The int Random.Range excludes its max, so 0..3 picks one of the four footsteps; the
        // float ranges vary pitch between 0.7 and 1.1 and volume between 0.2 and 0.8.
        int randomEscogerSonido = Random.Range(0, 4);
        float randomPitch = Random.Range(0.7f, 1.1f);
        float randomVol = Random.Range(0.2f, 0.8f);


        switch (randomEscogerSonido)
        {
            case 0:
                _audioPisada1.pitch = randomPitch;
                _audioPisada1.volume = randomVol;
                _audioPisada1.Play();
                break;
            case 1:
                _audioPisada2.pitch = randomPitch;
                _audioPisada2.volume = randomVol;
                _audioPisada2.Play();
                break;
            case 2:
                _audioPisada3.pitch = randomPitch;
                _audioPisada3.volume = randomVol;
                _audioPisada3.Play();
                break;
            case 3:
                _audioPisada4.pitch = randomPitch;
                _audioPisada4.volume = randomVol;
                _audioPisada4.Play();
                break;
            default:
                break;
        }
    }
}
