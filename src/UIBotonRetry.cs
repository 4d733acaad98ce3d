/*
 * On a press, the retry button disables the EventSystem and reloads the level it belongs to
 * through the splash screen. Because it requests an ad first, an ad can appear between attempts.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIBotonRetry : MonoBehaviour, IPointerDownHandler {

    #region ATRIBUTOS
    private string _estaEscena;
    private StateManager _stateManager;
    private EventSystem eventSystem;
    #endregion


    #region FUNCIONES
    // Use this for initialization
    void Start () {
        _stateManager = FindObjectOfType<StateManager>();
        // The scene name is captured at Start, while this button's own level is active, and is
        // used later as the destination to reload.
        _estaEscena = _stateManager.NombreDeNivel();
        eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
    }
    
    public void OnPointerDown (PointerEventData eventData) {
        if (eventSystem.IsActive() && this.GetComponent<Button>().IsInteractable()) {
            eventSystem.enabled = false;
            // This is set before IrAEscena, which leaves the flag unchanged, so the splash screen
            // sees the request.
            _stateManager._mostrarPublicidad = true;
            _stateManager.IrAEscena(_estaEscena);
        }
    }
    #endregion
}
