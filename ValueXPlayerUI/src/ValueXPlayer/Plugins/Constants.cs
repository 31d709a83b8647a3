/*
 * Static read-only values shared by the plugin: a factory identifier string, a subscription
 * refresh value of 30000, and a set of upper-case property name keys.
 */
namespace ValueXPlayer.Plugins
{
    public class Constants
    {
        public static readonly string FactoryUID = "ValueXPlayerPluginUID";

        /// <summary>
        /// Время обновления подписки
        /// </summary>
        public static readonly uint SubscribeDuration = 30000;

        #region нумерованные переменные

        public static readonly string NotifyProperty = "NOTIFY";
        public static readonly string ElemsProperty = "ELEMS";
        public static readonly string ElemProperty = "ELEM";
        public static readonly string ProgressProperty = "PROGRESS";

        public static readonly string ParamsProperty = "PARAMS";
        #endregion
    }
}
