using System;
using System.Linq;

using D3API;
using Solrovan;
using Solrovan.Plugins;

namespace RouterManualControl
{
    /*
        *  All this plugin settings are now only used by
        *  and saved in the plugin site persist interface
        *  This is local owr router plug in settings interface
        *  Needed by the plugin global settings interface
        */
    public class MeterControlUserSettings : IUserSettings
    {
        /// <summary>
        /// Stays empty until a stored value is loaded or the property is set.
        /// </summary>
        private string defaultLayoutId = System.String.Empty;
        private string rootSettingsNodeName = "RouterMeterControlPlugin";

        public MeterControlUserSettings(string userNode)
        {
            // Each user's settings live under their own child path, e.g. userNode "jdoe" gives
            // "RouterMeterControlPlugin\jdoe". The path is fixed at construction, so load and save
            // always address the same node.
            this.rootSettingsNodeName = string.Format("{0}\\{1}",
                                                    rootSettingsNodeName, userNode);

        }
        public string DefaultLayoutId
        {
            get
            {
                return this.defaultLayoutId;
            }
            set
            {
                this.defaultLayoutId = value;
            }
        }

        // settings
        public void LoadSettings(IPluginSitePersist sitePersist)
        {
            IValueContainer settingsRoot = sitePersist.GetSettingsNode(SettingsScope.PluginPersonal);
            // No user settings node means the current in-memory value is kept unchanged.
            if (settingsRoot == null)
                return; // Abort -  use default sttings

            // Find our settings node
            IValueContainer node = settingsRoot.FindNode(rootSettingsNodeName);
            if (node == null)
                return; // Abort -  use default sttings

            // Extract settings from it
            defaultLayoutId = D3API.Common.ValueContainer.VCLoader.Load(node, "DefaultLayoutId", "");
        }

        public void SaveSettings(IPluginSitePersist sitePersist)
        {
            IValueContainer settingsRoot = sitePersist.GetSettingsNode(SettingsScope.PluginPersonal);
            if (settingsRoot == null)
                return; // Abort - we cannot save anything

            // Find our settings node
            IValueContainer node = settingsRoot.FindNode(rootSettingsNodeName);
            // Saving creates the per-user node on first use, so a later LoadSettings finds it.
            if (node == null)
            {
                // Node missing - create it
                node = settingsRoot.CreateNode(rootSettingsNodeName, "");
            }

            // Save settings
            node.SetValue("DefaultLayoutId", defaultLayoutId);
        }
    }
}
