using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Game-over panel: shows the shared screenshot in a frame and binds the share button.
/// </summary>
public class PanelFinalGameOver : MonoBehaviour 
{
	StateManager _stateManager;
	Button _botonCompartir;
	Button _botonPlay;
	Button _botonRetry;
	Image _imagenBanda;

	Animator _animPanel;

	GameObject _imagenMarco;

	Animator _animFlashFoto;


	void Start()
	{
		_stateManager = FindObjectOfType<StateManager>();
		_botonCompartir = transform.FindChild("BotonCompartir").GetChild(0).GetComponent<Button>();
		_botonPlay = transform.FindChild("BotonPlay").GetChild(0).GetComponent<Button>();
		_botonRetry = transform.FindChild("BotonRetry").GetChild(0).GetComponent<Button>();

		_imagenBanda = transform.FindChild("BandaImagen").GetComponent<Image>();

		_animPanel = gameObject.GetComponent<Animator> ();

		_imagenMarco = GameObject.Find("Canvas/PanelGameOver/BandaMarco");
		_animFlashFoto = GameObject.Find("Canvas/FlashFoto").GetComponent<Animator>();

		AsignacionDeBotones();
	}

	void FlashFoto()
	{
		_animFlashFoto.SetTrigger("Foto");
	}

	//Como el panel esta activado todo el rato, tenemos que assignarlos por scripts
	void AsignacionDeBotones()
	{

		GameObject btnShareGO = GameObject.Find("Canvas/PanelGameOver/BotonCompartir/Boton");
		Button btnShare = btnShareGO.GetComponent<Button>();
		// Listeners are cleared first, so repeated binding never stacks share calls.
		btnShare.onClick.RemoveAllListeners();
		btnShare.onClick.AddListener(() => 
		{
			_stateManager.Compartir();
		});
	}
	public void AsignarScreenShot(Texture2D imagen)
	{
		Rect rec = new Rect(0, 0, imagen.width, imagen.height);
		Vector2 pivote = new Vector2(.5f, .5f);
		
		_imagenBanda.overrideSprite = Sprite.Create(imagen, rec, pivote);

		FlashFoto ();

		RedimensionarImagenMarco (_imagenBanda);
	}

	private void RedimensionarImagenMarco(Image imagenBase)
	{
		//Obtenemos el ancho y el alto de la imagen a tratar.
		float anchoDeLaImagen 	= imagenBase.rectTransform.rect.width;
		float altoDeLaImagen 	= imagenBase.rectTransform.rect.height;



		//Redimensionamos el rectTransform de la imagen marco
		float ancho = anchoDeLaImagen / 6f + anchoDeLaImagen;
		float alto 	= 2*(anchoDeLaImagen / 6f) + altoDeLaImagen;
		Vector2 redimension =  new Vector2 (ancho, alto);

		//Asignación de la nueva dimensión
		_imagenMarco.GetComponent<RectTransform>().sizeDelta = redimension;


		//Recolocar la imagen de la banda para que pueda verse.
		float posY = _imagenMarco.GetComponent<RectTransform>().position.y;
		float posX = _imagenMarco.GetComponent<RectTransform>().position.x;
		// Moves the frame down by width/14, e.g. about 43 for a 600-wide image.
		posY -= anchoDeLaImagen / 14;//lo del valor del 14, lo he comprobado recolocando y es lo que mejor funciona
		
		Vector2 colocar =  new Vector2 (posX, posY);
		_imagenMarco.GetComponent<RectTransform>().position = colocar;

	}

	public void FaseFinalNivel()
	{ 
		StartCoroutine("MostrarPanel");
	}
	
	/// <summary>
	/// Waits 0.1 s before sliding the panel in.
	/// </summary>
	IEnumerator MostrarPanel()
	{
		yield return new WaitForSeconds(.1f);
		
		//visualizamos el panel
		_animPanel.SetTrigger("Centrar");
	}
}
