/*
 * Labels the level buttons held by the ScrollRectSnap_CS on this object with prices and colours
 * the ones the player can't afford red. Awake caches the needed components.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPrecioLaberinto : MonoBehaviour
{
    private ScrollRectSnap_CS _scriptContenedorDeBotones;
    private StateManager _manager;
    
    // Use this for initialization
    void Awake()
    {
        _scriptContenedorDeBotones = gameObject.GetComponent<ScrollRectSnap_CS>();

		_manager = GameObject.Find("GameManager").GetComponent<StateManager>();


    }



	void Start () {
	
	}



    void FijacionDePrecios()
    {
        int precio = 100;

        for (int i = 0; i < _scriptContenedorDeBotones.bttn.Length; i++)
        {
            // The price rises by 100 per index: button 0 costs 0 and button 3 costs 300.
            int nivelPrecio = precio * i;
            
           // The price is written into the first Text found under each button.
           _scriptContenedorDeBotones.bttn[i].GetComponentInChildren<Text>().text = nivelPrecio.ToString();

            // Only a price above the current coins is shown in red.
            if (_manager.gameDataRef._datosGuardadosRef.Coins < nivelPrecio)
            {
                _scriptContenedorDeBotones.bttn[i].GetComponentInChildren<Text>().color = Color.red;
            }
        }
    }
}
