/*
 * Sends a command string synchronously and returns the reply text.
 */
namespace Solrovan.ManCamSystem.Objects.Driver.Panasonic
{
	public interface IHttpExplorer
	{
		string SendSyncCommand( string cmd );
	}
}
