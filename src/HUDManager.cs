/*
 * Keeps the in-game HUD in step with saved data: the coin total, the key icon and the
 * opened-chests counter. Each frame Update compares the saved coin total with the value cached in
 * _coinsAntiguos, so any change made through GameData shows up, with the coin animation, without
 * an explicit call. The key and chest parts are skipped in the main and splash scenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDManager : MonoBehaviour {

	private Animator _animUICoins;
	private Text _uiCoins;
	private StateManager _manager;
	private int _coinsAntiguos;
	private Animator _animUILlave;
	private Animator _animUICofreNumero;
	private Text _uiCofreNumero;

	// Use this for initialization
	void Start () {
		_manager = GameObject.FindObjectOfType<StateManager> ();
		_coinsAntiguos = _manager.gameDataRef._datosGuardadosRef.Coins;
		_animUICoins = transform.FindChild ("UICoins").GetComponent<Animator> ();
		_uiCoins = transform.FindChild ("UICoins").GetComponent<Text> ();
		// UICofre is optional; without it the chest fields stay null and ActualizarCofresNumero
		// leaves the text alone.
		if (transform.FindChild("UICofre")) {
			_animUICofreNumero = transform.FindChild ("UICofre").FindChild ("UICofreNumero").GetComponent<Animator> ();
			_uiCofreNumero = transform.FindChild ("UICofre").FindChild ("UICofreNumero").GetComponent<Text> ();
		}
		if(_manager.NombreDeNivel() != "EscenaPrincipal" && _manager.NombreDeNivel() != "EscenaSplashScreen"){
			if(transform.FindChild("UILlave").GetComponent<Animator>() != null){
				_animUILlave = transform.FindChild("UILlave").GetComponent<Animator>();
				OcultarLlave ();
			}
			// Levels start with the counter at zero opened chests.
			ActualizarCofresNumero(0);
		}
		// This first refresh also fires the coin animation at scene start.
		ActualizarUICoins ();
	}

	void Update(){
		if (_manager.gameDataRef._datosGuardadosRef.Coins != _coinsAntiguos) {
			ActualizarUICoins();
			_coinsAntiguos = _manager.gameDataRef._datosGuardadosRef.Coins;
		}
	}

	public void EjecutarAnimacion(){
		if (_animUICoins != null) {
			_animUICoins.SetTrigger ("Animacion");
		}
	}

	private void ActualizarUICoins(){
		if (_uiCoins != null) {
			_uiCoins.text = _manager.gameDataRef._datosGuardadosRef.Coins.ToString();
			EjecutarAnimacion ();
		}
	}

	public void MostrarLlave(){
		if (_animUILlave != null) {
			// Needs the animator found in Start; the icon is made opaque before the trigger.
			Color c = transform.FindChild("UILlave").GetComponent<Image>().color;
			c.a = 1.0f;
			transform.FindChild("UILlave").GetComponent<Image>().color = c;
			_animUILlave.SetTrigger ("Activar");
		}
	}

	public void OcultarLlave(){
		if (_manager.NombreDeNivel () != "EscenaPrincipal" && _manager.NombreDeNivel() != "EscenaSplashScreen") {
			Color c = transform.FindChild("UILlave").GetComponent<Image>().color;
			// The key is hidden by alpha only, so its object stays active.
			c.a = 0.0f;
			transform.FindChild("UILlave").GetComponent<Image>().color = c;		
		}
	}

	public void ActualizarCofresNumero(int cofresAbiertos){
		string nombreNivel = _manager.NombreDeNivel ();
		int numeroTotalDeCofres = Constantes.GetCofresDeNivel (nombreNivel);
		// The main scene and a HUD without UICofre have no counter to update.
		if (nombreNivel != "EscenaPrincipal" && _uiCofreNumero != null) {
			// For example 2 opened of 5 shows "2/5".
			_uiCofreNumero.text = cofresAbiertos + "/" + numeroTotalDeCofres;
		}
	}
}
