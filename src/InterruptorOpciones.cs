/*
 * Links a floor switch to the options menu. While the player stands in its trigger the switch
 * stays down, the bottom options panel slides to its show point and HUDInformadorManager opens its
 * top panel; leaving raises the switch and slides both away. The show and hide points are computed
 * once in Start from the screen height, the canvas scale factor and the panel height.
 */
using UnityEngine;
using UnityEngine.UI;

public class InterruptorOpciones : MonoBehaviour {

	private Animator _animator;
	private AudioSource _sonido;
	private StateManager _manager;
	public GameObject _panelOpciones;
	public RectTransform _rectPanelOpciones;
	public HUDInformadorManager _hudInformadorScript;
	private Vector2 _puntoPanelEsconder;
	private Vector2 _puntoPanelMostrar;
	private Canvas _canvas;


	// Use this for initialization
	void Start () {
		_canvas = GameObject.Find ("Canvas").GetComponent<Canvas> ();
		_animator = gameObject.GetComponent<Animator>();
		_sonido = gameObject.GetComponent<AudioSource>();
		_manager = GameObject.Find ("GameManager").GetComponent<StateManager>();
		_puntoPanelEsconder = Constantes.GetPuntoMostrarPanel(Constantes.PuntosPaneles.PanelInferiorEsconder, Screen.height, 0.0f, 0);
		// Only the show point uses the canvas scale and panel height; the hide point passes zero
		// for both.
		_puntoPanelMostrar = Constantes.GetPuntoMostrarPanel(Constantes.PuntosPaneles.PanelInferiorMostrar, Screen.height, _canvas.scaleFactor, _rectPanelOpciones.rect.height);
	}

	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			BajarInterruptor();
			MostrarPanelOpciones();
			_hudInformadorScript.ActivarGeneral();
		}
	}

	void OnTriggerExit(Collider other){
		if(other.tag == "Player"){
			SubirInterruptor();
			EsconderPanelOpciones();
			_hudInformadorScript.DesactivarGeneral();
		}
	}

	public void BajarInterruptor(){
		_animator.SetTrigger ("Abajo"); 
		ReproducirAudio ();
	}

	public void SubirInterruptor(){
		_animator.SetTrigger ("Arriba"); 
		ReproducirAudio ();
	}

	public void ReproducirAudio(){
		_sonido.Play ();
	}

	private void MostrarPanelOpciones(){
		// The tween runs on the panel's object but sends its updates to this component's
		// MoveGuiElement, which moves the panel.
		iTween.ValueTo(_rectPanelOpciones.gameObject, iTween.Hash("name", "mostrar", "from", _rectPanelOpciones.anchoredPosition, "to", _puntoPanelMostrar, "time", 0.2f, "onupdatetarget", gameObject, "onupdate", "MoveGuiElement", "easeType", iTween.EaseType.easeOutExpo));
	}

	private void EsconderPanelOpciones(){
		iTween.ValueTo(_rectPanelOpciones.gameObject, iTween.Hash("name", "ocultar", "from", _rectPanelOpciones.anchoredPosition, "to", _puntoPanelEsconder, "time", 0.2f, "onupdatetarget", gameObject, "onupdate", "MoveGuiElement", "easeType", iTween.EaseType.easeInBack));
	}
	
	/// <summary>
	/// Applies each interpolated position from the show and hide tweens.
	/// </summary>
	public void MoveGuiElement(Vector2 position){
		_rectPanelOpciones.anchoredPosition = position;
	}
}
