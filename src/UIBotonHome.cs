/*
 * On a press, the home button disables the EventSystem so that no further taps register, then
 * calls the StateManager's IrAEscenaPrincipal. The check on IsActive keeps a second press from
 * starting another scene change.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIBotonHome : MonoBehaviour, IPointerDownHandler {

    #region ATRIBUTOS
    private StateManager _stateManager;
    private EventSystem _eventSystem;
    #endregion

    #region FUNCIONES
    void Start () {
        _stateManager = FindObjectOfType<StateManager>();
        _eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
    }

    public void OnPointerDown (PointerEventData eventData) {
        if (_eventSystem.IsActive() && this.GetComponent<Button>().IsInteractable()) {
            _eventSystem.enabled = false;
            _stateManager.IrAEscenaPrincipal();
        }
    }
    #endregion
}
