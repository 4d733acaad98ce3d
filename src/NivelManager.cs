using UnityEngine;

/// <summary>
/// Resets per-level state when a scene starts.
/// </summary>
public class NivelManager : MonoBehaviour {

	
	//Referencia al GameManager
	StateManager _manager;
	
	HUDManager _hudManager;

	CamaraController _camaraController;

	
	void Start()
	{
		//Referencia
		_manager = GameObject.Find("GameManager").GetComponent<StateManager>();
		
		//Referencia HUDManager
		_hudManager = GameObject.Find("HUD").GetComponent<HUDManager>();

		_camaraController = Camera.main.GetComponent<CamaraController>();

		// Order matters: the camera is placed before the lock is cleared in ReiniciarParametros,
		// and the key flag is reset before the HUD key is hidden.
		PosicionarCamara ();
		LlaveDeNivelAFalse();
		ReiniciarParametros();
		OcultarHUDLlave();
		EliminarCofresEscenaPrincipal ();
		
	}

	private void LlaveDeNivelAFalse()
	{
		_manager.gameDataRef.LlaveConseguidaAFalse();
	}

	private void OcultarHUDLlave()
	{
		// The main and splash scenes are skipped, the HUD is assumed to have no key there.
		if (_manager.NombreDeNivel() != "EscenaPrincipal"
			&& _manager.NombreDeNivel() != "EscenaSplashScreen") {
			
			_hudManager.OcultarLlave();
		}
	}

	private void PosicionarCamara()
	{
		//Se ajusta la cambra cada vez que cargue la escena principal.
		if (_manager.NombreDeNivel() == "EscenaPrincipal") {

			// Camera start depends on whether the tutorial hand was dismissed.
			if (_manager.gameDataRef._datosGuardadosRef.ManoDesaparecida) {
				Camera.main.transform.position = new Vector3 (29.66364f, 26.49f, 7.6f);
			} else {
				Camera.main.transform.position = new Vector3 (18.8516f, 16.33707f, -15.99484f);
			}
		}
	}

	private void EliminarCofresEscenaPrincipal()
	{
		//Eliminar Cofres de la escena principal
		if (_manager.NombreDeNivel () == "EscenaPrincipal") {

			// Requires an object named Obs_Cofres in the main scene when this flag is set;
			// otherwise Find returns null and the loop throws.
			if (_manager.gameDataRef._datosGuardadosRef.PosicionamientoPlataforma) {
				GameObject Cofres = GameObject.Find ("Obs_Cofres");
				foreach (Transform child in Cofres.transform) {

					if (child != null) {
						Destroy (child.gameObject);
					}

				}
			}
		}
	}

	private void ReiniciarParametros()
	{
		//Para se centre la camara.
		_camaraController.SetBloquearPosicion(false);
		//Ponemos por defecto que el juego comienza en jugar.
		_manager._estado = StateManager.EstadoDeJuego.Jugar;
		//Le decimos que no esta en gameOver por si acaso.
		_manager._gameOver = false;


	}
}
