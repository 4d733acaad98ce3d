using UnityEngine;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Level-complete panel: rates time and chests, unlocks achievements, sends analytics and saves the
/// level.
/// </summary>
public class PanelFinalNivelManager : MonoBehaviour 
{
	StateManager _stateManager;
	SocialLogros _socialLogros;

	Animator _animPanel;

	Animator _animCofre;
	Animator _animReloj;
	Animator _animLlave;

	Dictionary<string, object> _dict = new Dictionary<string, object> ();

	// Use this for initialization
	void Start () 
	{
		//Referencia
		_stateManager = FindObjectOfType<StateManager>();
		_socialLogros = FindObjectOfType<SocialLogros> ();

		//motor de animaciones de este panel
		_animPanel = gameObject.GetComponent<Animator> ();


		//Referencia a los obejtos dentro del panel
		_animReloj = transform.GetChild(0).GetComponent<Animator>();
		_animCofre = transform.GetChild(1).GetComponent<Animator>();
		_animLlave = transform.GetChild(2).GetComponent<Animator>();


		AsignacionDeBotones();

		
		
	}
	public void faseFinalNivel(float tiempo, int cofresAbiertos){
		//Variable que se manda a Analytics
		_dict ["level_id"] = _stateManager.NombreDeNivel ();
		_dict["completado"] = true;
		_dict ["Premio_Cofres"] = false;
		_dict ["Premio_Tiempo"] = false;
		_dict ["coins"] = _stateManager.gameDataRef._datosGuardadosRef.Coins;
		
		_dict ["cofres_Abiertos"] = cofresAbiertos;
		_dict ["tiempo_terminarlo"] = tiempo;

		string nivelActual = _stateManager.NombreDeNivel ();
		float tiempoDeNivelActual = Constantes.GetTiempoDeNivel (nivelActual);
		int cofresDeNivelActual = Constantes.GetCofresDeNivel (nivelActual);

		//Comprobacion de resultados y animaciones asignadas.
		//Comprobar Tiempo
		if (tiempo < tiempoDeNivelActual){
			//CONSEGUIDO PREMIO DE TIEMPO
			//Animaciones de Reloj
			_animReloj.SetTrigger("Premio");
			//Guardar Premio en datos de analytics
			_dict["Premio_Tiempo"] = true;

			//SUBIR LOGRO TIEMPO
			if (_stateManager.NombreDeNivel () == "mundo0nivel0") {
				string logroId = Constantes.GetIdLogroGooglePlay (Constantes.IdsLogrosGooglePlay.kNivel1Tiempo);
				_socialLogros.unlockAchievement (100, logroId);
			}

		}else{
			//NO CONSEGUIDO PREMIO DE TIEMPO
			//Animaciones de Reloj
			_animReloj.SetTrigger("NoPremio");
		}

		//Comprobar Cofres
		if (cofresAbiertos >= cofresDeNivelActual){
			//CONSEGUIDO PREMIO DE COFRES
			//Animaciones de Cofre
			_animCofre.SetTrigger("Premio");
			//Guardar Premio en datos de analytics
			_dict["Premio_Cofres"] = true;

			//SUBIR LOGROS COFRES

			if (_stateManager.NombreDeNivel () == "mundo0nivel0") {
				string logroId = Constantes.GetIdLogroGooglePlay (Constantes.IdsLogrosGooglePlay.kNivel1Cofres);
				_socialLogros.unlockAchievement (100, logroId);
			} else if (_stateManager.NombreDeNivel () == "mundo0nivel1") {
				string logroId = Constantes.GetIdLogroGooglePlay (Constantes.IdsLogrosGooglePlay.kNivel2Cofres);
				_socialLogros.unlockAchievement (100, logroId);

			}

			//SUBIR LOGROS 5 NIVELES COMPLETADOS
			int numeroNivelesCompletados = _stateManager.gameDataRef.GetLaberintosDesbloqueados();
			// Counts 10 to 14 unlock neither the 5-level nor the 15-level achievement here.
			if(numeroNivelesCompletados >= 5 && numeroNivelesCompletados <= 9)
			{
				string logroId = Constantes.GetIdLogroGooglePlay (Constantes.IdsLogrosGooglePlay.k5NivelesCompletados);
				_socialLogros.unlockAchievement (100, logroId);

			}else if(numeroNivelesCompletados >= 15){
				
				//LOGRO COMPLETAR 15 NIVELES COMPLETADOS
				string logroId = Constantes.GetIdLogroGooglePlay (Constantes.IdsLogrosGooglePlay.k15NivelesCompletados);
				_socialLogros.unlockAchievement (100, logroId);
				
			}

			//SUBIR LOGRO MISION COMPLETADA PARA MUNDO 0
			bool mision0Completada = _stateManager.gameDataRef.GetMundoCompletado (0);
			bool mision1Completada = _stateManager.gameDataRef.GetMundoCompletado (1);
			if (mision0Completada){

				string logroId = Constantes.GetIdLogroGooglePlay (Constantes.IdsLogrosGooglePlay.kMundo0Completado);
				_socialLogros.unlockAchievement (100, logroId);

			}

			//SUBIR LOGRO MISION COMPLETADA PARA MUNDO 1
			if (mision1Completada) {

				string logroId = Constantes.GetIdLogroGooglePlay (Constantes.IdsLogrosGooglePlay.kMundo1Completado);
				_socialLogros.unlockAchievement (100, logroId);

			}

		}else{
			//NO CONSEGUIDO PREMIO DE COFRES
			_animCofre.SetTrigger("NoPremio");

		}

		//Animacion Llave
		_animLlave.SetTrigger("Premio");


		//Enviamos resultados a Analytics
		Analytics.CustomEvent ("NivelCompletado", _dict);

		// The panel shows only if an Animator is present; data is saved either way.
		if (_animPanel != null) {
			StartCoroutine("MostrarPanel");
		}

		//Guardamos los datos del nivel
		_stateManager.gameDataRef.GuardarDatosDeNivel(tiempo, cofresAbiertos);



		//Logro nivel 1 completado
		if (_stateManager.NombreDeNivel () == "mundo0nivel0") {
			string logroId = Constantes.GetIdLogroGooglePlay (Constantes.IdsLogrosGooglePlay.kNivel1Completado);
			_socialLogros.unlockAchievement (100, logroId);
		}
		else if (_stateManager.NombreDeNivel () == "mundo0nivel1") {
			//Logro nivel 2 completado
			string logroId = Constantes.GetIdLogroGooglePlay (Constantes.IdsLogrosGooglePlay.kNivel2Completado);
			_socialLogros.unlockAchievement (100, logroId);
		}

	}
	
	IEnumerator MostrarPanel()
	{
		// The 2-second wait lets the reward animations play before the panel slides in.
		yield return new WaitForSeconds(2f);

		//visualizamos el panel
		_animPanel.SetTrigger("Centrar");


		//Reproducimos sonido
		_stateManager._audioEngine.ReproducirSonidoMenuAbriendo();

	}

	
	void AsignacionDeBotones()
	{
		
		GameObject btnShareGO = GameObject.Find("Canvas/PanelFinalNivel/BotonCompartir/Boton");
		Button btnShare = btnShareGO.GetComponent<Button>();
		btnShare.onClick.RemoveAllListeners();
		btnShare.onClick.AddListener(() => 
		                                 {
			_stateManager.Compartir();
		});
		
	}
}
