using Solrovan;
using Solrovan.Plugins;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Данные из настроек системы.
    /// </summary>
    public class ExternalSettings
    {
        #region Fields
        public IValueContainer Container;
        #endregion

        #region Constructor
        
        /// <summary>
        /// Конструктор.
        /// </summary>
        public ExternalSettings()
        {
        }
        #endregion

        #region Methods
        
        /// <summary>
        /// Сохранить поставляющую параметры.
        /// </summary>
        /// <param name="sitePersist">Хост.</param>
        public void SetIValueContainer(IPluginSitePersist sitePersist)
        {
            // Must be called before SetValue or GetValue do anything. Until then writes are
            // silently dropped and reads return null.
            Container = sitePersist.GetSettingsNode(SettingsScope.PluginPersonal);
        }

        /// <summary>
        /// Установить значение.
        /// </summary>
        /// <param name="path">Путь настройки.</param>
        /// <param name="value">Значение.</param>
        public void SetValue(string path, object value)
        {
            if (Container == null)
                return;
            Container.SetValue(path, value);            
        }

        /// <summary>
        /// Получить значение.
        /// </summary>
        /// <param name="path">Путь настройки.</param>
        /// <returns>Значение.</returns>
        public object GetValue(string path)
        {
            if (Container == null)
                return null;
            return Container.GetValue(path);
        }
        #endregion
    }
}
