/*
 * A single persistent object kept across scene loads holds the game data, audio, ads and
 * purchases, and runs the active IStateBase each frame. Menu navigation sets EscenaDestino and
 * then loads the splash scene, which reads it and moves on. Every scene change goes through
 * CambioDeEscena's delay, fade and async load. Pausing works through Time.timeScale, and
 * OnApplicationPause remembers whether the game was already paused.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Code.Interfaces;
using Assets.Code.States;
using System.Collections;

public class StateManager : MonoBehaviour {

    #region ATRIBUTOS

    public const int NumMundos = 4;
    public const int NumNiveles = 10;

    private IStateBase activeState;
    public EstadoDeJuego _estado;
    public enum EstadoDeJuego {
        Jugar,
        Morir,
        MorirPorMirada,
        SplashScreem
    }
    /// <summary>
    /// Holds the first StateManager created; later copies destroy themselves in Awake.
    /// </summary>
    private static StateManager instanceRef;
    [HideInInspector]
    public GameData gameDataRef;
    [HideInInspector]
    public AudioEngine _audioEngine;
    private CamaraController _camaraController;
    private string _escenaDestino;

    public bool _gameOver;

    public Publicidad _publicidad;
    public bool _mostrarPublicidad;

    [HideInInspector]
    public Purchaser _purchaser;
    public int _procesoDeCompra;
    private bool _pausadoAntesDeInterrupcion;
    #endregion


    #region FUNCIONES
    public string EscenaDestino {
        get { return _escenaDestino; }
        set {
            _escenaDestino = value;
        }
    }

    void Awake () {
        // A scene that contains its own StateManager would otherwise add a second one, so the copy
        // is destroyed at once and the first keeps running.
        if (instanceRef == null) {
            instanceRef = this;
            DontDestroyOnLoad(this.gameObject);
            gameDataRef = GetComponent<GameData>();
            _purchaser = GetComponent<Purchaser>();
        } else {
            DestroyImmediate(this.gameObject);
        }
    }

    // Use this for initialization
    void Start () {
        activeState = new EstadoJugar(this);

        _audioEngine = this.gameObject.GetComponentInChildren<AudioEngine>();
        // This object outlives scenes, so the camera cached here may be replaced later; GameOver
        // fetches the controller again for that reason.
        _camaraController = Camera.main.GetComponent<CamaraController>();

        _gameOver = false;

        _publicidad = GetComponent<Publicidad>();
        _mostrarPublicidad = false;

        _procesoDeCompra = 0;

        // This writes the default share image to disk, so Compartir has a file to send even if no
        // screenshot has been taken.
        CopiarImagenCompartirPorDefecto();
    }

    void Update () {
        if (activeState != null)
            activeState.StateUpdate();
    }

    public void SwitchState (IStateBase newState) {
        activeState = newState;
    }

    public void CambioDeEscena (string nombreDeEscena) {
        _audioEngine.DetenerTimer();
        StartCoroutine(CambioDeEscenaConFade(nombreDeEscena));
    }

    /// <summary>
    /// The wait is 0.6 s, then the fade time returned by BeginFade, then the load; with a 1 s fade
    /// the scene starts loading about 1.6 s after the call. Both waits use scaled time.
    /// </summary>
    IEnumerator CambioDeEscenaConFade (string nombreDeEscena) {
        yield return new WaitForSeconds(0.6f);
        float fadeTime = this.gameObject.GetComponent<Fading>().BeginFade(+1);
        yield return new WaitForSeconds(fadeTime);
        SceneManager.LoadSceneAsync(nombreDeEscena);
    }

    // Invocado desde la casa del UI Menú Visual
    public void IrAEscenaPrincipal () {
        _audioEngine.ReproducirSonidoBotonMenu();
        _mostrarPublicidad = true;
        // WaitForSeconds stops advancing while timeScale is 0, so without resuming here a paused
        // game would never reach the scene load.
        ReanudarJuego();
        EscenaDestino = "EscenaPrincipal";
        this.CambioDeEscena("EscenaSplashScreen");
    }

    //Invocado desde la casa del UI Menú Visual
    public void IrAEscena (string escena) {
        _audioEngine.ReproducirSonidoBotonMenu();
        ReanudarJuego();
        EscenaDestino = escena;
        this.CambioDeEscena("EscenaSplashScreen");
    }

    public string NombreDeNivel () {
        return SceneManager.GetActiveScene().name;
    }

    public void Compartir () {
        _audioEngine.ReproducirSonidoBotonMenu();
        // This is the same file that CopiarImagenCompartirPorDefecto writes.
        string pathImagenSalvada = Application.persistentDataPath + "/SavedScreen.png";

        string mensaje = string.Empty;

        if (Application.systemLanguage == SystemLanguage.Spanish) {
            mensaje = "Consigue salir de #outthelabyrinth";
        } else {
            mensaje = "Get out of #outthelabyrinth";
        }

        NativeShare share = GetComponent<NativeShare>();
        share.Share(mensaje, pathImagenSalvada, string.Empty, string.Empty);
    }

    public void CopiarImagenCompartirPorDefecto () {
        Texture2D imagenPorDefecto = Resources.Load<Texture2D>("Images/CompartirDefecto");
        byte[] bytePorDefecto = imagenPorDefecto.EncodeToPNG();
        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/SavedScreen.png", bytePorDefecto);
    }

    public void GameOver (Constantes.CausaDeGameOver causa) {
        if (!_gameOver) { // Evitar llamar multiples veces al mismo tiempo al GameOver
            _gameOver = true;

            _audioEngine.ReproducirSonidoGameOver();

            // Looked up again because the camera belongs to the current scene.
            _camaraController = Camera.main.GetComponent<CamaraController>();
            _camaraController.SetBloquearPosicion(true);

            Camera.main.GetComponent<ScreenCapture>().TomarScreenShot();

            // The next splash screen reads this flag and shows an ad if one is ready.
            _mostrarPublicidad = true;
        }
    }

    public void PausarJuego () {
        // The player's route is reset before time freezes; scenes with no Player skip this step.
        if (GameObject.Find("Player") != null) {
            PlayerController player = GameObject.Find("Player").GetComponent<PlayerController>();
            player.ResetearRutaPlayer();
        }

        Time.timeScale = 0f;
    }

    public void ReanudarJuego () {
        Time.timeScale = 1f;
    }
    // Cuando ocurre una interrupción lee esta función es invocada
    void OnApplicationPause (bool pauseStatus) {
        // El pauseStatus viene a true cuando ocurre la interrupción
        // El pauseStatus viene a false cuando se sale de la función
        // Si el juego ya estaba en pausa antes de la interrupción, sigue en pausa al volver
        if (pauseStatus) {
            // For example, if the pause menu already set timeScale to 0, the flag is true and the
            // game stays paused on return; during play the flag is false and the game resumes.
            _pausadoAntesDeInterrupcion = Time.timeScale == 0f;
            PausarJuego();
        } else if (!_pausadoAntesDeInterrupcion) {
            ReanudarJuego();
        }
    }
    #endregion
}
