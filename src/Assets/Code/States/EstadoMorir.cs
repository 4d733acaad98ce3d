/*
 * State object that stores the StateManager and finds the GameObject named Player when built;
 * StateUpdate and ShowIt do nothing.
 */
using UnityEngine;
using Assets.Code.Interfaces;
using UnityEngine.SceneManagement;

namespace Assets.Code.States
{
	public class EstadoMorir : IStateBase
	{

		private StateManager manager;
		private GameObject player;
	
		
		
		public EstadoMorir( StateManager managerRef )
		{
			manager = managerRef;
			player = GameObject.Find("Player");
			
		}
		
		public void StateUpdate( )
		{
		}
		
		public void ShowIt()
		{


		}

	}
	
	
	
	
	
}
