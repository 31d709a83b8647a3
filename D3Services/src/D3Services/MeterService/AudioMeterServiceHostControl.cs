/*
 * Hosts the imported audio meter service over net.tcp and rebuilds the host whenever new settings
 * are assigned. Assigning a new CreatureSettingsBase calls Run. Run stops any previous host,
 * creates one at the settings' URI with an unsecured NetTcpBinding and a relative endpoint
 * address, then opens it. Dispose disposes the service first, and then the base class closes the
 * host.
 */
using TORBEVIA.Media;
using System;
using System.ServiceModel;
using Configurator;
using TORBEVIA.Core;
using System.ComponentModel.Composition;
using D3Services.Services;
using D3Services.Services.DbgLogService;

namespace D3Services.MeterService
{
  [LicenceAttribute("Services.MeterService")]
  [Export(typeof(IRootLevelService))]
  [CreatureExportMetadata(typeof(AudioMeterServiceHostControl), typeof(CreatureSettingsBase), "AudioMeterService")]
  public class AudioMeterServiceHostControl : ServiceHostControlBase, IRootLevelService
  {
    public const string AudioMeterServiceProp = "AudioMeterService";
    private IAudioMeterService _service;
    private CreatureSettingsBase _settings;
    [ImportingConstructor]
    public AudioMeterServiceHostControl(TORBEVIA.Media.IAudioMeterService service, IDebugLog debugLog) :base(debugLog)
    {
      if ((_service = service) == null ||
               debugLog == null)
      {
        throw new ArgumentNullException();
      }
    }


    void Run()
    {
      Stop();
      Host = new AudioMeterServiceHost(_service, new Uri(_settings.ServiceSettings.UriString));
      // A ReceiveTimeout of one hour lets a client's session stay idle up to that long before the
      // connection is dropped.
      NetTcpBinding netTCPBinding = new NetTcpBinding(SecurityMode.None, false)
      {
        ReceiveTimeout = new TimeSpan(1, 0, 0)
      };
      Host.AddServiceEndpoint(typeof(IAudioMeterService), netTCPBinding, AudioMeterServiceProp);

      Start();
    }
    public ICreatureSettings Settings
    {
      get
      {
        return _settings;
      }
      set
      {
        if (_settings == value)
        {
          return;
        }
        // A value that is not a CreatureSettingsBase leaves _settings null and starts no host.
        if ((_settings = value as CreatureSettingsBase) == null)
        {
          return;
        }
        Run();
      }
    }

    public override void Dispose()
    {
      if (_isDisposed)
      {
        return;
      }
      IDisposable service;
      if ((service = _service as IDisposable) != null)
      {
        service.Dispose();
      }
      base.Dispose();
    }
  }
}
