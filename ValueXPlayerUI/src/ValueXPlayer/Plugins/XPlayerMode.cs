using Solrovan.Helpers;
using ValueXPlayer.Plugins.Model;

namespace ValueXPlayer.Plugins
{
    /// <summary>
    /// Значения режима плеера
    /// </summary>
    public enum XPlayerMode : uint
    {
        /// <summary>
        /// Ручное управление
        /// </summary>
        Man = 0,
        /// <summary>
        /// Расписание
        /// </summary>
        Auto = 1,
        /// <summary>
        /// Лайв
        /// </summary>
        Live = 2,
        /// <summary>
        /// На плеере не запущен механизм управления
        /// </summary>
        [LocalizedDescription("NoConnection", typeof(global::ValueXPlayer.Plugins.Properties.Resources))]
        NoConnection = 3,
    }
}
