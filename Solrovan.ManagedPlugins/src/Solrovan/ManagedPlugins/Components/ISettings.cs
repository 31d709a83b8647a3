using System.Xml.Linq;

namespace Solrovan.ManagedPlugins.Components
{
    /// <summary>
    /// Настройки компонента, хранимые в XML.
    /// </summary>
    internal interface ISettings
    {
        /// <summary>
        /// Settings go to XML here and come back through SetSettings.
        /// </summary>
        XElement GetXml();

        bool SetSettings(XElement el, string pluginUID);

        void SetDefaultSettings();
    }
}
