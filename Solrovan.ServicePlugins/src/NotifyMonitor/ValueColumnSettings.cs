/*
 * Describes one extra log column: an id, a display name used to match table columns, and a value
 * path read from each event. It converts to and from Column XML elements. The static helpers read
 * and write a whole list under one ValueColumnsSettings element.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Solrovan.ServicePlugins.NotifyMonitor
{
    class ValueColumnSettings
    {
        public string Id { get; private set; }
        public string Name { get; set; }
        public string ValuePath { get; set; }

        public ValueColumnSettings()
        {
            SetDefaultSettings();
        }

        public ValueColumnSettings(ValueColumnSettings obj)
        {
            this.Id = obj.Id;
            this.Name = obj.Name;
            this.ValuePath = obj.ValuePath;
        }

        /// <summary>
        /// All three children are required; a missing one throws, and
        /// NotifyMonitorPreset.SetSettings catches that.
        /// </summary>
        public ValueColumnSettings(XElement el)
        {
            this.Id = el.Element("Id").Value;
            this.Name = el.Element("Name").Value;
            this.ValuePath = el.Element("ValuePath").Value;
        }

        /// <summary>
        /// Each new column gets its own ShortId.
        /// </summary>
        private void SetDefaultSettings()
        {
            this.Id = MonitorCommon.ShortId();
            this.Name = "New";
            this.ValuePath = "";
        }

        public XElement GetXml()
        {
            XElement retval = new XElement("Column",
                new XElement("Id", this.Id),
                new XElement("Name", this.Name),
                new XElement("ValuePath", this.ValuePath)
                );

            return retval;
        }

        /// <summary>
        /// Returns an empty list for a null element. A column whose name was already seen is
        /// skipped and the first one kept, because NotifyMonitorBl matches table columns by name.
        /// For example, two Column elements named "Temp" yield one entry.
        /// </summary>
        public static List<ValueColumnSettings> GetSettingsFromXml(XElement els)
        {
            List<ValueColumnSettings> retVal = new List<ValueColumnSettings>();

            if (els == null)
                return retVal;

            foreach (XElement item in els.Elements("Column"))
            {
                ValueColumnSettings settings = new ValueColumnSettings(item);
                if (!retVal.Exists(x => x.Name == settings.Name))
                {
                    retVal.Add(settings);
                }

            }

            return retVal;
        }

        public static XElement GetXml (List<ValueColumnSettings> els)
        {
            XElement retval = new XElement("ValueColumnsSettings");

            els.ForEach(x => retval.Add(x.GetXml()));

            return retval;
        }
    }
}
