/*
 * Exported through MEF as a root-level service, this control builds and starts the DBService host
 * once settings arrive. The importing constructor stores the provider and settings manager and
 * opens a log stream under the service id. Assigning non-null settings through Settings then
 * creates a DBServiceHost on the configured URI and starts it.
 */
using System;
using System.ComponentModel.Composition;
using Configurator;
using TORBEVIA.Core;
using D3Services;

namespace DB.Service
{
    [Licence("Services.DBService")]
    [Export(typeof(IRootLevelService))]
    [CreatureExportMetadata(typeof(DBServiceHostControl), typeof(DBSettings), "DBService")]
    public class DBServiceHostControl :ServiceHostControlBase, IRootLevelService
    {
        #region CONSTS
        /// <summary>
        /// Serves as the log stream id and appears in the start message.
        /// </summary>
        public const string SERVICE = "DBService";
        #endregion

        #region FIELDS
        private DBSettings _settings;
        private IDebugLogStream _userLogStream;
        private Contracts.IMdbProvider _mdbProvider;
        private SettingsManager _settingsMnager;

        #endregion

        #region CONSTRUCTORS
        [ImportingConstructor]
        public DBServiceHostControl(IDebugLog debugLog, Contracts.IMdbProvider provider, SettingsManager manager)
            : base(debugLog)
        {
            // Each argument is stored while it is checked; if the provider is null, the manager is
            // never assigned.
            if ((_mdbProvider = provider) == null || (_settingsMnager = manager) == null)
            {
                throw new ArgumentNullException();
            }
            var description = new DebugLogDescription();
            description.Id = SERVICE;
            description.Description = "Debug log for Administration Service";
            _userLogStream = debugLog.GetStream(description.Id, description);
        }
        #endregion

        #region OVERRIDES
        public ICreatureSettings Settings
        {
            get { return _settings; }
            set
            {
                // Assigning the same settings object again is ignored, so the host is not rebuilt.
                if (_settings == value)
                {
                    return;
                }
                // Null is stored and nothing is started.
                if ((_settings = (DBSettings)value) == null)
                {
                    return;
                }
                Run();
            }
        }
        #endregion

        #region PRIVATE METHODS
        private void Run()
        {
            // Reads the URI from the settings the setter just stored, so Run must follow that
            // assignment.
            Host = new DBServiceHost(_settings.ServiceSettings.UriString);
            Console.WriteLine("{1} start on: {0}", _settings.ServiceSettings.UriString, SERVICE);
            Start();
        }

        #region Overrides of CustomServiceBase

        public override void Dispose()
        {
            // This override never sets _isDisposed itself; it only skips the base call once the
            // flag is set.
            if (_isDisposed)
            {
                return;
            }
            base.Dispose();
        }
        #endregion
        #endregion
    }
}
