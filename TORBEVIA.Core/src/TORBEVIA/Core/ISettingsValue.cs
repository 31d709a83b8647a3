using System.ComponentModel;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Интерфейс для SettingsValue
    /// </summary>
    public interface ISettingsValue : IValue, IName, INotifyPropertyChanged
    {
        /// <summary>
        /// Локализированное имя
        /// </summary>
        string LocalizedName
        {
            // Display text; lookups still use Name.
            get;
            set;
        }

        /// <summary>
        /// Scope settings value
        /// </summary>
        SettingsScopes Scope
        {
            // Combination of SettingsScopes flags.
            get;
        }
    }
}
