/*
 * Animates the top information panel and the text items inside it. Each item is an Animator driven
 * by the bool "animacion", and the items form two groups in which turning one on turns the others
 * off: the unlock messages with the buy-or-earn panel, and the restore, save, swipe and credits
 * texts. ActivarGeneral and DesactivarGeneral play a menu sound and slide the whole panel between
 * two points worked out in Start; hiding also switches every item off.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDInformadorManager : MonoBehaviour {

	public Animator _animTextoDesbloqueado;
	public Animator _animTextoPulsaParaDesbloquear;
	public Animator _animTextoPanelBotonesComprarCoins;
	public Animator _animRestauraCompras;
	public Animator _textoGuardar;
	public Animator _textoDesliza;
	public Animator _textoCreditos;

	private StateManager _manager;
	public Text _textoPrecioDeCompra;
	public Text _textoDescripcionGuardar;
	private RectTransform _rect;
	private Vector2 _puntoPanelMundoEsconder;
	private Vector2 _puntoPanelMundoMostrar;
	private Canvas _canvas;

	// Use this for initialization
	void Start () {
		_canvas = GameObject.Find ("Canvas").GetComponent<Canvas> ();
		_rect = gameObject.GetComponent<RectTransform> ();
		// The hide point is asked for with zero scale and height, so only the shown position
		// depends on the canvas scale factor and this panel's height.
		_puntoPanelMundoEsconder = Constantes.GetPuntoMostrarPanel(Constantes.PuntosPaneles.PanelSuperiorEsconder, Screen.height, 0.0f, 0);
		_puntoPanelMundoMostrar = Constantes.GetPuntoMostrarPanel(Constantes.PuntosPaneles.PanelSuperiorMostrar, Screen.height, _canvas.scaleFactor, _rect.rect.height);
		_manager = GameObject.Find ("GameManager").GetComponent<StateManager>();
		// Every item starts off, whatever its Animator's default is.
		_animTextoPulsaParaDesbloquear.SetBool ("animacion", false);
		_animTextoPanelBotonesComprarCoins.SetBool ("animacion", false);
		_animTextoDesbloqueado.SetBool ("animacion", false);
		_animRestauraCompras.SetBool ("animacion", false);
		_textoGuardar.SetBool ("animacion", false);
		_textoDesliza.SetBool ("animacion", false);
		_textoCreditos.SetBool ("animacion", false);
		//TRADUCCION
		_textoDescripcionGuardar.text = Constantes.GetTexto(Constantes.LugaresLocalizacion.DescripcionGuardarPartidaOpciones);
	}
	
	/// <summary>
	/// Turns on the unlocked text after clearing the other two items of its group.
	/// </summary>
	public void ActivarTextoDesbloqueado(){
		_animTextoPulsaParaDesbloquear.SetBool ("animacion", false);
		_animTextoPanelBotonesComprarCoins.SetBool ("animacion", false);
		_animTextoDesbloqueado.SetBool ("animacion", true);
	}
	
	public void ActivarTextoPulsaParaDesbloquear(){
		_animTextoDesbloqueado.SetBool ("animacion", false);
		_animTextoPanelBotonesComprarCoins.SetBool ("animacion", false);
		_animTextoPulsaParaDesbloquear.SetBool ("animacion", true);
	}

	public void ActivarPanelComprarOCoins(){
		//Si no se ha creado el ADS
		if (_manager._publicidad != null) {
			// The earn-coins button shows only when the ads object exists and a reward video is
			// ready; otherwise it is hidden.
			if (_manager._publicidad.EstaListoRewardVideo ()) {
				transform.Find ("PanelBotonesComprarOCoins/BotonGanarCoins").gameObject.SetActive (true);
			} else {
				transform.Find ("PanelBotonesComprarOCoins/BotonGanarCoins").gameObject.SetActive (false);
			}
		} else {
			transform.Find ("PanelBotonesComprarOCoins/BotonGanarCoins").gameObject.SetActive (false);	
		}
		//SI no se ha creado la compra de coins
		if (_manager._purchaser != null) {
			// The real-money button shows only when the purchaser exists and the coin product is
			// available, and then its price text comes from the purchaser; otherwise the button is
			// hidden and the price text keeps its previous value.
			string idCompraCoins = Constantes.GetIDsDeCompras (Constantes.IdsDeCompras.CompraCoins);
			if (_manager._purchaser.EstaDisponible (idCompraCoins)) {
				transform.Find ("PanelBotonesComprarOCoins/BotonComprarReal").gameObject.SetActive (true);
				_textoPrecioDeCompra.text = _manager._purchaser.RecuperarPrecioDeCompra (idCompraCoins);
			} else {
				transform.Find ("PanelBotonesComprarOCoins/BotonComprarReal").gameObject.SetActive (false);
			}
		} else {
			transform.Find ("PanelBotonesComprarOCoins/BotonComprarReal").gameObject.SetActive (false);	
		}
		// The buttons are set before the panel's animation is switched on.
		_animTextoDesbloqueado.SetBool ("animacion", false);
		_animTextoPulsaParaDesbloquear.SetBool ("animacion", false);
		_animTextoPanelBotonesComprarCoins.SetBool ("animacion", true);
	}

	/// <summary>
	/// The options-group items follow the same pattern: the chosen Animator is set last, after its
	/// three siblings are cleared.
	/// </summary>
	public void ActivarPanelRestaurarCompras(){
		_textoGuardar.SetBool ("animacion", false);
		_textoDesliza.SetBool ("animacion", false);
		_textoCreditos.SetBool ("animacion", false);
		_animRestauraCompras.SetBool ("animacion", true);
	}

	public void ActivarTextoGuardar(){
		_animRestauraCompras.SetBool ("animacion", false);
		_textoDesliza.SetBool ("animacion", false);
		_textoCreditos.SetBool ("animacion", false);
		_textoGuardar.SetBool ("animacion", true);
	}

	public void ActivarTextoDesliza(){
		_textoGuardar.SetBool ("animacion", false);
		_animRestauraCompras.SetBool ("animacion", false);
		_textoCreditos.SetBool ("animacion", false);
		_textoDesliza.SetBool ("animacion", true);
	}

	public void ActivarTextoCreditos(){
		_textoGuardar.SetBool ("animacion", false);
		_textoDesliza.SetBool ("animacion", false);
		_animRestauraCompras.SetBool ("animacion", false);
		_textoCreditos.SetBool ("animacion", true);
	}

	public void ActivarGeneral(){
		_manager._audioEngine.ReproducirSonidoMenuAbriendo ();
		GeneralMostrar ();
	}

	public void DesactivarGeneral(){
		_manager._audioEngine.ReproducirSonidoMenuCerrando ();
		GeneralEsconder ();
	}

	private void GeneralMostrar(){
		iTween.ValueTo(gameObject, iTween.Hash("name", "mostrar", "from", _rect.anchoredPosition, "to", _puntoPanelMundoMostrar, "time", 0.2f, "onupdatetarget", gameObject, "onupdate", "MoveGuiElement", "easeType", iTween.EaseType.easeOutExpo));
	}

	private void GeneralEsconder(){
		// All seven items are cleared so the next opening starts with none showing, then the panel
		// slides to the hide point.
		_animTextoPulsaParaDesbloquear.SetBool ("animacion", false);
		_animTextoPanelBotonesComprarCoins.SetBool ("animacion", false);
		_animTextoDesbloqueado.SetBool ("animacion", false);
		_textoGuardar.SetBool ("animacion", false);
		_textoDesliza.SetBool ("animacion", false);
		_textoCreditos.SetBool ("animacion", false);
		_animRestauraCompras.SetBool ("animacion", false);
		iTween.ValueTo(gameObject, iTween.Hash("name", "ocultar", "from", _rect.anchoredPosition, "to", _puntoPanelMundoEsconder, "time", 0.2f, "onupdatetarget", gameObject, "onupdate", "MoveGuiElement", "easeType", iTween.EaseType.easeInBack));
	}

	/// <summary>
	/// iTween calls this by name on each update through the onupdate option, so it can stay
	/// private.
	/// </summary>
	private void MoveGuiElement(Vector2 position){
		_rect.anchoredPosition = position;
	}

}
