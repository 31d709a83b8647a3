/*
 * Exports a root-level service component that runs the licence WCF host, and its settings drive
 * the host's lifecycle. The constructor only opens a debug log stream named by SERVICE. Assigning
 * Settings stops any running host, then starts a new one at the settings' URI.
 */
using TORBEVIA.Core;
using D3Services;
using Configurator;
using Contracts;
using System;
using System.ComponentModel.Composition;

namespace Licence.Service {
    [LicenceAttribute("Services.LicenceService")]
    [Export(typeof(Configurator.IRootLevelService))]
    [CreatureExportMetadata(typeof(LicenceServiceHostControl), typeof(LicenceSettings), "LicenceService")]    
    public class LicenceServiceHostControl : ServiceHostControlBase, IRootLevelService, ICreature {
        public const string SERVICE = "LicenceService";

        private LicenceSettings _settings;

        private readonly IDebugLogStream _userLogStream;

        [ImportingConstructor]
        public LicenceServiceHostControl(IDebugLog debugLog, IMdbProvider provider, SettingsManager manager)
            : base(debugLog) {

            DebugLogDescription descr = new DebugLogDescription { Id = SERVICE, Description = "Debug log for Licence Service" };
            _userLogStream = debugLog.GetStream(descr.Id, descr);
        }

        public ICreatureSettings Settings {
            get {
                return _settings;
            }
            set {
                // Reassigning the same settings object returns early, so the host is not
                // restarted.
                if ((_settings == value))
                    return;

                // A null value is stored but Run is skipped, so a host already started keeps
                // running.
                if ((_settings = (LicenceSettings)value) == null)
                    return;

                Run();
            }
        }

        private void Run() {
            // Stops the previous host before its replacement is built for the possibly changed
            // URI.
            Stop();
            Host = new LicenceServiceHost(_settings.ServiceSettings.UriString);

            Console.WriteLine("{1} start on: {0}", _settings.ServiceSettings.UriString, SERVICE);

            Start();
        }

        public override void Dispose() {
            if (_isDisposed) return;

            base.Dispose();
        }
    }
}
