/*
 * Hosts the "BriraVik" plugin as a view model exported through MEF. The importing constructor
 * rejects null dependencies, opens the "NjmEditor" log stream, gives the instance its own PluginID
 * and binds to the first player the manager lists. The player's StateDescription is copied into
 * WaitingPanelMessage at construction and again whenever the player reports a change to it, so the
 * waiting panel follows the player state. The constructor also puts the layout and editor helpers,
 * the plugin's settings container and a themes view model on StoreProperties.Instance, then asks
 * it to restore settings.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using Contracts;
using Contracts.Settings;
using TORBEVIA.Core;
using Infrastructure.Prism;
using NJM.Model;
using BriraVik.AnimationWork;
using Timers = System.Timers;

namespace BriraVik.ViewModels
{
    [Export]
    [Infrastructure.Plugin.PluginExport("BriraVik")]
    public class NjmViewModel : NotificationObjectEx, IPlugin, CustomControls.IWaitingPanel
    {
        /// <summary>
        /// Serves as the plugin's Name and Title and as the container key passed to
        /// settingsManager.GetContainer.
        /// </summary>
        public const string ContractName = "BriraVik";

        public readonly IManager _njmManager;
        public IDebugLogStream LogStream;
        public readonly IPlayer _njmPlayer;

        private object _editableButtonObject;
        private string _waitingPanelMessage;

        public string WaitingPanelMessage { get { return _waitingPanelMessage; } set { SetProperty(ref _waitingPanelMessage, value, () => WaitingPanelMessage); } }
        private readonly Timers.Timer _timerSaving = new Timers.Timer(5000) { AutoReset = false };

        /// <summary>
        /// Assigns only the manager: LogStream, the player, Name, Title and PluginID keep their
        /// defaults, and no player event is subscribed.
        /// </summary>
        public NjmViewModel(IManager manager, IPlayer player)
        {
            _njmManager = manager;
        }

        /// <summary>
        /// MEF builds the plugin through this constructor; a null argument raises
        /// NullReferenceException before anything beyond _njmManager is set.
        /// </summary>
        [ImportingConstructor]
        public NjmViewModel(IManager njmManager, IDebugLog debugLog, SettingsManager settingsManager, IPropertyLayoutHelper propertyLayoutHelper, IPropertyEditorWpfHelper propertyEditorWpfHelper)
        {
            if((_njmManager = njmManager) == null)
            {
                throw new NullReferenceException("njmManager не может быть равным NULL");
            }
            if (settingsManager == null)
            {
                throw new NullReferenceException("settingsManager не может быть равным NULL");
            }
            if (propertyLayoutHelper == null)
            {
                throw new NullReferenceException("propertyEditorHelper не может быть равным NULL");
            }
            if (propertyEditorWpfHelper == null)
            {
                throw new NullReferenceException("propertyEditorWpfHelper не может быть равным NULL");
            }
            if (debugLog == null)
            {
                throw new NullReferenceException("debugLog не может быть равным NULL");
            }

            LogStream = debugLog.GetStream("NjmEditor");
            if (debugLog == null)
            {
                throw new NullReferenceException("Не удалось получить IDebugLogStream.");
            }

            Name = ContractName;
            Title = ContractName;
            // A GUID suffix gives each instance its own PluginID, e.g. "BriraVik.<guid>".
            PluginID = string.Format("{0}.{1}", Name, Guid.NewGuid());

            // First() throws InvalidOperationException when AvailablePlayers is empty, so
            // construction needs at least one player.
            _njmPlayer = _njmManager.GetPlayer(_njmManager.AvailablePlayers.First());
            // Seeds the message here because the handler subscribed below only runs on later
            // changes.
            WaitingPanelMessage = _njmPlayer.StateDescription;
            _njmPlayer.PropertyChanged += njm_player_PropertyChanged;

            StoreProperties.Instance.PropertyLayoutHelper = propertyLayoutHelper;
            StoreProperties.Instance.PropertyEditorWpfHelper = propertyEditorWpfHelper;
            StoreProperties.Instance.SettingsContainer = settingsManager.GetContainer(ContractName, string.Empty);
            StoreProperties.Instance.ThemesViewModel = new Controls.ViewModels.ThemesViewModel(settingsManager);

            // Runs last, after the settings container, both helpers and the themes view model have
            // been stored.
            StoreProperties.Instance.TryRestoreSettings();
        }

        private void njm_player_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every other property change raised by the player is ignored.
            if (e.PropertyName == "StateDescription")
            {
                WaitingPanelMessage = ((IPlayer)sender).StateDescription;
            }
        }

        #region IPlugin

        public string Name { get; private set; }
        public string Title { get; private set; }
        /// <summary>
        /// Unlike Name and Title, PluginID has a public setter, so the generated id can be replaced
        /// from outside.
        /// </summary>
        public string PluginID { get; set; }

        /// <summary>
        /// Accepts any command name and parameter and does nothing with them.
        /// </summary>
        public void ExecuteCommand(string name, object param)
        {

        }

        #endregion
    }
}
