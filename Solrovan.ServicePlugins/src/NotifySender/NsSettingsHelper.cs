/*
 * Reads and writes the list of NsEvent definitions as Event elements under one root in
 * SYSTEM\NotifySenderSettings.xml, inside the application base directory. Both methods log
 * failures with the plugin's id instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Windows.Forms;
using Solrovan.Sys;

namespace Solrovan.ServicePlugins.NotifySender
{
    class NsSettingsHelper
    {
        static readonly string SettingsFileName = "NotifySenderSettings.xml";

        public static List<NsEvent> LoadSettings(string pluginUID)
        {
            try
            {
                XElement el = null;

                string sysPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM");
                string path = Path.Combine(sysPath, SettingsFileName);

                // A missing folder or file is thrown and then caught below, so the caller gets the
                // same empty list as for unreadable or malformed XML.
                if (!Directory.Exists(sysPath) || !File.Exists(path))
                {
                    throw new FieldAccessException("Settings file is not found.");
                }

                using (var fs = new StreamReader(path))
                {
                    XDocument doc = XDocument.Load(fs);
                    el = doc.Root;
                }

                List<NsEvent> retval = new List<NsEvent>();
                // Elements are read from the root whatever its name; a single bad Event element
                // aborts the whole load, and no partial list is returned.
                el.Elements("Event").ToList().ForEach(x =>
                    retval.Add(new NsEvent(x))
                    );

                return retval;
            }
            catch (Exception ex)
            {
                NsCommon.Error(pluginUID, "LoadSettings is faild.", ex);
            }

            return new List<NsEvent>();
        }

        public static void SaveSettings(List<NsEvent> items, string pluginUID)
        {
            try
            {
                List<XElement> itemsXEls = new List<XElement>();
                items.ForEach(x => itemsXEls.Add(x.GetXml())) ;

                XElement el = new XElement("NotifySenderSettings", itemsXEls);

                string syspath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM");
                string path = Path.Combine(syspath, SettingsFileName);

                FileInfo fileInfo = new FileInfo(path);

                // Creates SYSTEM on the first save; LoadSettings does not create it.
                if (!fileInfo.Directory.Exists)
                    fileInfo.Directory.Create();

                XDocument doc = new XDocument(el);
                // Overwrites any existing file with the full current list.
                doc.Save(path);
            }
            catch(Exception ex)
            {
                NsCommon.Error(pluginUID, "SaveSettings is faild.",  ex);
            }
        }
    }
}
