using System;
using System.Linq;
using System.Xml.Linq;
using BriraVik.NewDesign.UserButtons.Buttons.ViewModel;
using BriraVik.NewDesign.UserButtons.ViewModel;

namespace BriraVik.NewDesign.UserButtons.ConfigProvider
{
    /// <summary>
    /// Stores per-layout slot assignments as one XML string in the application's local settings.
    /// </summary>
    public class LocalSettingUserButtonConfigProvider : IUserButtonConfigProvider
    {
        public string[] GetConfig(string layout_config_id)
        {
            // A null id is rejected because lookup compares it to attribute values and saving
            // would write it as one.
            if (layout_config_id == null) { throw new ArgumentNullException("layout_config_id"); }
            // Load xml string from local setting
            var config_string = Properties.Settings.Default.UserButtonConfig;
            // Try to parse config into xml
            var config_xml = ParceConfig(config_string);

            // If there no config then we return null (we need to get default config)
            if (config_xml == null) { return null; }

            // Try to find needed layout config
            return GetUserButttonIds(config_xml, layout_config_id);
        }

        public void SaveConfig(string layout_config_id, string[] button_ids)
        {
            // Load xml string from local setting
            var config_string = Properties.Settings.Default.UserButtonConfig;
            // Try to parse config into xml
            var config_xml = ParceConfig(config_string) ?? new XElement("UserButtonCommonConfig");

            UpdateConfig(config_xml, layout_config_id, button_ids);

            var new_config_string = config_xml.ToString();
            Properties.Settings.Default.UserButtonConfig = new_config_string;
            // Settings are persisted immediately on every save, not batched.
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Try to parce config into xml element
        /// </summary>
        /// <param name="config_string">String of config</param>
        /// <returns>Xml element if parcing succed, otherwise null</returns>
        private XElement ParceConfig(string config_string)
        {
            try
            {
                // Any exception, including a null or empty string, is swallowed and reported as
                // null.
                return XElement.Parse(config_string);
            }
            catch (Exception) // If parcing goes wrong 
            {
                // Then return null
                return null;
            }
        }

        /// <summary>
        /// Scan config xml for user button configuration for layout with specific id
        /// </summary>
        /// <param name="config">Whole user buttons config</param>
        /// <param name="layout_config_id">Id of layout</param>
        /// <returns>Layout config for specific layout</returns>
        private string[] GetUserButttonIds(XElement config, string layout_config_id)
        {
            var layout_config = FindLayoutConfigInCommonConfig(config, layout_config_id);
            if (layout_config == null) { return null; }

            // Retrieving list of user button ids
            var userButtonsIds = layout_config.Elements().Select(x => x.Value).ToArray();
            return userButtonsIds;
        }

        /// <summary>
        /// Find the xml element with the layout config for specific layout by layout id
        /// </summary>
        private XElement FindLayoutConfigInCommonConfig(XElement config, string layout_config_id)
        {
            foreach (var element in config.Elements())
            {
                var layout_id_attribute = element.Attribute("layout_id");
                if (layout_id_attribute == null) { continue; }
                // Matching is exact and case-sensitive; the first matching element wins if
                // duplicates exist.
                if (layout_id_attribute.Value != layout_config_id) { continue; }
                return element;
            }
            return null;
        }

        /// <summary>
        /// Updating whole config by inserting new user buttons configuration for layout with specific id
        /// </summary>
        /// <param name="config">Whole config</param>
        /// <param name="layout_config_id">Id of layout</param>
        /// <param name="button_ids">New user buttons configuration</param>
        private void UpdateConfig(XElement config, string layout_config_id, string[] button_ids)
        {
            var layout_config = FindLayoutConfigInCommonConfig(config, layout_config_id);
            if (layout_config == null)
            {
                AddLayoutConfig(config, layout_config_id, button_ids);
            }
            else
            {
                UpdateLayoutConfig(layout_config, layout_config_id, button_ids);
            }
        }

        /// <summary>
        /// Updating specific layout config
        /// </summary>
        /// <param name="layout_config_xml">Xml element that represent user button config for layout</param>
        /// <param name="layout_config_id">Layout id</param>
        /// <param name="button_ids">New config</param>
        private void UpdateLayoutConfig(XElement layout_config_xml, string layout_config_id, string[] button_ids)
        {
            // RemoveAll drops attributes as well as children, so layout_id must be re-added
            // afterwards.
            layout_config_xml.RemoveAll();
            layout_config_xml.Add(new XAttribute("layout_id", layout_config_id));
            foreach (var id in button_ids)
            {
                layout_config_xml.Add(new XElement("Button", id));
            }
        }

        /// <summary>
        /// Add new layout config xml structure with new configuration
        /// </summary>
        private void AddLayoutConfig(XElement common_config, string layout_config_id, string[] button_ids)
        {
            // Resulting shape: <LayoutConfig
            // layout_id="id"><Button>uid</Button>...</LayoutConfig>.
            var layout_config_xml = new XElement("LayoutConfig", new XAttribute("layout_id", layout_config_id));
            foreach (var id in button_ids)
            {
                layout_config_xml.Add(new XElement("Button", id));
            }
            common_config.Add(layout_config_xml);
        }
    }
}
