/*
 * Extension methods that load and save the registered log options as XML, using
 * DataContractSerializer, in SYSTEM/DebugLogOptions.xml under the application base directory. The
 * file path does not depend on the log instance passed in.
 */
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace TORBEVIA.Core
{
    public static class DebugLogOptionManager
    {
        public static string GetLogOptionsStreamPath(this IDebugLog debugLog)
        {
            string systemDirectoryPath =  Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "SYSTEM");
            return Path.Combine(systemDirectoryPath, "DebugLogOptions.xml");
        }

        public static void LoadStreamOptions(this IDebugLog debugLog)
        {
            string streamPath = GetLogOptionsStreamPath(debugLog);
            // A missing file leaves the registered options as they are.
            if(!File.Exists(streamPath))
                return;

            ICollection<DebugLogOption> options = null;

            using (var reader = XmlReader.Create(streamPath))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(ICollection<DebugLogOption>));
                var res = serializer.ReadObject(reader);

                options = res as ICollection<DebugLogOption>;
            }

            if (options == null)
                return;

            foreach (var option in options)
            {
                // RegisterOption only renames options whose ID is already registered, so saved
                // state takes effect only for IDs not yet known.
                debugLog.RegisterOption(option);
            }
        }

        public static void SaveStreamOptions(this IDebugLog debugLog)
        {
            string streamPath = GetLogOptionsStreamPath(debugLog);
            // The cast requires the log to also implement IDebugLogInfo, as DebugLog does;
            // otherwise it throws InvalidCastException.
            ICollection<DebugLogOption> options = ((IDebugLogInfo)debugLog).GetDebugLogOptions();
            // Overwrites the file; the SYSTEM folder is not created here.
            using (var writer = XmlWriter.Create(streamPath))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(ICollection<DebugLogOption>));
                serializer.WriteObject(writer, options);
            }
        }
	}
}
