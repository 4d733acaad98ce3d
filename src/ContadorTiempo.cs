using UnityEngine;
using UnityEngine.UI;

// Clase que controla el timpo del level
public class ContadorTiempo : MonoBehaviour {


	Text _texto;
	Text _textoNivelHijo;

	// Referencias 
	StateManager _manager;


	// Bandera que indica si la partida esta terminada...
	[HideInInspector]
	public bool _partidaActiva;


	// Asignaciones iniciales
	void Start ()
	{
		_partidaActiva = true;

		_texto = this.gameObject.GetComponent<Text>();
		_textoNivelHijo = this.transform.GetChild( 0 ).GetComponent<Text>();
		_manager = GameObject.FindObjectOfType<StateManager>();

		// The level name must match a key in Constantes.GetTiempoDeNivel, otherwise the limit
		// shows as "/ 0:00".
		float tiempoMaximoNivel = Constantes.GetTiempoDeNivel( _manager.NombreDeNivel() );

		_textoNivelHijo.text = "/ " + SegundosToTiempoFormateado( tiempoMaximoNivel );
	}


	// Actualiza cada frame actualiza el texto del layout...
	void Update ()
	{
		if( _partidaActiva )
		{
			int segundosTranscurridos = (int)Time.timeSinceLevelLoad;

			string tiempoTextoFormateado = SegundosToTiempoFormateado( Time.timeSinceLevelLoad );

			// Past one hour the clock shows "--:--" instead of growing minutes.
			if( segundosTranscurridos > 3600 )
				tiempoTextoFormateado = "--:--";

			_texto.text = tiempoTextoFormateado;
		}
	}


	// Metodo encargado de formatear el tiempo
	string SegundosToTiempoFormateado (float tiempo) {
        string tiempoFormateado;

        // Example: 125.7 seconds gives 2 minutes and 5 seconds, shown as "2:05"; minutes are not
        // wrapped into hours.
        int minutos = Mathf.FloorToInt( tiempo / 60F );
        int segundos = Mathf.FloorToInt( tiempo - minutos * 60);

        tiempoFormateado = string.Format("{0:0}:{1:00}", minutos, segundos);

        return tiempoFormateado;
    }
}
