
/*
 * Wraps one RouterControlSettings built from the plugin site persistence object, exposing it and
 * forwarding Load and Save to it; Update also raises OnSettingsUpdateEvent.
 */
namespace RouterManualControl
{
    public class RouterSettingsManager : IRouterSettingsManager
    {
        public event SettingsUpdateEvent OnSettingsUpdateEvent;

        private RouterControlSettings settings;

        public RouterSettingsManager(Solrovan.Plugins.IPluginSitePersist environment)
        {
            this.settings = new RouterControlSettings(environment); 
        }

        #region IRouterSettingsManager Members

        public IRouterControlSettings Settings
        {
            get { return settings; }
        }

        public void Load()
        {
            settings.Load();
        }

        /// <summary>
        /// Saves before raising the event, so handlers see persisted values; with no subscribers it
        /// only saves.
        /// </summary>
        public void Update()
        {
            settings.Save();

            if (OnSettingsUpdateEvent != null)
                OnSettingsUpdateEvent();
        }

        /// <summary>
        /// Unlike Update, persists without notifying subscribers.
        /// </summary>
        public void Save()
        {
            settings.Save();
        }

        #endregion 
    }
}
