using System.ServiceModel;
using D3Services.Base.Interfaces;

namespace TORBEVIA.Schedule.Types
{
  /// <summary>
  /// The schedule service contract that 113's ScheduleService serves and its ScheduleClient calls, with the
  /// subscription and ping of every D3 service.
  /// </summary>
  [ServiceContract(Namespace = "http://solrovan.ru", CallbackContract = typeof(IWcfScheduleCallback),
    SessionMode = SessionMode.Required)]
  public interface IWcfScheduleBrowser : IWcfScheduleBrowserBase, IServiceBase
  {
  }
}
