/*
 * Receiver contract for a CmdResult that a driver delivers back.
 */
namespace Solrovan.ManCamSystem.Objects.Driver
{
	public interface ICallbackReceived
	{
		void CallbackReceivedData( CmdResult cmdResult );
	}
}
