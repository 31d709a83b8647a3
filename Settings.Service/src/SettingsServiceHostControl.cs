/*
 * Hosts the settings service as a licensed, exported root-level service whose running host follows
 * its settings object. Composition calls the importing constructor, which opens a debug log stream
 * named after the service. Assigning a new settings object stops the current host and starts a
 * fresh SettingsServiceHost on the configured URI. Assigning the same object again does nothing.
 * Assigning null stores it but leaves any running host as it is.
 */
using System;
using System.ComponentModel.Composition;
using Configurator;
using Contracts;

using TORBEVIA.Core;
using TORBEVIA.Settings.Base.Interfaces;
using D3Services;
using D3Services.Services;
using D3Services.Base.Interfaces;

namespace Settings.Service
{
    [LicenceAttribute("Services.SettingsService")]
    [Export(typeof(IRootLevelService))]
    [CreatureExportMetadata(typeof(SettingsServiceHostControl), typeof(SettingsSettings), "SettingsService")]
    public class SettingsServiceHostControl : ServiceHostControlBase, IRootLevelService
    {
        #region Fields

        public const string SERVICE = "SettingsService";
        private SettingsSettings _settings;
        private IDebugLogStream _userLogStream;

        #endregion

        #region Constructors

        /// <summary>
        /// Composition supplies these arguments. The log stream is opened under the SERVICE id with
        /// its description.
        /// </summary>
        [ImportingConstructor]
        public SettingsServiceHostControl(IDebugLog debugLog, IMdbProvider provider, SettingsManager manager)
            : base(debugLog)
        {
            var logDescription = new DebugLogDescription
            {
                Id = SERVICE,
                Description = "Debug log for Settings Service"
            };

            _userLogStream = debugLog.GetStream(logDescription.Id, logDescription);
        }
        #endregion

        #region Implementation of ICreature

        public ICreatureSettings Settings
        {
            get
            {
                return _settings;
            }
            set
            {
                // Reassigning the current object is ignored, so it does not restart the host.
                if (_settings == value)
                    return;

                // A value of any other ICreatureSettings type throws InvalidCastException at this
                // cast.
                _settings = (SettingsSettings)value;

                if (_settings == null)
                    return;

                Run();
            }
        }

        #endregion

        #region Methods

        private void Run()
        {
            // The previous host is stopped before its reference is replaced by the new one.
            Stop();
            Host = new SettingsServiceHost(_settings.ServiceSettings.UriString);
            // The placeholders are swapped, so the service name prints before the URI.
            Console.WriteLine("{1} start on: {0}", _settings.ServiceSettings.UriString, SettingsServiceHostControl.SERVICE);

            Start();
        }

        #endregion

        #region Implementation of IDisposable

        public override void Dispose()
        {
            // A repeated Dispose call returns early, using the base class's flag.
            if (_isDisposed)
                return;


            base.Dispose();
        }

        #endregion
    }
}
