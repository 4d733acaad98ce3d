/*
 * Shows and toggles the cloud-save setting: the label reads On or Off with matching colours, and
 * when the setting is on it also starts a cloud load through SocialLogros.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpcionesGuardarPartidaBoton : MonoBehaviour 
{
	private StateManager _stateManager;
	private AudioEngine _audioEngine;

	public Text _texto;
	public Image _imagen;

	Color azul = new Color(0f, 1f, 192f / 255f, 1f);
	Color rojo = new Color(255f, 0, 0, 255f);

	// Use this for initialization
	void Start () 
	{
		_stateManager = FindObjectOfType<StateManager> ();
		_audioEngine = _stateManager._audioEngine;

		CambiarTexto ();
	}

	public void CambiarTexto()
	{
		// Runs at Start and after each toggle, so while the setting is on, each of these calls
		// starts a cloud load.
		if (_stateManager.gameDataRef.GetGuardarPartidaEnNuve ()) {

			_texto.text = "On";
			_texto.color = azul;
			_imagen.color = azul;

			SocialLogros sociallogros = _stateManager.gameObject.GetComponent<SocialLogros> ();
			sociallogros.LoadFromCloud ();
				
		} else {
			
			_texto.text = "Off";
			_texto.color = rojo;
			_imagen.color = rojo;

		}

	}
	
	/// <summary>
	/// Button handler: plays the click sound, flips the stored flag, then redraws through
	/// CambiarTexto.
	/// </summary>
	public void ConmutarSincronizarPartida()
	{
		_audioEngine.ReproducirSonidoBotonMenu();

		if (_stateManager.gameDataRef.GetGuardarPartidaEnNuve ()) {
			
			_stateManager.gameDataRef.SetGuardarPartidaEnNuve(false);
			CambiarTexto();
			
		} else {
			
			_stateManager.gameDataRef.SetGuardarPartidaEnNuve(true);
			CambiarTexto();		
		}

	}
}
