/*
 * Drives one level button whose GameObject name is the level's name in the game data. Awake
 * replaces the Button's onClick with pointer-down handling so the action fires once. A press on an
 * interactable button disables the EventSystem and, if the level is unlocked, plays the click,
 * stores the destination and loads the splash scene. On the main scene, Start also lights or
 * darkens the chest, clock and key icons by the prizes already earned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BotonLaberintoManager : MonoBehaviour, IPointerDownHandler
{
    private StateManager _manager;

    private Image _reloj, _cofre, _llave;

    private EventSystem _eventSystem;

    public bool Desbloqueado
    {
        get
        {
            // The level is looked up by this GameObject's name, so renaming the object breaks the
            // lookup.
            return _manager.gameDataRef.NombreNivelToNivel(gameObject.name).Desbloqueado;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
		if (GetComponent<Button>().IsInteractable())
		{
			if (_eventSystem.IsActive())
			{
				// Turning off the EventSystem stops any further UI input while the scene changes.
				_eventSystem.enabled = false;
			}

			ClickLaberinto();
		}
    }


    private void Awake()
    {
        //Hago este remplazo porque como utilizo OnPointerDown, si tambien utilizo OnClick salta dos veces el metodo.
        GetComponent<Button>().onClick.RemoveAllListeners();
        gameObject.AddComponent<EventTrigger>();
        _manager = GameObject.Find("GameManager").GetComponent<StateManager>();
    }

    void Start()
    {
        _eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
        // Only direct children are searched. Each icon's Image must be the first child of a child
        // named Reloj, Cofre or Llave.
        foreach(Transform hijo in this.transform)
        {
            if(hijo.name == "Reloj")
            {
                _reloj = hijo.transform.GetChild(0).GetComponent<Image>();
            }
            else if(hijo.name == "Cofre")
            {
                _cofre = hijo.transform.GetChild(0).GetComponent<Image>();
            }
            else if (hijo.name == "Llave")
            {
                _llave = hijo.transform.GetChild(0).GetComponent<Image>();
            }
        }
        if(_manager.NombreDeNivel() == "EscenaPrincipal")
        {
            ComprobacionDePremios();
        }
    }

    public void ComprobacionDePremios()
    {
        // An Image color multiplies its sprite, so black hides the icon's detail and white shows
        // the sprite unchanged.
        Color _colorSombra = new Color(0, 0, 0, 1);
        Color _colorClaro = new Color(1, 1, 1, 1);
        bool cofre = _manager.gameDataRef.NombreNivelToPremioCofre(gameObject.name);
        bool reloj = _manager.gameDataRef.NombreNivelToPremioTiempo(gameObject.name);
        bool llave = _manager.gameDataRef.NombreNivelToPremioTerminado(gameObject.name);
        if (cofre)
        {
            _cofre.color = _colorClaro;
        }
        else
        {
            _cofre.color = _colorSombra;
        }
        if (reloj)
        {
            _reloj.color = _colorClaro;
        }
        else
        {
            _reloj.color = _colorSombra;
        }
        if (llave)
        {
            _llave.color = _colorClaro;
        }
        else
        {
            _llave.color = _colorSombra;
        }
    }

    public void ClickLaberinto()
    {
        if (Desbloqueado)
        {
            _manager._audioEngine.ReproducirSonidoBotonMenu();
            // The destination is stored before the scene change so the splash screen can read
            // which level to load next.
            _manager.EscenaDestino = gameObject.name;
            
            _manager.CambioDeEscena("EscenaSplashScreen");
        }
    }
}
