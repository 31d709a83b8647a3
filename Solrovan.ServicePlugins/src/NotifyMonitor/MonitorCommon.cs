/*
 * Shared helpers for the monitor: short hex ids, saving and loading the settings XML at
 * SYSTEM/NotifyMonitorSettings.xml under the application base directory, and logging through
 * DebugLog under the "MAIN" source.
 */
using System;
using System.Xml.Linq;
using System.IO;

using Solrovan.Sys;

namespace Solrovan.ServicePlugins.NotifyMonitor
{
    class MonitorCommon
    {
        /// <summary>
        /// Multiplies each GUID byte plus one into a long, subtracts the current tick count and
        /// formats the result in hex; these ids serve as log row keys and column ids.
        /// </summary>
        public static string ShortId()
        {
            long i = 1;
            foreach (byte b in Guid.NewGuid().ToByteArray())
            {
                i *= ((int)b + 1);
            }
            return string.Format("{0:x}", i - DateTime.Now.Ticks);
        }

        public static bool TestConnection()
        {
            return false;
        }

        public static void SaveSettings(XElement settings)
        {
            // Creates the SYSTEM directory when it is missing so that Save can write the file.
            string path = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM"), "NotifyMonitorSettings.xml");

            var file = new FileInfo(path);
            if (!file.Directory.Exists)
            {
                file.Directory.Create();
            }

            XDocument xDoc = new XDocument(settings);
            xDoc.Save(path);
        }

        /// <summary>
        /// Returns null when no file exists; NotifyMonitorSettings.SetSettings then leaves an empty
        /// preset list.
        /// </summary>
        public static XElement LoadSettings()
        {
            XElement settings = null;
            string path = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM"), "NotifyMonitorSettings.xml");

            if (File.Exists(path))
            {
                using (var sr = new StreamReader(path))
                {
                    XDocument doc = XDocument.Load(sr);
                    settings = doc.Root;
                }
            }

            return settings;
        }

        public static void Error(string subId, string message)
        {
            DebugLog.DoDbgLog("MAIN", subId, message, EVT_LOG_TYPE.DL_ERROR);
        }

        /// <summary>
        /// Folds the exception's message and stack trace into one text for the string overload.
        /// </summary>
        public static void Error(string subId, System.Exception ex)
        {
            Error(subId, "\nMessage: " + ex.Message + " \nStack: " + ex.StackTrace);
        }

        public static void Error(string subId, string message, System.Exception ex)
        {
            Error(subId, message + "\nErrorMessage: " + ex.Message + " \nStack: " + ex.StackTrace);
        }

        public static void Message(string subId, string message)
        {
            DebugLog.DoDbgLog("MAIN", subId, message, EVT_LOG_TYPE.DL_ERROR);
        }
    }
}
