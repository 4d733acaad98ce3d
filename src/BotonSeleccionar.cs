using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Plays the menu button sound on press. GameManager must exist when Start runs.
/// </summary>
public class BotonSeleccionar : MonoBehaviour, IPointerDownHandler
{

    private StateManager _manager;

    public void OnPointerDown(PointerEventData eventData)
    {
        _manager._audioEngine.ReproducirSonidoBotonMenu();
    }

    // Start is called before the first frame update
    void Start()
    {
        _manager = GameObject.Find("GameManager").GetComponent<StateManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
