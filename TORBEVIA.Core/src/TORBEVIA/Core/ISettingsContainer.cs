using System;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Интерфейс для SettingsContainer
    /// </summary>
    public interface ISettingsContainer : IValueContainer
    {
        /// <summary>
        /// Option flag of container
        /// </summary>
        SettingsContainerOptions Option
        {
            // Separate keeps this container apart from others with the same name; otherwise they
            // are merged.
            get;
        }

        /// <summary>
        /// Локализированное имя контейнера
        /// </summary>
        string LocalizedName { get; set; }

        /// <summary>
        /// Add setting value
        /// </summary>
        /// <param name="sysName">Name of value</param>
        /// <param name="localizedName">Localized name of value</param>
        /// <param name="value">Value </param>
        /// <param name="scope">Scope of value</param>
        void AddSettingsValue(string sysName, string localizedName, object value, SettingsScopes scope);

        /// <summary>
        /// Setting value changed
        /// </summary>
        event EventHandler<SettingsValueEventArgs> ValueChanged;

        /// <summary>
        /// Setting container changed
        /// </summary>
        event EventHandler<SettingsContainerEventArgs> ContainerChanged;
    }
}
