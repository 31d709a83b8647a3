/*
 * A root-level service creature that hosts the media stream WCF service once it is given settings.
 * The constructor opens a described debug log stream under the service name. Each new settings
 * value builds a new host at the URI in its service settings. It then starts that host through the
 * base class's Stop and Start.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using Configurator;
using TORBEVIA.Core;
using D3Services;
using D3Services.Base;
using D3Services.Services;

namespace MediaStream.Service
{
  [Licence("Services.MediaStreamService")]
  [Export(typeof(IRootLevelService))]
  [CreatureExportMetadata(typeof(MediaStreamServiceHostControl),
                          typeof(CreatureSettingsBase),
                          "MediaStreamService")]
  public class MediaStreamServiceHostControl : ServiceHostControlBase, IRootLevelService, ICreature
  {
    public const string SERVICE = "MediaStreamService";
    private CreatureSettingsBase _settings;

    private readonly IDebugLogStream _userLogStream;

    [ImportingConstructor]
    public MediaStreamServiceHostControl(IDebugLog debug_log) : base(debug_log)
    {
      var descr = new DebugLogDescription
      {
        Id = SERVICE,
        Description = "Debug log for Media Stream Service"
      };
      var stream = debug_log.GetStream(descr.Id, descr);
      _userLogStream = stream;
    }

    public ICreatureSettings Settings
    {
      set
      {
        // Assigning the same object again does nothing. Assigning null stores null and returns
        // without touching the running host. A value that is not a CreatureSettingsBase throws on
        // the cast.
        if (_settings == value)
          return;
        if ((_settings = (CreatureSettingsBase)value) == null)
          return;
        Run();
      }
      get { return _settings; }
    }

    private void Run()
    {
      // Stop comes before Host is replaced and Start comes after it, so each accepted settings
      // value goes through one stop-then-start cycle.
      Stop();
      Host = new MediaStreamServiceHost(_settings.ServiceSettings.UriString);
      Console.WriteLine("{1} start on: {0}", _settings.ServiceSettings.UriString, SERVICE);
      Start();
    }

    public override void Dispose()
    {
      // Later Dispose calls return early, using the disposed flag that the base class holds.
      if (_isDisposed)
        return;
      base.Dispose();
    }
  }
}
