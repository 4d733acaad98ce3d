/*
 * Holds the persisted game state (coins, flags, user id, per-world progress and play time) as one
 * object that Constantes.ToBytes and FromBytes convert to and from bytes. A new instance starts
 * with defaults and one Mundo per world. UnirPartidaCon then folds another saved state into it
 * field by field, so both must have the same world and level counts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// Clase que guarda los datos a persistir del juego
[Serializable]
public class DatosGuardados
{
	/// <summary>
	/// Adds the time since mLoadedTime, set when the record is made, to the stored span.
	/// </summary>
	public TimeSpan TotalPlayingTime
	{
		// Computed on each read, so two reads differ by the time elapsed between them.
		get 
		{ 
			TimeSpan mNewPlayingSpan = DateTime.Now.Subtract( mLoadedTime );
			return _mPlayingTime.Add( mNewPlayingSpan );
		}
	}

	// Time Played
	private DateTime mLoadedTime;
	// This is our serialize variable that saves our persisting data
	[SerializeField] TimeSpan _mPlayingTime;
	#region Member Variables
	private bool _llaveConseguida;
	[SerializeField]
	private int _coins;

	[SerializeField]
	private bool _manoDesaparecida;
	[SerializeField]
	private bool _posicionamientoPlataforma;

	[SerializeField]
	private List<Mundo> _mundos;


	[SerializeField]
	private string _idDeUsuario;
	[SerializeField]
	private bool _guardarPartidaEnNuve;


	[SerializeField]
	private bool _noADSComprado;
	#endregion
	// Constructor donde asignamos los valores por defecto...
	public DatosGuardados()
	{
		// mLoadedTime must be set first because TotalPlayingTime reads it; with the stored span
		// still zero, the starting play time is only the moment between these two lines.
		mLoadedTime = DateTime.Now;
		_mPlayingTime = TotalPlayingTime;

		// Iniciales...
		_idDeUsuario = "nada";

		_llaveConseguida = false;
		_coins = 0;

		_manoDesaparecida = false;
		_posicionamientoPlataforma = false;

		_guardarPartidaEnNuve = false;

		_noADSComprado = false;

		_mundos = new List<Mundo>();

		// World names "mundo0", "mundo1" and so on follow the prefix of the level names used in
		// Constantes.
		for( int i = 0; i < StateManager.NumMundos; i++ )
		{
			Mundo mundo = new Mundo();

			mundo.Nombre = "mundo" + i;

			_mundos.Add( mundo );
		}
	}

	public bool NoADSComprado
	{
		get
		{
			return _noADSComprado;
		}

		set
		{
			_noADSComprado = value;
		}
	}

	public bool GuardarPartidaEnNuve
	{
		get
		{
			return _guardarPartidaEnNuve;
		}

		set
		{
			_guardarPartidaEnNuve = value;
		}
	}

	public string IDUsuario
	{
		get
		{
			return _idDeUsuario;
		}

		set
		{
			_idDeUsuario = value;
		}
	}

	public bool LlaveConseguida
	{
		get
		{
			return _llaveConseguida;
		}

		set
		{
			_llaveConseguida = value;
		}
	}


	public int Coins
	{
		get
		{
			return _coins;
		}

		set
		{
			_coins = value;
		}
	}


	public bool ManoDesaparecida
	{
		get
		{
			return _manoDesaparecida;
		}

		set
		{
			_manoDesaparecida = value;
		}
	}


	public bool PosicionamientoPlataforma
	{
		get
		{
			return _posicionamientoPlataforma;
		}

		set
		{
			_posicionamientoPlataforma = value;
		}
	}


	public List<Mundo> Mundos
	{
		get
		{
			return _mundos;
		}

		set 
		{
			_mundos = value;
		}
	}


	// Actualiza la partida por otra que se le envía
	public void UnirPartidaCon( DatosGuardados partida )
	{
		if( partida != null )
		{
			// Coins
			if( partida.Coins != 0 )
				this.Coins = partida.Coins;

			// Unlocked and finished flags only ever move to true. Coins, opened chests and
			// completion time are replaced by the incoming value whenever it is nonzero, even if
			// lower: local coins 300 with incoming 120 become 120, while incoming 0 keeps 300.
			// Both objects are indexed up to StateManager.NumMundos and NumNiveles without bounds
			// checks.
			for( int i = 0; i < StateManager.NumMundos; i++ )
			{
				for( int j = 0; j < StateManager.NumNiveles; j++ )
				{
					if( partida.Mundos[i].Niveles[j].Desbloqueado )
						this.Mundos[i].Niveles[j].Desbloqueado = true;

					if( partida.Mundos[i].Niveles[j].CofresAbiertos != 0 )
						this.Mundos[i].Niveles[j].CofresAbiertos = partida.Mundos[i].Niveles[j].CofresAbiertos;

					if( partida.Mundos[i].Niveles[j].Terminado )
						this.Mundos[i].Niveles[j].Terminado = true;

					if( partida.Mundos[i].Niveles[j].TiempoEnTerminarlo != 0f )
						this.Mundos[i].Niveles[j].TiempoEnTerminarlo = partida.Mundos[i].Niveles[j].TiempoEnTerminarlo;
				}
			}
		}

		else
			Debug.Log( "La partida recuperada de la nuve es nula" );
	}
}
