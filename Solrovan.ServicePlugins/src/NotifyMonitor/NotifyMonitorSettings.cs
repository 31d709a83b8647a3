/*
 * Holds the monitor's on/off flag, its presets and the id of the selected one, and converts them
 * to and from a NotifyMonitorSettings XML root. Presets that fail to read are skipped. A failure
 * in the root fields resets everything to defaults.
 */
using System;
using System.Collections.Generic;

using System.Xml.Linq;

namespace Solrovan.ServicePlugins.NotifyMonitor
{
    class NotifyMonitorSettings
    {
        public bool IsWork { get; set; }
        public List<NotifyMonitorPreset> Presets { get; set; }

        public string SelectedId { get; set; }

        public static string TempId { get { return "TempId"; } }

        public NotifyMonitorSettings()
        {
            SetDefaultSettings();
        }

        public NotifyMonitorSettings(XElement el, string pluginUID)
        {
            this.SetSettings(el, pluginUID);
        }

        public XElement GetXml()
        {
            XElement retval = new XElement("NotifyMonitorSettings",
                new XElement("SelectedId", this.SelectedId),
                new XElement("IsWork", this.IsWork)
                );

            // Presets follow the two fields as SettingsElement children, the name SetSettings
            // reads back.
            this.Presets.ForEach(x => retval.Add(x.GetXml()));

            return retval;
        }

        public bool SetSettings(XElement el, string pluginUID)
        {
            try
            {
                // Reset before the null check so that a missing file still leaves an empty,
                // non-null list.
                this.Presets = new List<NotifyMonitorPreset>();
                
                if (el == null)
                {
                    return false;
                }
                // bool.Parse accepts the true/false text that XElement writes for IsWork, in any
                // letter case.
                this.IsWork = bool.Parse(el.Element("IsWork").Value);
                this.SelectedId = el.Element("SelectedId").Value;

                foreach (XElement item in el.Elements("SettingsElement"))
                {
                    NotifyMonitorPreset preset = new NotifyMonitorPreset();
                    // A preset that fails to parse is logged by its own SetSettings and left out
                    // of the list.
                    if (preset.SetSettings(item, pluginUID))
                    {
                        this.Presets.Add(preset);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MonitorCommon.Error(pluginUID, "Failed to read the settings file.", ex);
                SetDefaultSettings();
                return false;
            }
        }

        public void SetDefaultSettings()
        {
            IsWork = false;
            this.Presets = new List<NotifyMonitorPreset>();
            SelectedId = TempId;
        }
    }
}
