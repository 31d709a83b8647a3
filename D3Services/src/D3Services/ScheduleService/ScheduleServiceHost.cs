/*
 * Hosts schedule services in WCF, either by service type or around a ready IWcfScheduleBrowser
 * object served as a singleton, which is also kept in instance. The Dispose added for IDisposable
 * has an empty body.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace D3Services.ScheduleService
{
  public class ScheduleServiceHost : ServiceHost, IDisposable
  {
    private TORBEVIA.Schedule.Types.IWcfScheduleBrowser instance;

    public ScheduleServiceHost(Type type, params Uri[] baseAddresses)
      : base(type, baseAddresses)
    { }

    public ScheduleServiceHost(TORBEVIA.Schedule.Types.IWcfScheduleBrowser singletonInstance, params Uri[] baseAddresses)
      : base(singletonInstance, baseAddresses)
    {
      this.instance = singletonInstance;
    }

    #region IDisposable implementation
    public void Dispose()
    {
    }
    #endregion
  }
}
