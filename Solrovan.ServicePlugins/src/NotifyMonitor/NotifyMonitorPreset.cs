/*
 * Holds one named monitor configuration: sender, receiver and type filters, a row limit, value
 * column definitions and three search strings. It round-trips through XML: GetXml writes a
 * SettingsElement whose child names match those SetSettings reads, with the value columns nested
 * under ValueColumnsSettings. The XML constructor falls back to defaults when reading fails. Clone
 * gives a copy whose column list can be edited independently.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Solrovan.ServicePlugins.NotifyMonitor
{
    class NotifyMonitorPreset : ICloneable
    {
        public string Id { get; set; }
        public string Name { get; set; }

        public List<ValueColumnSettings> ValueColumns { get; set; }

        public string From { get; set; }
        public string To { get; set; }
        public string Type { get; set; }

        public string RedSearch { get; set; }
        public string GreenSearch { get; set; }
        public string BlueSearch { get; set; }

        public int MaxCount { get; set; }

        public NotifyMonitorPreset()
        {
            this.SetDefaultSettings();
        }

        /// <summary>
        /// SetSettings may assign some properties before it fails, so the defaults overwrite that
        /// partial state.
        /// </summary>
        public NotifyMonitorPreset(XElement el, string pluginUID)
        {
            bool result = this.SetSettings(el, pluginUID);
            if (!result)
            {
                this.SetDefaultSettings();
            }
        }

        /// <summary>
        /// Each child element is required: a missing one makes .Value throw, and non-numeric
        /// MaxCount text makes int.Parse throw. The error is logged under pluginUID and false is
        /// returned, with earlier assignments left in place.
        /// </summary>
        public bool SetSettings(XElement el, string pluginUID)
        {
            try
            {
                this.Id = el.Element("Id").Value;
                this.Name = el.Element("Name").Value;

                this.MaxCount = int.Parse(el.Element("MaxCount").Value);

                // A missing ValueColumnsSettings element yields an empty list rather than an
                // error.
                this.ValueColumns = ValueColumnSettings.GetSettingsFromXml(el.Element("ValueColumnsSettings"));

                this.From = el.Element("From").Value;
                this.To = el.Element("To").Value;
                this.Type = el.Element("Type").Value;

                this.RedSearch = el.Element("RedSearch").Value;
                this.GreenSearch = el.Element("GreenSearch").Value;
                this.BlueSearch = el.Element("BlueSearch").Value;

                return true;
            }
            catch (System.Exception ex)
            {
                MonitorCommon.Error(pluginUID, ex);
            }
            return false;
        }

        public void SetDefaultSettings()
        {
            // Same id that a fresh NotifyMonitorSettings selects through SelectedId.
            this.Id = NotifyMonitorSettings.TempId;
            this.Name = "";

            this.MaxCount = 1000;

            this.ValueColumns = new List<ValueColumnSettings>();

            this.From = "";
            this.To = "";
            this.Type = "";

            this.RedSearch = "";
            this.GreenSearch = "";
            this.BlueSearch = "";
        }

        public XElement GetXml()
        {
            XElement retval = new XElement("SettingsElement",
                new XElement("Id", this.Id),
                new XElement("Name", this.Name),

                new XElement("MaxCount", this.MaxCount.ToString()),

                ValueColumnSettings.GetXml(ValueColumns),

                new XElement("From", this.From),
                new XElement("To", this.To),
                new XElement("Type", this.Type),

                new XElement("RedSearch", this.RedSearch),
                new XElement("GreenSearch", this.GreenSearch),
                new XElement("BlueSearch", this.BlueSearch)
                );

            return retval;
        }

        /// <summary>
        /// Copies each ValueColumnSettings through its copy constructor, so editing the clone's
        /// columns leaves this preset's columns untouched; the strings are immutable, so sharing
        /// them has no such effect.
        /// </summary>
        public object Clone()
        {
            NotifyMonitorPreset retval = new NotifyMonitorPreset();

            retval.Id = this.Id;
            retval.Name = this.Name;

            retval.MaxCount = this.MaxCount;

            retval.ValueColumns = new List<ValueColumnSettings>();
            this.ValueColumns.ForEach(x => retval.ValueColumns.Add(new ValueColumnSettings(x)));

            retval.From = this.From;
            retval.To = this.To;
            retval.Type = this.Type;

            retval.RedSearch = this.RedSearch;
            retval.GreenSearch = this.GreenSearch;
            retval.BlueSearch = this.BlueSearch;

            return retval;
        }
    }
}
