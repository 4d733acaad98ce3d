/*
 * Drives the panel that asks whether to keep the game in the cloud. Yes stores the opt-in through
 * GameData, then either loads the cloud save and grants an achievement when SocialLogros is
 * connected or asks it to connect; No stores the refusal. Showing the panel freezes player
 * movement and hiding it frees it again, both by tweening the panel's anchored position.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDGuardarPartida : MonoBehaviour {
	private StateManager _manager;
	public RectTransform _rectPanel;
	public Text _textoDescripcion;
	private PlayerController _playerController;
	public UIManager _uiManager;
	public OpcionesGuardarPartidaBoton _botonGuardarPartida;
	// Use this for initialization
	void Start () {
		_manager = GameObject.Find ("GameManager").GetComponent<StateManager>();
		// Once PosicionamientoPlataforma is saved the panel is removed; Destroy takes effect at
		// frame end, so the rest of Start still runs.
		if (_manager.gameDataRef._datosGuardadosRef.PosicionamientoPlataforma) {
			Destruir();
		}
		_playerController = GameObject.Find ("Player").GetComponent<PlayerController>();
		//TRADUCION
		_textoDescripcion.text = Constantes.GetTexto(Constantes.LugaresLocalizacion.DescripcionGuardarPartida);
	}

	public void GuardarSi(){
		_manager._audioEngine.ReproducirSonidoBotonMenu ();
		_manager.gameDataRef.SetGuardarPartidaEnNuve (true);
		if(_manager.gameObject.GetComponent<SocialLogros>().EstaConectado()){
			SocialLogros sl = _manager.gameObject.GetComponent<SocialLogros>();
			if(sl.EstaConectado()){
				sl.LoadFromCloud();
			}else{
				sl.Conectar();
			}
			string idLogroGP = Constantes.GetIdLogroGooglePlay(Constantes.IdsLogrosGooglePlay.kSalvarJuegoEnNuve);
			sl.unlockAchievement(100, idLogroGP);
			_botonGuardarPartida.CambiarTexto();
		}else{
			_manager.gameObject.GetComponent<SocialLogros>().Conectar();
		}
		// The maze reward buttons are refreshed two seconds after the cloud load or connect
		// request has been issued.
		Invoke ("ActualizarBotonesDeLaberinto", 2.0f);
		EsconderPanel ();
	}

	public void GuardarNO(){
		_manager._audioEngine.ReproducirSonidoBotonMenu ();
		_manager.gameDataRef.SetGuardarPartidaEnNuve (false);
		EsconderPanel ();
	}

	public void MostrarPanel(){
		_playerController._movimientoActivo = false;
		// Movement stops and the current route is cleared before the panel slides to the anchor
		// origin.
		_playerController.ResetearRutaPlayer ();
		iTween.ValueTo(_rectPanel.gameObject, iTween.Hash("name", "mostrar", "from", _rectPanel.anchoredPosition, "to", new Vector2(0, 0), "time", 0.2f, "onupdatetarget", gameObject, "onupdate", "MoveGuiElement", "easeType", iTween.EaseType.easeOutExpo));
	}
	
	public void EsconderPanel(){
		_playerController._movimientoActivo = true;
		// The hide target lies twice the screen height up, off screen.
		iTween.ValueTo(_rectPanel.gameObject, iTween.Hash("name", "ocultar", "from", _rectPanel.anchoredPosition, "to", new Vector2(Screen.width * 0.5f, Screen.height*2.0f), "time", 0.2f, "onupdatetarget", gameObject, "onupdate", "MoveGuiElement", "easeType", iTween.EaseType.easeInBack));
	}

	public void MoveGuiElement(Vector2 position){
		_rectPanel.anchoredPosition = position;
	}

	private void Destruir(){
		GameObject.Destroy (gameObject);
	}

	private void ActualizarBotonesDeLaberinto(){
		_uiManager.ActualizarPremiosDeBotonesDeLaberinto ();
	}
}
