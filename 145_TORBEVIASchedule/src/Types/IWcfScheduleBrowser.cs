using System.ServiceModel;

namespace TORBEVIA.Schedule.Types
{
  /// <summary>
  /// The schedule service contract that 113's ScheduleService serves and its ScheduleClient calls.
  /// </summary>
  [ServiceContract(Namespace = "http://solrovan.ru", CallbackContract = typeof(IWcfScheduleCallback),
    SessionMode = SessionMode.Required)]
  public interface IWcfScheduleBrowser : IWcfScheduleBrowserBase
  {
  }
}
