/*
 * Holds one parsed log record: thread id and name, timestamp, group and record type strings,
 * message text, source name and an event log entry type.
 */
using System;

namespace Solrovan.Parser
{
    public class RecordData
    {
        public string SourceName;
        public System.Diagnostics.EventLogEntryType RecType;
        public string FLDThreadID;
        public DateTime FLDDateTime;
        public string FLDGroupType;
        public string FLDRecordType;
        public string FLDMessage;
        public string FLDThreadName;

        /// <summary>
        /// The parameter order differs from the field order: thread_id comes before source_name,
        /// and the entry type is last.
        /// </summary>
        public RecordData(string thread_id, string source_name, DateTime fld_datetime, string group_type, string record_type, string message, string thread_name, System.Diagnostics.EventLogEntryType type)
        {
            SourceName = source_name;
            FLDThreadID = thread_id;
            FLDDateTime = fld_datetime;
            FLDGroupType = group_type;
            FLDRecordType = record_type;
            FLDMessage = message;
            FLDThreadName = thread_name;
            RecType = type;
        }

        /// <summary>
        /// Defaults use empty strings rather than null, DateTime.MinValue, and the Information
        /// type.
        /// </summary>
        public RecordData()
        {
            SourceName = string.Empty;
            FLDThreadID = string.Empty;
            FLDDateTime = DateTime.MinValue;
            FLDGroupType = string.Empty;
            FLDRecordType = string.Empty;
            FLDMessage = string.Empty;
            FLDThreadName = string.Empty;
            RecType = System.Diagnostics.EventLogEntryType.Information;
        }
    }
}
