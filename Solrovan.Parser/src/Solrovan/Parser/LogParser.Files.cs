using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Solrovan.Parser
{
    /// <summary>
    /// Reading of the log files: the part of LogParser that DataByPeriod, DataByAll and
    /// DataTableByPeriod call. A D3 log record is one line "thread id @ date @ message type @ group
    /// type @ record type @ message @ thread name" (the first line of a file is its header); a line
    /// that does not begin with a thread id and a date continues the record before it.
    /// </summary>
    public partial class LogParser
    {
        const string FIELD_SEPARATOR = " @ ";
        const string DATE_FORMAT = "dd-MM-yyyy, HH:mm:ss.fff";
        const string SOURCE_NAME = "log_analyser_service";

        /// <summary>
        /// Reads every file of Files from its stored position, in order of creation, and hands each
        /// record of the period to RecordAnalyze. A file is read up to its first record after
        /// end; its position then points at that record, and SavePositions stores it. Returns the
        /// filled list or table (a new one when data is null), or null without files to read.
        /// </summary>
        object GetData(object data, DateTime begin, DateTime end, StringFilterGroup expressions, ManualResetEvent stop_event, GettingRecord rec_method, GettingData data_in)
        {
            List<RecordData> list = null;
            DataTable table = null;
            if (data_in == GettingData.List)
            {
                list = (data as List<RecordData>) ?? new List<RecordData>();
            }
            else
            {
                table = (data as DataTable) ?? CreateTable();
            }
            if ((Files == null) || (Files.UpdateFilesInfo() == false))
            {
                AppendInJurnal("Log files directory is not set or not found", SOURCE_NAME, 0, EventLogEntryType.Error, true);
                return null;
            }
            string computer_name = Environment.MachineName;
            int files_count = Files.ArrayFiles.Count;
            int file_index = 0;
            foreach (FileInfoProcessing file in Files.ArrayFiles.Values)
            {
                if (IsStopped(stop_event, 0))
                {
                    break;
                }
                // Pause between two files.
                if ((file_index > 0) && IsStopped(stop_event, Interval))
                {
                    break;
                }
                if (ReadFile(file, list, table, computer_name, begin, end, expressions, stop_event, rec_method, data_in, file_index * 100 / files_count) == false)
                {
                    break;
                }
                file_index++;
            }
            Files.SavePositions(end);
            return (data_in == GettingData.List) ? (object)list : table;
        }

        /// <summary>
        /// Reads one file from its position; returns false when the progress callback or the stop
        /// event asks to stop.
        /// </summary>
        bool ReadFile(FileInfoProcessing file, List<RecordData> list, DataTable table, string computer_name, DateTime begin, DateTime end, StringFilterGroup expressions, ManualResetEvent stop_event, GettingRecord rec_method, GettingData data_in, int files_percent)
        {
            string file_name = file.File.Name;
            if ((ProgressCallback != null) && ProgressCallback(files_percent, 0, file_name))
            {
                return false;
            }
            int line_index = 0;
            int record_index = file.Position;
            string record = null;
            DateTime record_time = DateTime.MinValue;
            bool go_on = true;
            bool at_end = true;
            try
            {
                using (FileStream stream = new FileStream(file.File.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                using (StreamReader reader = new StreamReader(stream, true))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line_index++ < file.Position)
                        {
                            continue;
                        }
                        DateTime line_time;
                        if (TryGetRecordTime(line, out line_time) == false)
                        {
                            if (record != null)
                            {
                                record += "\n" + line;
                            }
                            continue;
                        }
                        if (record != null)
                        {
                            AnalyzeRecord(record, record_time, list, table, file_name, computer_name, record_index, line_index - 1, expressions, rec_method, data_in);
                        }
                        record = null;
                        record_index = line_index - 1;
                        if (line_time > end)
                        {
                            at_end = false;
                            break;
                        }
                        if (IsStopped(stop_event, 0))
                        {
                            go_on = false;
                            at_end = false;
                            break;
                        }
                        if (line_time >= begin)
                        {
                            record = line;
                            record_time = line_time;
                        }
                    }
                    if (record != null)
                    {
                        AnalyzeRecord(record, record_time, list, table, file_name, computer_name, record_index, line_index, expressions, rec_method, data_in);
                    }
                    if (at_end)
                    {
                        record_index = line_index;
                    }
                }
            }
            catch (IOException e)
            {
                AppendInJurnal(String.Format("Log file {0} cannot be read: {1}", file.File.FullName, e.Message), SOURCE_NAME, 0, EventLogEntryType.Warning, false);
                return true;
            }
            if (record_index != file.Position)
            {
                file.Position = record_index;
                file.IsChange = true;
            }
            if ((ProgressCallback != null) && ProgressCallback(files_percent, 100, file_name))
            {
                return false;
            }
            return go_on;
        }

        void AnalyzeRecord(string record, DateTime record_time, List<RecordData> list, DataTable table, string file_name, string computer_name, int begin, int end, StringFilterGroup expressions, GettingRecord rec_method, GettingData data_in)
        {
            string[] by_fields = record.Split(new string[] { FIELD_SEPARATOR }, MAX_FIELDS_IN_RECORD, StringSplitOptions.None);
            if (by_fields.Length < MAX_FIELDS_IN_RECORD - 1)
            {
                return;
            }
            for (int i = 0; i < by_fields.Length; i++)
            {
                by_fields[i] = by_fields[i].Trim();
            }
            RecordAnalyze(list, table, record, file_name, computer_name, Files.SourceName, by_fields, begin, end, record_time, expressions, rec_method, data_in);
        }

        /// <summary>
        /// True when the line begins a record: a thread id and a date, each followed by the field
        /// separator.
        /// </summary>
        static bool TryGetRecordTime(string line, out DateTime time)
        {
            time = DateTime.MinValue;
            string[] head = line.Split(new string[] { FIELD_SEPARATOR }, 3, StringSplitOptions.None);
            return (head.Length == 3)
                && DateTime.TryParseExact(head[1].Trim(), DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
        }

        static bool IsStopped(ManualResetEvent stop_event, int wait_ms)
        {
            if (stop_event == null)
            {
                if (wait_ms > 0)
                {
                    Thread.Sleep(wait_ms);
                }
                return false;
            }
            return stop_event.WaitOne(wait_ms);
        }

        /// <summary>
        /// The columns follow Fields (0 to 8), then the duration (9) and its computed start (10)
        /// that GetDuration fills.
        /// </summary>
        static DataTable CreateTable()
        {
            DataTable table = new DataTable("LogRecords");
            foreach (Fields field in Enum.GetValues(typeof(Fields)))
            {
                if (field != Fields.Unknown)
                {
                    table.Columns.Add(field.ToString(), (field == Fields.DateTime) ? typeof(DateTime) : typeof(string));
                }
            }
            table.Columns.Add("Duration", typeof(int));
            table.Columns.Add("DurationBegin", typeof(DateTime));
            return table;
        }
    }
}
