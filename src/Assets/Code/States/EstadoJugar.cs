using Assets.Code.Interfaces;
using UnityEngine.SceneManagement;

using UnityEngine;

namespace Assets.Code.States
{
	public class EstadoJugar : IStateBase
	{
		//Referencia a State Manager.
		private StateManager _manager;
		
		//Referencia al GameObject del Player. 
		private GameObject _player;
		
		//Referencia al script Player Controller
		private PlayerController _controller;
		
	

		public EstadoJugar( StateManager managerRef )
		{

			_manager = managerRef;
			
			//Si la escena activa no es la del juego, entonces la cargo.
			if (SceneManager.GetActiveScene().name != "EscenaSplashScreen")
			{
				SceneManager.LoadScene("EscenaSplashScreen");
			}
		
		
			// LoadScene finishes on a later frame, so this searches the scene that is active now.
			_player = GameObject.FindGameObjectWithTag("Player");
			
			// With no Player found, _controller stays null.
			if (_player)
			{
				_controller = _player.GetComponent<PlayerController>();
			}
			else
			{
			
			}
			
			// Creating this state is enough to put the manager in Jugar.
			_manager._estado = StateManager.EstadoDeJuego.Jugar;
		
		}
		
		public void StateUpdate( )
		{

		
			if (_manager._estado == StateManager.EstadoDeJuego.Morir)
			{
				
			}
			
		}

		public void ShowIt()
		{


		}

	}
	
	
	   
	
	
}
