/*
 * Plugin site with no backing host. It keeps only its unique id, reads every property as null,
 * throws on every property write, and returns null from Do and from settings lookup. Plugin
 * creation and shutdown are ignored.
 */
namespace Solrovan.Plugins
{
    internal class OrphanPluginSite : IPluginSite, IPluginSitePersist
    {
        private string _UniqueId;

        public OrphanPluginSite(string uid)
        {
            _UniqueId = uid;
        }

        #region IPluginSite

        public object this[string index]
        {
            get { return null; }
            set
            {
                // Writes fail with the property name in the message, while reads quietly return
                // null.
                throw new FentetorException("Attempt to set unknown property:" + index);
            }
        }

        public string UniqueId { get { return _UniqueId; } }

        public virtual void OnCreatePlugin(IBasePlugin plug)
        {
        }

        public virtual void OnShutdownPlugin()
        {
        }

        #endregion

        #region IPluginSitePersist

        /// <summary>
        /// Получение параметров плагина для указанной области
        /// </summary>
        public virtual IValueContainer GetSettingsNode(SettingsScope scope)
        {
            return null;
        }

        #endregion

        #region IPluginSite

        public object Do(string method, params object[] args)
        {
            return null;
        }

        #endregion
    }
}
