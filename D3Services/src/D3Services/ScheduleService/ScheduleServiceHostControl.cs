/*
 * Exported through MEF as a root-level service, it starts the schedule WCF host when settings are
 * assigned. Run stops any running host, wraps the imported schedule manager in a new
 * ScheduleService, adds a net.tcp IWcfScheduleBrowser endpoint at the configured URI and starts
 * the host. mediaScheduleManager is filled by import after construction, so Settings must not be
 * assigned before composition completes.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ServiceModel;
using Contracts;

using Configurator;
using TORBEVIA.Core;
using TORBEVIA.Diagnostics;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager.Editor;
using D3Services.Services;

namespace D3Services.ScheduleService
{
  [Export(typeof(IRootLevelService))]
  [CreatureExportMetadata(typeof(ScheduleServiceHostControl), typeof(CreatureSettingsBase), "ScheduleService")]
  [Licence("Services.Schedule")]
  public class ScheduleServiceHostControl : ServiceHostControlBase, IRootLevelService
  {
    [Import(typeof(IMediaScheduleManager))]
    private IMediaScheduleManager mediaScheduleManager;
    private TORBEVIA.Core.SettingsManager _setManager;
    CreatureSettingsBase settings;

    [ImportingConstructor]
    public ScheduleServiceHostControl(TORBEVIA.Core.IDebugLog debugLog, TORBEVIA.Core.SettingsManager setManager):base(debugLog)
    {
      _setManager = setManager;
      if (setManager == null)
      {
        throw new ArgumentNullException();
      }
    }
    private void Run()
    {
      // Stopping first lets a later settings change replace the running host instead of adding a
      // second one.
      this.Stop();
      // Create a ServiceHost for the ScheduleService type and provide the base address.
      this.Host = new ScheduleServiceHost(new ScheduleService(mediaScheduleManager, this._debugLogStream.Parent), new Uri(settings.ServiceSettings.UriString));

      // Открытые точки сервисов
      NetTcpBinding binding = new NetTcpBinding(SecurityMode.None, false);
      // A session that receives no message for one hour is dropped. The binding has no security
      // and no reliable session.
      binding.ReceiveTimeout = new TimeSpan(1, 0, 0);
      // The limit is 2,000,000,000 bytes, just under int.MaxValue. With the default buffered
      // transfer, WCF requires MaxBufferSize to equal this value.
      binding.MaxReceivedMessageSize = 2000000000L;
      binding.MaxBufferSize = 2000000000;
      binding.ReaderQuotas.MaxArrayLength = binding.ReaderQuotas.MaxDepth = binding.ReaderQuotas.MaxNameTableCharCount = binding.ReaderQuotas.MaxBytesPerRead = binding.ReaderQuotas.MaxStringContentLength = 2000000000;
      binding.MaxBufferPoolSize = 2000000000L;
      var endpoint = this.Host.AddServiceEndpoint(typeof(TORBEVIA.Schedule.Types.IWcfScheduleBrowser), binding, "ScheduleService");
      foreach (System.ServiceModel.Description.OperationDescription operation in endpoint.Contract.Operations)
      {
        // These derived types are declared so the serializer accepts them where operations name
        // only a base or interface type.
        operation.KnownTypes.Add(typeof(MediaScheduleDif));
        operation.KnownTypes.Add(typeof(EditOperationBase));
      }
      this.Start();
    }

    #region ICreature Members

    public new ICreatureSettings Settings
    {
      get
      {
        return this.settings;
      }
      set
      {
        // Assigning the same object does not restart the host. A value that is not a
        // CreatureSettingsBase sets the field to null and leaves the current host running.
        if (this.settings == value)
        {
          return;
        }
        this.settings = value as CreatureSettingsBase;
        if (this.settings == null)
        {
          return;
        }
        this.Run();
      }
    }

    #endregion

  }
}
