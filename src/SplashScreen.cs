/*
 * Before moving on to the scene held in the StateManager's EscenaDestino, an interstitial ad is
 * shown if one is loaded and an ad was requested; otherwise the change is scheduled 0.2 s later
 * with nextScene. Publicidad clears the StateManager's _mostrarPublicidad flag, so a single
 * request shows at most one ad.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour {

    #region ATRIBUTOS

    public bool _cambio;

    private StateManager _stateManager;
    private string _proximaEscena;

    #endregion

    #region FUNCIONES

    // Use this for initialization
    void Start () {
        _cambio = false;
        _stateManager = FindObjectOfType<StateManager>();

        _proximaEscena = _stateManager.EscenaDestino;

        if (_stateManager.gameDataRef._datosGuardadosRef.NoADSComprado) {
            Invoke("nextScene", 0.2f);
        } else if (_stateManager != null) {
            if (_stateManager._publicidad != null) {

                if (_stateManager._publicidad.EstaListaIntersticial()) {

                    Publicidad();
                } else {
                    // No ad is loaded, so one is requested for a later visit and the scene change
                    // goes ahead without waiting for it.
                    _stateManager._publicidad.PedirIntersticial();
                    Invoke("nextScene", 0.2f);
                }
            } else {
                Invoke("nextScene", 0.2f);
            }
        } else {
            Invoke("nextScene", 0.2f);
        }
    }

    public void nextScene () {
        _cambio = true;
        // With no destination set, the main scene is used.
        if (_proximaEscena == null) {
            _stateManager.CambioDeEscena("EscenaPrincipal");
        } else {
            _stateManager.CambioDeEscena(_proximaEscena);
        }
    }

    public void Publicidad () {
        if (_stateManager._publicidad.EstaListaIntersticial()) {
            if (_stateManager._mostrarPublicidad) {
                _stateManager._mostrarPublicidad = false;
                // Once the ad is shown, no scene change is scheduled from this branch.
                _stateManager._publicidad.MostrarIntersticial();
            } else {
                Invoke("nextScene", 0.2f);
            }
        } else {
            Invoke("nextScene", 0.2f);
        }
    }
    #endregion
}
