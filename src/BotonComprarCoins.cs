/*
 * Plays the menu click on pointer down and copies StateManager._procesoDeCompra into the Animator
 * each frame. It shows a cycling "Loading" text while a purchase is in progress and hands the
 * purchase itself to the purchaser.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BotonComprarCoins : MonoBehaviour , IPointerDownHandler
{
    private StateManager _stateManager;
    private Animator _animacion;

    public Text _texto;
    private int _contador;

    public void OnPointerDown(PointerEventData eventData)
    {
        _stateManager._audioEngine.ReproducirSonidoBotonMenu();
    }

    void Start()
    {
        _stateManager = GameObject.Find("GameManager").GetComponent<StateManager>();
        _animacion = GetComponent<Animator>();
        _contador = 0;
    }

    void Update()
    {
        // Only the values 0 and 1 are forwarded; any other value leaves the animator parameter as
        // it was.
        if (_stateManager._procesoDeCompra == 0)
        {
            _animacion.SetInteger("procesoDeCompra",0);
        }
        else if (_stateManager._procesoDeCompra == 1)
        {
            _animacion.SetInteger("procesoDeCompra",1);
        }
    }

    public void Loading()
    {
        if (_stateManager._procesoDeCompra == 0)
        {
            _texto.text = string.Empty;
        }
        else
        {
            // Successive calls step _contador through 0, 1, 2 and 3 and then back to 0, so four
            // calls show "Loading" with zero to three dots and then repeat. The counter is not
            // reset when the purchase ends, so the next run resumes mid-cycle.
            switch (_contador)
            {
                case 0:
                    _texto.text = "Loading";
                    _contador++;
                    break;
                case 1:
                    _texto.text = "Loading.";
                    _contador++;
                    break;
                case 2:
                    _texto.text = "Loading..";
                    _contador++;
                    break;
                case 3:
                    _texto.text = "Loading...";
                    _contador = 0;
                    break;
                default:
                    _texto.text = string.Empty;
                    break;
            }
        }
    }

    public void ComprarCoins()
    {
        _stateManager._purchaser.BuyConsumable();
    }
}
