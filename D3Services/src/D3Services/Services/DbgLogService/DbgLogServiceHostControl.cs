/*
 * Hosts a debug-log service over net.tcp whenever new settings are assigned. Each Run stops the
 * previous host and creates a fresh DbgLogService on the parent of this component's log stream. It
 * then opens that service at the settings' URI, with very large message, buffer and reader-quota
 * limits and with DbgLogSimpleFilter registered as a known type.
 */
using TORBEVIA.Core;
using Configurator;
using System.ComponentModel.Composition;
using System.ServiceModel;
using System;

namespace D3Services.Services.DbgLogService
{
  [Export(typeof(IRootLevelService))]
  [CreatureExportMetadata(typeof(DbgLogServiceHostControl), typeof(CreatureSettingsBase), "DbgLogService")]
  [LicenceAttribute("Services.DebugLog")]
  public class DbgLogServiceHostControl : ServiceHostControlBase, IRootLevelService
  {
    public const string Key = "DbgLogServiceHostControl";
    private SettingsManager _setManager;
    private CreatureSettingsBase settings;
    [ImportingConstructor]
    public DbgLogServiceHostControl(IDebugLog debugLog, SettingsManager setManager):base(debugLog)
    {

      if ((_setManager = setManager) == null)
      {
        throw new ArgumentNullException();
      }
    }


    private void Run()
    {
      Stop();
      DbgLogService dbgLogService = new DbgLogService(this._debugLogStream.Parent);
      Host = new DbgLogServiceHost(dbgLogService, new Uri(settings.ServiceSettings.UriString));
      System.ServiceModel.NetTcpBinding netTCPBinding = new System.ServiceModel.NetTcpBinding(SecurityMode.None, false);
      netTCPBinding.ReceiveTimeout = new TimeSpan(1, 0, 0);
      // Limits of 2,000,000,000 let large log payloads through. For buffered transfer,
      // MaxBufferSize must not exceed MaxReceivedMessageSize, and here the two are set equal.
      netTCPBinding.MaxReceivedMessageSize = 2000000000L;
      netTCPBinding.MaxBufferSize = 2000000000;
      netTCPBinding.ReaderQuotas.MaxArrayLength = netTCPBinding.ReaderQuotas.MaxDepth = netTCPBinding.ReaderQuotas.MaxNameTableCharCount = netTCPBinding.ReaderQuotas.MaxBytesPerRead = netTCPBinding.ReaderQuotas.MaxStringContentLength = 2000000000;
      netTCPBinding.MaxBufferPoolSize = 2000000000L;

      #region Установка KnownTypes        
      var endpoint = Host.AddServiceEndpoint(typeof(IDbgLogService), netTCPBinding, "DbgLogService");
      // Adding the known type to every operation lets the serializer accept a DbgLogSimpleFilter
      // wherever a parameter or result is declared with a base type.
      foreach (var el in endpoint.Contract.Operations)
      {
        el.KnownTypes.Add(typeof(DbgLogSimpleFilter));
      }
      #endregion

      Start();
    }

    public ICreatureSettings Settings
    {
      get
      {
        return this.settings;
      }
      set
      {
        if (this.settings == value)
        {
          return;
        }
        // A value that is not a CreatureSettingsBase clears the settings and does not restart the
        // host.
        if ((this.settings = (value as CreatureSettingsBase))== null)
        {
          return;
        }
        Run();
      }
    }
  }
}
