/*
 * Contract for one HTTP-driven camera setting. It holds a speed value and reads or changes state,
 * position and value through an IHttpExplorer client.
 */
namespace Solrovan.ManCamSystem.Objects.Driver.Panasonic
{
	public interface IPanasonicCommand
	{
		int GetSpeed();
		void SetSpeed( int user_speed );
		bool ChangeState( IHttpExplorer client, object state_type );
		int GetPosition( IHttpExplorer client );
		bool SetPosition( IHttpExplorer client, int position, string format = "X3" );
		string GetValue( IHttpExplorer client );
	}

	/// <summary>
	/// Speed direction, with Stop = 1 sitting between Left = 0 and Right = 2.
	/// </summary>
	public enum SpeedType : int
	{
		Left = 0,
		Stop = 1,
		Right = 2
	}
}
