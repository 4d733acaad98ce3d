using UnityEngine;
using UnityEngine.UI;

public class UIPrecioLaberinto : MonoBehaviour
{
    private ScrollRectSnap_CS _scripContenedorDebotones;
    private StateManager _manager;
    
    // Use this for initialization
    void Awake()
    {
        _scripContenedorDebotones = gameObject.GetComponent<ScrollRectSnap_CS>();

		GameObject auxAux = GameObject.Find("GameManager");

		_manager = auxAux.GetComponent<StateManager>();


    }



	void Start () {
	
	}



    /// <summary>
    /// Price is 100 times the button index, so index 0 is free and index 3 costs 300.
    /// </summary>
    void FijacionDePrecios()
    {
        int precio = 100;

        for (int i = 0; i < _scripContenedorDebotones.bttn.Length; i++)
        {
            int nivelPrecio = precio * i;
            
           _scripContenedorDebotones.bttn[i].GetComponentInChildren<Text>().text = (nivelPrecio).ToString();

            string cadena = _scripContenedorDebotones.bttn[i].GetComponentInChildren<Text>().text.ToString();

            int nivelDinero = int.Parse(cadena);

            // Only a price above the current coins is shown in red.
            if (_manager.gameDataRef._datosGuardadosRef.Coins < nivelDinero)
            {
                _scripContenedorDebotones.bttn[i].GetComponentInChildren<Text>().color = Color.red;
            }
        }
    }
}
