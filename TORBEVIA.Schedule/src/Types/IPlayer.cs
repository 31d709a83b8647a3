using System.ServiceModel;
using D3Services.Base.Interfaces;

namespace TORBEVIA.Schedule.Types
{
	/// <summary>
	/// What a player is asked and told: 150's PlayerImpl and 124's XIPlayer control one, 113's PlayerService
	/// serves it, and 113's PlayerClient is one on the other side of the service.
	/// </summary>
	public interface IPlayerControl : IPlayerData, IPlayerCmd
	{
	}

	public interface IPlayer : IPlayerControl, IPlayerStatusNotify, IPlayerScheduleChangedNotify
	{
	}

	/// <summary>
	/// The player of the player service as the views import it (113's PlayerClient), which takes the service's
	/// callbacks itself.
	/// </summary>
	public interface IPlayerClient : IPlayer, IPlayerCallback
	{
	}

	/// <summary>
	/// The player service contract that 113's PlayerService serves and its PlayerClient calls, with the
	/// subscription and ping of every D3 service.
	/// </summary>
	[ServiceContract(Namespace = "http://solrovan.ru", CallbackContract = typeof(IPlayerCallback),
		SessionMode = SessionMode.Required)]
	public interface IPlayerService : IPlayerCmd, IPlayerData, IServiceBase
	{
	}
}
