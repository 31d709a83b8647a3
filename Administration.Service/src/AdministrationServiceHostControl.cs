/*
 * Hosts the administration service over WCF through an exported, licensed MEF part. The part
 * receives settings and builds a ServiceHost for AdministrationService at the configured URI, with
 * a net.tcp endpoint under the relative address "AdministrationService". Each new settings object
 * restarts the host.
 */
using System;
using System.ComponentModel.Composition;
using Configurator;
using TORBEVIA.Administration.Base.Interfaces;
using TORBEVIA.Core;
using D3Services;
using D3Services.Services;

namespace Administration.Service
{
    // ServiceHost обёртка для AdministrationService
    internal class AdministrationServiceHost : System.ServiceModel.ServiceHost
    {
        /// <summary>
        /// The service type is passed rather than an instance, so WCF creates the single service
        /// instance itself; the endpoint address is relative to uri.
        /// </summary>
        public AdministrationServiceHost(string uri) : base(typeof(AdministrationService), new[] { new Uri(uri) })
        {
            AddServiceEndpoint(
                typeof(IAdministrationService),
                new System.ServiceModel.NetTcpBinding(System.ServiceModel.SecurityMode.None),
                AdministrationServiceHostControl.SERVICE);
        }
    }

    [CreatureExportMetadata(typeof(AdministrationServiceHostControl), typeof(AdministrationSettings),
        AdministrationServiceHostControl.SERVICE)]
    [Export(typeof(IRootLevelService))]
    [TORBEVIA.Core.Licence("Services.AdministrationService")]
    public class AdministrationServiceHostControl : ServiceHostControlBase, IRootLevelService
    {
        public const string SERVICE = "AdministrationService";
        private AdministrationSettings _settings;
        private IDebugLogStream _userLogStream;

        [ImportingConstructor]
        public AdministrationServiceHostControl(IDebugLog debugLog)
            : base(debugLog)
        {
            var desc = new DebugLogDescription
            {
                Id = SERVICE,
                Description = "Debug log for Administration Service"
            };

            _userLogStream = debugLog.GetStream(desc.Id, desc);
        }

        /// <summary>
        /// Assigning the same reference does nothing. Null is stored but leaves any running host
        /// untouched. Any other value must be AdministrationSettings, since the cast throws
        /// otherwise, and restarts the host.
        /// </summary>
        public ICreatureSettings Settings
        {
            get { return _settings; }
            set
            {
                if (_settings == value) return;
                if ((_settings = (AdministrationSettings)value) == null) return;
                Run();
            }
        }

        private void Run()
        {
            // Stops any previous host before the replacement is created and started.
            Stop();
            Host = new AdministrationServiceHost(_settings.ServiceSettings.UriString);
            Console.WriteLine("{1} start on: {0}", _settings.ServiceSettings.UriString, SERVICE);
            Start();
        }

        public override void Dispose()
        {
            if (_isDisposed)
                return;

            base.Dispose();
        }
    }
}
