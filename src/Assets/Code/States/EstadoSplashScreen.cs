using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Code.Interfaces;

namespace Assets.Code.States
{
    public class EstadoSplashScreen : IStateBase
    {
		
        private GameObject _gameController;
		
		private SplashScreen _scriptSplashScreen;
		
		private StateManager _manager;
		
        public EstadoSplashScreen(StateManager managerRef)
        {
			
			_manager = managerRef;
			
			
			//Si la escena activa NO es la del juego, entonces la cargo.
			if (SceneManager.GetActiveScene().name != "EscenaSplashScreen")
			{
				SceneManager.LoadScene("EscenaSplashScreen");
				
			}
		
			// The constructor sets the manager's state itself.
			_manager._estado = StateManager.EstadoDeJuego.SplashScreem;
			
			// While the splash scene is still loading, its GameController is looked up in StateUpdate.
			_gameController = GameObject.Find("GameController");
			if (_gameController)
			{
				_scriptSplashScreen = _gameController.GetComponent<SplashScreen>();
			}
			
	
		}

        public void StateUpdate()
        {
			
			if (!_scriptSplashScreen && GameObject.Find("GameController"))
			{
				_gameController = GameObject.Find("GameController");
				_scriptSplashScreen = _gameController.GetComponent<SplashScreen>();
			}
			
			// Polled every update; once _cambio is true the play state is entered.
			if (_scriptSplashScreen && _scriptSplashScreen._cambio)
			{
				nextScene();
			}
			
		}
		
	
		
        public void ShowIt()
        {
		
        }
		
		/// <summary>
		/// The new EstadoJugar's constructor sets the state to Jugar.
		/// </summary>
		public void nextScene()
        {
			//Switch to level state
            _manager.SwitchState(new EstadoJugar(_manager));
        }
		
    }
}
