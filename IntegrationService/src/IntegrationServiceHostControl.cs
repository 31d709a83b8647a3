/*
 * Hosts the integration service over WCF as a root-level service exported through MEF. The
 * importing constructor only stores the dependencies. Assigning a new non-null settings object
 * calls Stop, builds a fresh IntegrationService from those dependencies, and opens a ServiceHost
 * at the configured URI. One net.tcp binding, with no security and very large message and reader
 * quotas, is shared by two endpoints. Both endpoints use the same relative address, so one service
 * instance answers both contracts.
 */
using Configurator;
using Contracts;
using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using D3Services;
using D3Services.Services;
using IntegrationContracts;
using System;
using System.ComponentModel.Composition;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

namespace IntegrationService {

    [Licence("Services.IntegrationService")]
    [CreatureExportMetadata(typeof(IntegrationServiceHostControl), typeof(CreatureSettingsBase), "IntegrationService")]
    [Export(typeof(IRootLevelService))]
    public class IntegrationServiceHostControl : ServiceHostControlBase, IRootLevelService {

        /// <summary>
        /// Relative endpoint address appended to the configured base URI for both contracts.
        /// </summary>
        public const string SERVICE = "IntegrationService";
 

        private SettingsManager _settingsManager;
        private IMediaScheduleManager _scheduleManager;
        private IScheduleTypesFactory _scheduleTypesFactory { get; set; }
        private IMdbProvider _mdbProvider;
        private readonly IMediaSystem _mediaSystem;
        private LicenceManager _licenceManager;
        private CreatureSettingsBase _settings;


        [ImportingConstructor]
        public IntegrationServiceHostControl(IDebugLog debug_log, SettingsManager settings_manager, IMediaScheduleManager schedule_manager, IScheduleTypesFactory schedule_factory, IMdbProvider mdb_provider, IMediaSystem media_system, LicenceManager licence_mamanger)
            : base(debug_log)
        {
            _settingsManager = settings_manager;
            _scheduleTypesFactory = schedule_factory;
            _scheduleManager = schedule_manager;
            _mdbProvider = mdb_provider;
            _mediaSystem = media_system;
            _licenceManager = licence_mamanger;
        }

        #region Implementation of ICreature

        public ICreatureSettings Settings
        {
            get
            {
                return _settings;
            }
            set
            {
                // Re-assigning the same instance does nothing, so the host is not rebuilt. A null
                // value clears the settings without calling Run.
                if (_settings == value)
                    return;
                // The cast throws if the value is not a CreatureSettingsBase.
                _settings = (CreatureSettingsBase)value;
                if (_settings == null)
                    return;

                Run();
            }
        }

        #endregion

        private void Run()
        {
            // Stop is called before Host is reassigned, so every settings change goes through a
            // stop before the new host is started.
            Stop();
            IntegrationService service = new IntegrationService(
                _debugLogStream,
                _settingsManager,
                _scheduleManager,
                _scheduleTypesFactory,
                _mdbProvider,
                _mediaSystem,
                _licenceManager);

            // Passing an object rather than a type makes WCF route every call on both endpoints to
            // this single service instance.
            Host = new ServiceHost(service, new Uri(_settings.ServiceSettings.UriString));

            // The receive timeout is one hour, and message, buffer and reader limits sit near two
            // billion, so very large payloads and long idle sessions are accepted.
            NetTcpBinding net_tcp_binding = new NetTcpBinding(SecurityMode.None, false)
            {
                ReceiveTimeout = new TimeSpan(1, 0, 0),
                MaxReceivedMessageSize = 2000000000,
                MaxBufferSize = 2000000000,
                MaxBufferPoolSize = 200000000,
                ReaderQuotas = new XmlDictionaryReaderQuotas()
                {
                    MaxArrayLength = 2000000000,
                    MaxDepth = 2000000000,
                    MaxNameTableCharCount = 2000000000,
                    MaxBytesPerRead = 2000000000,
                    MaxStringContentLength = 2000000000,
                },

            };

            Host.AddServiceEndpoint(typeof(IIntegrationService), net_tcp_binding, SERVICE);
            Host.AddServiceEndpoint(typeof(ID2ScheduleIntegration), net_tcp_binding, SERVICE);

            Start();
        }
    }
}
