/*
 * Drives the options panel: tints the music and effects buttons to show their state, toggles both
 * through AudioEngine and keeps the choice in PlayerPrefs, and shows the ad-removal purchase
 * button with its price only when the purchaser reports that product available.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelOpcionesManager : MonoBehaviour 
{
	private StateManager _stateManager;
	private AudioEngine _audioEngine;
	private SocialLogros _sociallogros;


	public Image _imagenBotonMusica;
	public Image _imagenBotonEFX;

	Color azul = new Color(0f, 1f, 192f / 255f, 1f);
	Color rojo = new Color(255f, 0, 0, 255f);

	public Button _botonCompraNoADS;
	public Text _textoPrecioDeCompraNoADS;
	
	// Use this for initialization
	void Start () 
	{
		_stateManager = FindObjectOfType<StateManager>();
		_audioEngine = _stateManager._audioEngine;

		_sociallogros = _stateManager.gameObject.GetComponent<SocialLogros> ();

		// Button colours are set two seconds after Start through Invoke, while the purchase button
		// is set up at once.
		Invoke("InicializarBotonesDeOpciones",2f);

		IniciarBotonCompraNOADS ();
	}

	public void IniciarBotonCompraNOADS()
	{
		// The button is hidden when there is no purchaser or the product is unavailable; only
		// otherwise is it shown with the price text.
		if(_stateManager._purchaser != null)
		{
			string idsDeComprasNoADS = Constantes.GetIDsDeCompras(Constantes.IdsDeCompras.CompraNoADS);
			if(_stateManager._purchaser.EstaDisponible(idsDeComprasNoADS))
			{
				_botonCompraNoADS.gameObject.SetActive(true);
				_textoPrecioDeCompraNoADS.text = _stateManager._purchaser.RecuperarPrecioDeCompra(idsDeComprasNoADS);
			}
			else
			{
				_botonCompraNoADS.gameObject.SetActive(false);
			}
		}
		else
		{
			_botonCompraNoADS.gameObject.SetActive(false);
		}
	}

	public void InicializarBotonesDeOpciones()
	{
		//Inicializar el sprite de los botones.
		if (_audioEngine._musicaOffOn == 0)
		{
			_imagenBotonMusica.color = azul;
		}
		else
		{
			_imagenBotonMusica.color = rojo;
		}
		
		if (_audioEngine._efxOffOn == 0)
		{
			_imagenBotonEFX.color = azul;
		}
		else
		{
			_imagenBotonEFX.color = rojo;
		}
	}

	public void MusicOffOn()
	{
		_audioEngine.ReproducirSonidoBotonMenu();

		// The flag flips between 0 and 1, and 1 is stored under the musica key as off; for example
		// 0 becomes 1, the music stops and the button turns red.
		if (_audioEngine._musicaOffOn == 0) 
		{
			_audioEngine._musicaOffOn = 1;
			_audioEngine.DesactivarMusica();
			
			_imagenBotonMusica.color = rojo;

			PlayerPrefs.SetInt("musica", 1);

		} 
		else 
		{
			_audioEngine._musicaOffOn = 0;
			_audioEngine.ActivarMusica();
			
			_imagenBotonMusica.color = azul;

			PlayerPrefs.SetInt("musica", 0);
		}
		
		// Save writes the change to disk now rather than at application exit.
		PlayerPrefs.Save();
	}
	
	public void EFXOffOn()
	{
		_audioEngine.ReproducirSonidoBotonMenu();
		
		if (_audioEngine._efxOffOn == 0) 
		{
			_audioEngine._efxOffOn = 1;
			_audioEngine.DesactivarEFX();
			
			_imagenBotonEFX.color = rojo;

			// Same scheme as the music toggle, stored under the efx key.
			PlayerPrefs.SetInt("efx", 1);
			

		} 
		else 
		{
			_audioEngine._efxOffOn = 0;
			_audioEngine.ActivarEFX();
			_imagenBotonEFX.color = azul;

			PlayerPrefs.SetInt("efx", 0);
		}
		
		PlayerPrefs.Save();
	}




}
