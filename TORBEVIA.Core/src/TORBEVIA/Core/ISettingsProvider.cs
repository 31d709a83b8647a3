using System;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Интерфейс источника
    /// </summary>
    public interface ISettingsProvider : IDisposable
    {
        /// <summary>
        /// Короткое название
        /// </summary>
        string Name { get; }
      
        /// <summary>
        /// Получение данных
        /// </summary>
        void Run(SettingsManagerBase settings_manager);

        /// <summary>
        /// Есть изменения в настройках
        /// </summary>
        event EventHandler SettingsUpdate;

        /// <summary>
        /// Сохранить данные
        /// </summary>
        void SaveSetting();
    }
}
