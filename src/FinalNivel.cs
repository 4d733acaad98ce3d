using UnityEngine;

// Script del final del nivel
public class FinalNivel : MonoBehaviour {

	// Objetos
	// De piso inferir
	public ParticleSystem _ParticulaDesdeArriba;
	public ParticleSystem _particulasBasica;

	// De referencias...
	StateManager _manager;	
	ContadorTiempo _contadorDeTiempo;

	// Use this for initialization
	void Start ()
	{
		_manager = GameObject.Find( "GameManager" ).GetComponent<StateManager>();
		_contadorDeTiempo = GameObject.Find( "UIContador" ).GetComponent<ContadorTiempo>();
	}


	// Para indicar el final del nivel...
	void OnTriggerEnter( Collider other )
	{
		// The exit only reacts once the key has been picked up, so touching it earlier does
		// nothing.
		if( _manager.gameDataRef._datosGuardadosRef.LlaveConseguida )
		{
			if( other.gameObject.tag == "Player" )
			{
				// Detenemos el contador de tiempo...
				_contadorDeTiempo._partidaActiva = false;

				// Detenemos el movimiento del player... y decimos que culmino el nivel
				other.gameObject.GetComponent<PlayerController>().RecorridoFinalNivel( this.gameObject.transform );

				if( _ParticulaDesdeArriba.isPlaying )
					_ParticulaDesdeArriba.Stop();

				// Stopping and then simulating 1 second makes the effect start already developed
				// rather than from empty.
				_ParticulaDesdeArriba.Simulate( 1f );
				_ParticulaDesdeArriba.Play();

				// Activamos el sonido de level complete...
				_manager._audioEngine.ReproducirSonidoVictoria();

				// The elapsed time is read here, after the clock has stopped, so it is the
				// finishing time that gets passed on.
				other.gameObject.GetComponent<PlayerController>().NivelTerminado( Time.timeSinceLevelLoad ); // Partida culminada...
			}
		}
	}

	public void ActivarParticulaFinalDeNivel()
	{
		if( _particulasBasica != null )
		{
			if( _particulasBasica.isPlaying )		// Preguntamos por esta para la particula basica de la finalización
				_particulasBasica.Stop();

			_particulasBasica.Simulate( 1f );
			_particulasBasica.Play();
		}
	}    
}
