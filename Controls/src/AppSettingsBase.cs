namespace Controls
{
    using System.Runtime.Serialization;
    using TORBEVIA.Core;
    using Infrastructure.Prism;

    /// <summary>
    /// Represent application base settings
    /// </summary>
    [DataContract]
    public abstract class AppSettingsBase : NotificationObjectEx
    {
        #region Fields

        /// <summary>
        /// Null until InitContainer runs; until then changes stay in memory and are never saved.
        /// </summary>
        protected ISettingsContainer Container;

        #endregion fields

        #region Properties

        /// <summary>
        /// Name node in xml file
        /// </summary>
        protected string SettingsNodeName { get; set; }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Init settings context
        /// </summary>
        /// <param name="settings_container">Конфигурации</param>
        /// <param name="name">Название узла конфигурации</param>
        public virtual void InitContainer(ISettingsContainer settings_container, string name)
        {
            Container = settings_container;
            SettingsNodeName = name;
        }

        /// <summary>
        /// Try restore settings from container
        /// </summary>
        public abstract void TryRestoreSettings();

        /// <summary>
        /// Save settings to container
        /// </summary>
        public void SaveSettings()
        {
            // The whole object is stored under SettingsNodeName, so every save writes all
            // settings, not just the changed one.
            if (Container != null) Container.SetValue(SettingsNodeName, this);
        }

        #endregion Public methods

        /// <summary>
        /// Each property change that actually alters a value saves the settings at once; setting an
        /// equal value saves nothing.
        /// </summary>
        protected override bool SetProperty<T>(ref T field, T newValue, string propertyName = null)
        {
            if (base.SetProperty(ref field, newValue, propertyName))
            {
                SaveSettings();
                return true;
            }
            return false;
        }
    }
}
