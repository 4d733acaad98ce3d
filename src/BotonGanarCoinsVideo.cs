/*
 * Plays the menu click through StateManager's AudioEngine whenever the button is pressed, looking
 * up "GameManager" once in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BotonGanarCoinsVideo : MonoBehaviour , IPointerDownHandler
{
    private StateManager _stateManager;
    public void OnPointerDown(PointerEventData eventData)
    {
        _stateManager._audioEngine.ReproducirSonidoBotonMenu();
    }

    void Start()
    {
        _stateManager = GameObject.Find("GameManager").GetComponent<StateManager>();
    }
}
