/*
 * Exported root-level service that builds, and rebuilds, the substitution service whenever new
 * settings are assigned. The constructor stores the injected database provider, schedule factory
 * and settings manager, and opens a user debug log stream. Assigning a new non-null Settings calls
 * Stop, creates new service logic from the settings values and a new WCF host at the configured
 * URI, and then calls Start. Dispose releases the logic before the base dispose.
 */
namespace Substitution.Service
{
    using System;
    using System.ComponentModel.Composition;
    using System.Diagnostics;
    using Configurator;
    using Contracts;
    using TORBEVIA.Core;
    using TORBEVIA.Schedule.Types;
    using TORBEVIA.Substitution.Base;
    using D3ServiceBase;
    using D3Services;
    using D3Services.Services;

    [Export(typeof(IRootLevelService))]
    [CreatureExportMetadata(typeof(SubstitutionServiceHostControl), typeof(SubstituteSettings), "SubstitutionService")]
    [LicenceAttribute("Services.ScheduleSubstitutionService")]
    public class SubstitutionServiceHostControl : ServiceHostControlBase, IRootLevelService
    {
        #region Constants
        public const string SERVICE = "SubstitutionService";
        #endregion Constants

        #region Properties
        private IScheduleTypesFactory _scheduleTypesFactory { get; set; }
        #endregion Properties

        #region Data Members
        private SubstituteSettings _settings;
        private SubstitutionServiceLogic _sisLogic;
        private IDebugLogStream _userLogStream;
        private IMdbProvider _mdbProvider;
        private SettingsManager _settingsMnager;
        #endregion Data Members

        #region Constructors
        [ImportingConstructorAttribute]
        public SubstitutionServiceHostControl(IDebugLog debugLog, IScheduleTypesFactory schTypesFactory, IMdbProvider provider, SettingsManager manager)
            : base(debugLog)
        {
            // The provider field is assigned before the null check. A null provider or manager
            // throws without a parameter name.
            _mdbProvider = provider;
            if(provider == null || manager == null)
                throw new ArgumentNullException();

            _settingsMnager = manager;

            var debugLogDescription = new DebugLogDescription();
            debugLogDescription.Id = SERVICE;
            debugLogDescription.Description = "Debug log for Substitution Service";
            _userLogStream = debugLog.GetStream(debugLogDescription.Id, debugLogDescription);

            _scheduleTypesFactory = schTypesFactory;
        } //SubstitutionServiceHostControl
        #endregion Constructors

        #region Methods
        public Configurator.ICreatureSettings Settings
        {
            get
            {
                return _settings;
            }
            set
            {
                // Assigning the same object again does not restart the service.
                if (_settings == value)
                    return;

                // A null value is stored and returns without calling Run.
                if ((_settings = (SubstituteSettings)value) == null)
                    return;

                Run();
            }
        } //Settings

        private void Run()
        {
            // Stop runs first, so the previous host is stopped before new logic and a new host are
            // built.
            Stop();
            var mdbProvider = _mdbProvider.GetDbService<IDBApi>();
            _sisLogic = new SubstitutionServiceLogic(_userLogStream, _debugLogStream, mdbProvider, _scheduleTypesFactory, _settingsMnager,
                _settings.CleanerInteval, _settings.SubstituteInteval, _settings.IsStartServicesImmediately, _settings.HoursForward, _settings.MinutesBack);

            // The host gets the new logic, so every service instance it creates shares it.
            Host = new SubstitutionServiceHost(_settings.ServiceSettings.UriString, _sisLogic);

            // The placeholders are swapped: {1} is the service name and {0} is the URI.
            Console.WriteLine("{1} start on: {0}", _settings.ServiceSettings.UriString, SERVICE);
            Start();
        } //Run

        public override void Dispose()
        {
            if (_isDisposed)
                return;

            // The logic is null if settings were never assigned.
            if (_sisLogic != null)
                _sisLogic.Dispose();

            base.Dispose();
        } //Dispose
        #endregion Methods
    } //SubstitutionServiceHostControl
} //namespace Substitution.Service
