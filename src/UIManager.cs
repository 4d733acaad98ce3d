/*
 * Runs the level-select menu through 2D trigger callbacks. When a collider enters, its name picks
 * the HUD message to show. For level buttons (names containing "mundo"), a shared price button is
 * shown in yellow when the level is affordable, where a click buys it, or in red when it is not,
 * where a click may play a reward video. The overlapping level is kept in
 * _botonLaberintoSeleccionado. Each frame, Update redoes the decision when the saved coin count
 * changes, and either keeps the price button level with that button or hides it. Start must run
 * before any trigger, because it caches the StateManager, the HUD script and the price button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour {



	private StateManager _manager;
	
	/// <summary>
	/// Last coin count seen. Update compares against it to notice purchases or rewards and refresh
	/// the price button.
	/// </summary>
	private int _coinsAntiguos;

	public GameObject _hudInformador;

	private HUDInformadorManager _hudInformadorScript;

	private GameObject _botonPrecio;


	/// <summary>
	/// The hiding point is centred horizontally and one screen height below the bottom. On a
	/// 1080x1920 screen it is (540, -1920, 0).
	/// </summary>
	private Vector3 _puntoDeEscondidoBotonPrecio = new Vector3 ( Screen.width * 0.5f , -1 * Screen.height , 0f );

	/// <summary>
	/// Level collider currently overlapped. It is set on enter and cleared on exit, and null means
	/// no level is selected.
	/// </summary>
	private Collider2D _botonLaberintoSeleccionado;

	private SocialLogros _socialLogros;

    void Start()
    {
		// The HUD and social references are found only in the main scene and only if the HUD
		// object exists. Elsewhere they stay null, yet the trigger handlers call them.
		if ( SceneManager.GetActiveScene().name == "EscenaPrincipal" && GameObject.Find("HUDInformador") )
        {

			_hudInformador = GameObject.Find("HUDInformador");


			_hudInformadorScript = _hudInformador.GetComponent<HUDInformadorManager>();

			_socialLogros = FindObjectOfType<SocialLogros>();
        }

		_manager = GameObject.Find("GameManager").GetComponent<StateManager>();
		_coinsAntiguos = _manager.gameDataRef._datosGuardadosRef.Coins;

		if (SceneManager.GetActiveScene().name == "EscenaPrincipal")
		{
			// The price button must be a child named BotonPrecio. It starts parked at the hiding
			// point.
			_botonPrecio = transform.FindChild("BotonPrecio").gameObject;

			_botonPrecio.transform.position = new Vector3( Screen.width * 0.5f , -1 * Screen.height , 0f );

			// Unlocks the first level at a cost of 0 on every main-scene start.
			_manager.gameDataRef.DesbloquearNivelPorCompra("mundo0nivel0",0);
		}




    }

	/// <summary>
	/// Every entry plays the roll sound first. The name checks run in order, so a name containing
	/// "mundo" wins over the Opciones keywords.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{

		_manager._audioEngine.ReproducirSonidoMenuRoll ();

		if ( other.name.Contains("mundo") )
		{
			_botonLaberintoSeleccionado = other;

			DecisionDeBotonPrecio(other);

			if ( other.name == "mundo0nivel0" )
			{
				// For the first level, the purchase achievement is reported only while the social
				// service is connected.
				if ( _socialLogros.EstaConectado() )
				{
					_socialLogros.ReportarLogro( Constantes.GetLogroLaberintoComprado("mundo0nivel0") );
				}
			}
			
		}

		else if ( other.name.Contains("OpcionesNOADS") )
		{
			 _hudInformadorScript.ActivarPanelRestaurarCompras ();
		}

		else if ( other.name.Contains("OpcionesGuardarPartida") )
		{
			_hudInformadorScript.ActivarTextoGuardar ();
			
		}

		else if ( other.name.Contains("OpcionesMusica") )
		{
			_hudInformadorScript.ActivarTextoDesliza ();
		}

		else if ( other.name.Contains("OpcionesSonido") )
		{
			_hudInformadorScript.ActivarTextoDesliza ();
		}

        else if (other.name.Contains("OpcionesCreditos"))
        {
            _hudInformadorScript.ActivarTextoCreditos();
        }

	}

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.name.Contains("mundo"))
        {
            // Unlocked levels are made interactable again on every frame of overlap. Locked ones
            // are left as DecisionDeBotonPrecio set them.
            if (other.gameObject.GetComponent<BotonLaberintoManager>().Desbloqueado == true)
            {
                other.gameObject.GetComponent<Button>().interactable = true;
            }
        }
    }

	void OnTriggerExit2D(Collider2D other)
	{
        if (other.name.Contains("mundo"))
        {
			// Any level that is left is disabled, whatever its lock state. Clearing the selection
			// stops Update from moving the price button.
			other.gameObject.GetComponent<Button>().interactable = false;
			EsconderBotonPrecio ();
			_botonLaberintoSeleccionado = null;
        }
	}

    private void DecisionDeBotonPrecio( Collider2D other)
    {
        string nombreNivel = other.gameObject.name;

        //si esta ya desbloqueado..
		if ( other.gameObject.GetComponent<BotonLaberintoManager>().Desbloqueado == true || Constantes.GetPrecioNivel( nombreNivel ) == 0 )
        {
			other.gameObject.GetComponent<Button>().interactable = true;
            //-- mensaje puedes entrar
			_hudInformadorScript.ActivarTextoDesbloqueado();
        }
        else // esta bloqueado
        {
			// Tells the price button which level a later click will buy.
			_botonPrecio.GetComponent<BotonPrecioManager>().NombreNivelADesbloquear = nombreNivel;

            int precioNivelLaberinto = Constantes.GetPrecioNivel(nombreNivel);

            // With 150 coins, a level priced 100 gets the yellow, clickable button, and one priced
            // 200 gets the red one.
            if (_manager.gameDataRef._datosGuardadosRef.Coins >= precioNivelLaberinto)
            {
                //-- mensaje match para desbloquear
                _hudInformadorScript.ActivarTextoPulsaParaDesbloquear();

                //-- HABILITAR boton clickar-para-desbloquear
                BotonPrecioSePuedeComprar(precioNivelLaberinto, other.gameObject.GetComponent<RectTransform>().position);
            }
            else // no puedo comprarlo
            {
                _hudInformadorScript.ActivarPanelComprarOCoins();

                BotonPrecioNOSePuedeComprar(precioNivelLaberinto, other.gameObject.GetComponent<RectTransform>().position);
            }
        }
    }

	private void EsconderBotonPrecio()
    {
        _botonPrecio.transform.position = new Vector3(_puntoDeEscondidoBotonPrecio.x, _puntoDeEscondidoBotonPrecio.y , 0f );
    }

    private void BotonPrecioSePuedeComprar( int precio, Vector3 posicion )
    {
		Image imagenBoton = _botonPrecio.GetComponent<Image>();
		// A yellow tint marks an affordable level.
		imagenBoton.color = new Color( 1.00f , 0.97f , 0.00f );


        Button pBotonPrecio = _botonPrecio.GetComponent<Button>();
        // CliquearParaDesbloquear later parses this text back as the price, so it must stay a
        // plain integer.
        pBotonPrecio.GetComponentInChildren<Text>().text = precio.ToString();

        RedimensionarBotonesDeCompra(pBotonPrecio);

        // Old listeners are removed first so that repeated decisions on the shared button don't
        // stack several purchase handlers.
        pBotonPrecio.onClick.RemoveAllListeners();
        pBotonPrecio.onClick.AddListener( () => { CliquearParaDesbloquear(pBotonPrecio); }  );

		_botonPrecio.GetComponent<BotonPrecioManager>().SePuedeComprar = true;

        _botonPrecio.transform.position = new Vector3(Screen.width * 0.5f, posicion.y, posicion.z);
    }

    private void BotonPrecioNOSePuedeComprar(int precio, Vector3 posicion)
    {
		Image imagenBoton = _botonPrecio.GetComponent<Image>();
		imagenBoton.color = new Color( 1.00f , 0.0f , 0.0f );

        Button pBotonPrecio = _botonPrecio.GetComponent<Button>();
        pBotonPrecio.GetComponentInChildren<Text>().text = precio.ToString();

        RedimensionarBotonesDeCompra(pBotonPrecio);

        // This also drops any purchase handler. If no reward video is ready, the red button does
        // nothing when clicked.
        pBotonPrecio.onClick.RemoveAllListeners();

        if (_manager._publicidad.EstaListoRewardVideo())
        {
            pBotonPrecio.onClick.AddListener(() => { CliquearParaGanarCoins(); });
        }

		_botonPrecio.GetComponent<BotonPrecioManager>().SePuedeComprar = false;

        _botonPrecio.transform.position = new Vector3(Screen.width * 0.5f, posicion.y, posicion.z);
    }

    /// <summary>
    /// Fixes the button at 195x83 and centres the coin icon, a 10-unit gap and the price text as
    /// one group.
    /// </summary>
    private void RedimensionarBotonesDeCompra( Button boton )
    {
        boton.GetComponent<RectTransform>().sizeDelta = new Vector2(195.00f, 83.00f);

        Text textoPrecio = boton.transform.FindChild("Text").GetComponent<Text>();
        Image imagenCoins = boton.transform.FindChild("ImageCoin").GetComponent<Image>();

        RectTransform textoTransform = textoPrecio.GetComponent<RectTransform>();
        RectTransform imageTransform = imagenCoins.GetComponent<RectTransform>();

        imageTransform.sizeDelta = new Vector2(30.00f, 30.00f);


        textoPrecio.alignment = TextAnchor.UpperLeft;

		textoPrecio.fontSize = 40;


        float anchoDeseadoEntreImagenYTexto = 10;

        // The font size is set before preferredWidth is read, so the width reflects size 40. With
        // a text width of 60, the result is (195 - (30 + 10 + 60)) / 2 = 47.5, so the icon starts
        // 47.5 from the left edge.
        float anchoSobrante = (boton.GetComponent<RectTransform>().sizeDelta.x - ( imageTransform.sizeDelta.x  + anchoDeseadoEntreImagenYTexto + textoPrecio.preferredWidth ) ) / 2;



        // Anchors the icon at the left middle so that anchoredPosition.x is measured from the
        // button's left edge.
        imageTransform.anchorMax = new Vector2(0, 0.5f);
        imageTransform.anchorMin = new Vector2(0, 0.5f);
        imageTransform.pivot = new Vector2(0.00f, 0.5f);
        imageTransform.anchoredPosition = new Vector2(anchoSobrante , 0.00f);

        textoTransform.pivot = new Vector2(0.00f, 0.5f);


        // The text goes just right of the icon plus the gap, measured in the button's local frame.
        // The -5 moves it down slightly.
        textoTransform.localPosition = new Vector2(imageTransform.localPosition.x + imageTransform.sizeDelta.x + anchoDeseadoEntreImagenYTexto, -5.00f );
    }


	/// <summary>
	/// Reads the level name from the BotonPrecioManager and the price from the button text. The
	/// steps then run in order: unlock, hide, message, achievement. Here the achievement is
	/// reported without the connection check used in OnTriggerEnter2D.
	/// </summary>
	public void CliquearParaDesbloquear(Button b)
    {
        string nombreLaberinto = b.GetComponent<BotonPrecioManager>().NombreNivelADesbloquear;
        int precio = int.Parse(b.GetComponentInChildren<Text>().text);

		_manager._audioEngine.ReproducirSonidoBotonMenu ();


        _manager.gameDataRef.DesbloquearNivelPorCompra(nombreLaberinto, precio);

		EsconderBotonPrecio ();

		_hudInformadorScript.ActivarTextoDesbloqueado ();

		_socialLogros.ReportarLogro(Constantes.GetLogroLaberintoComprado(nombreLaberinto));
    }

	public void CliquearParaGanarCoins()
    {
		// Readiness is checked again because the listener was attached earlier, and the video may
		// no longer be ready.
		if (_manager._publicidad.EstaListoRewardVideo())
		{
			_manager._publicidad.MostrarRewardVideo();
		}
    }

	public void ComprarNoADS()
    {

		_manager._audioEngine.ReproducirSonidoBotonMenu ();


		_manager._purchaser.BuyNonConsumable();
    }

	public void RestaurarCompras()
    {
		_manager._audioEngine.ReproducirSonidoBotonMenu ();

		_manager._purchaser.RestorePurchases();
    }

    // Update is called once per frame
    void Update()
    {

		// The snapshot is refreshed only in the main scene. In other scenes the mismatch stays,
		// but nothing else happens.
		if ( _coinsAntiguos != _manager.gameDataRef._datosGuardadosRef.Coins)
        {

			if ( SceneManager.GetActiveScene().name == "EscenaPrincipal" )
			{
            	_coinsAntiguos = _manager.gameDataRef._datosGuardadosRef.Coins;

				if (_botonLaberintoSeleccionado != null && _botonLaberintoSeleccionado.name.Contains("mundo"))
				{
					DecisionDeBotonPrecio(_botonLaberintoSeleccionado);
				}
			}

        }


		// Runs every frame while a level is selected. It hides the price button as soon as the
		// level opens, such as right after a purchase, and otherwise follows the button's height
		// as the list moves.
		if ( _botonLaberintoSeleccionado != null && _botonLaberintoSeleccionado.name.Contains("mundo") )
        {
            // esta desbloqueado
			if (_botonLaberintoSeleccionado.gameObject.GetComponent<BotonLaberintoManager>().Desbloqueado == true || Constantes.GetPrecioNivel(_botonLaberintoSeleccionado.gameObject.name) == 0)
            {
                EsconderBotonPrecio();
            }
            else
            {
                    Vector3 posicionBoton = _botonLaberintoSeleccionado.gameObject.transform.position;

					_botonPrecio.transform.position = new Vector3(Screen.width * 0.5f, posicionBoton.y , posicionBoton.z);
            }

        }
	
	}

    public void ActualizarPremiosDeBotonesDeLaberinto()
    {
        // BroadcastMessage calls ComprobacionDePremios on this object and all its children. With
        // the default options, Unity logs an error if nothing receives it.
        gameObject.BroadcastMessage("ComprobacionDePremios");
    }


}
