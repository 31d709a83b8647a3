/*
 * Carries one journal entry: its text, source name, event id, event log entry type, and whether
 * the condition is fatal.
 */
using System.Diagnostics;

namespace Solrovan.Parser
{
    public class JurnalMessage
    {
        public string Message;
        public string SourceName;
        public int EventID;
        public System.Diagnostics.EventLogEntryType Type;
        public bool Fatal;

        public JurnalMessage(string msg, string source_name, int event_id, System.Diagnostics.EventLogEntryType type, bool fatal)
        {
            Message = msg;
            SourceName = source_name;
            EventID = event_id;
            Type = type;
            Fatal = fatal;
        }

        /// <summary>
        /// This form leaves Fatal at its default of false.
        /// </summary>
        public JurnalMessage()
        {
            Message = string.Empty;
            SourceName = string.Empty;
            EventID = 0;
            Type = EventLogEntryType.Information;
        }
    }
}
