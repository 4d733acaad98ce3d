/*
 * Declares the two methods, StateUpdate and ShowIt, that an implementing type must provide.
 */
namespace Assets.Code.Interfaces
{
	public interface IStateBase
	{
		void StateUpdate();

		void ShowIt();
	}
}
