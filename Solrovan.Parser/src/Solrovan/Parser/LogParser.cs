/*
 * Turns log records that arrive already split into fields into either a list of RecordData objects
 * or rows of a DataTable, applying optional filters on the way. RecordAnalyze takes one record,
 * runs the StringFilterGroup source-name and message-type checks, and then stores it. In list mode
 * it builds a RecordData, which an optional per-record callback also receives. In table mode it
 * fills a DataRow, and when a duration-expression file was set, GetDuration adds a millisecond
 * duration and a derived start time to that row. Every public DataBy* and DataTableBy* overload
 * ends in GetData, and the "All" variants pass the full DateTime range. Constructors share
 * Initialization, which sets the duration file through its property so that the flag and the
 * expression set stay in step.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Text.RegularExpressions;
using System.Data;
using System.Diagnostics;
using System.IO;

namespace Solrovan.Parser
{
    /// <summary>
    /// Class that allows you to obtain and store the results for recording events History.
    /// </summary>
    public partial class LogParser
    {
        /// <summary>
        /// Parameter of buffer. Number of files if processing the history of events
        /// </summary>
        public static int BUFFER_SIZE = 1024;

        /// <summary>
        /// Pause between records (between retrieving data)
        /// </summary>
        public static int INTERVAL_MS = 100;

        /// <summary>
        /// Number of minutes after which it is considered that the analysis of a night event
        /// </summary>
        public static int NIGHT_INTERVAL_MINUTES = 10;

        /// <summary>
        /// Maximum number of «fields» in the log file
        /// </summary>
        public static int MAX_FIELDS_IN_RECORD = 7;

        /// <summary>
        /// Number of columns in the DataTable for .Net of the class
        /// </summary>
        public static int TABLE_FIELDS_COUNT = 10;

        /// <summary>
        /// Backing field for DurationRegExpFileName; it holds either a path that existed when it
        /// was set or string.Empty, never a rejected path.
        /// </summary>
        string pDurationRegExpFileName;

        /// <summary>
        /// Status of log
        /// </summary>
        public InStatusJurnal StatusJurnalMethod;

        /// <summary>
        /// Can override the values ​​in the property. Pause between records (between retrieving data) - 100 ms by default
        /// </summary>
        public int Interval;

        /// <summary>
        /// Set only by the DurationRegExpFileName setter; it is true exactly when the last assigned
        /// path existed, and RecordAnalyze calls GetDuration on table rows only while it is true.
        /// </summary>
        public bool IsDurationField;
        /// <summary>
        /// Groups of field-to-regex conditions read by GetDuration; it stays null whenever no
        /// duration file was found.
        /// </summary>
        public DurationRegExp DurationSelect;

        /// <summary>
        /// Log-files to parsing
        /// </summary>
        public FilesHistory Files;

        /// <summary>
        /// Callback-method. Must allow the header Progress()
        /// </summary>
        public ProgressMethod ProgressCallback;


        /// <summary>
        /// Extracts a millisecond duration for a table row and, on success, writes it to column 9
        /// and the start time (column 4 minus the duration) to column 10. Groups are tried in
        /// order, the first one yielding a value wins, and the result is a boxed int or null.
        /// Example: a parsed duration of 250 with row[4] at 12:00:00.500 gives row[9] = 250 and
        /// row[10] = 12:00:00.250.
        /// </summary>
        ValueType GetDuration(DataRow row)
        {
            // The early null exit is taken only when all three conditions hold at once.
            if ((IsDurationField == false) && (DurationSelect == null) && (row.Table.Columns.Count != 10))
            {
                return null;
            }
            ValueType ret = null;
            // ret is null at the start of every group, because a group that produced a value ends
            // this loop below.
            foreach (SortedList<Fields, Regex> gr in DurationSelect.Groups)
            {
                bool ok = true;
                // A SortedList visits entries in key order, that is by Fields enum value, so the
                // position of the Message entry among the filters follows that ordering.
                for (int i = 0; i < gr.Count; i++)
                {
                    // A failed match on the previous entry stops this group; the check sits at the
                    // loop head, so it runs before the next entry is read.
                    if (ok == false)
                    {
                        ret = null;
                        break;
                    }
                    // Unknown keys name no column and are passed over without changing ok.
                    if (gr.Keys[i] == Fields.Unknown)
                    {
                        continue;
                    }
                    // The Fields value doubles as the column index into the row, so enum values
                    // must line up with the column positions RecordAnalyze writes.
                    string s1 = row[(int)(gr.Keys[i])].ToString();
                    if (gr.Keys[i] != Fields.Message)
                    {
                        // Non-message fields act only as filters: each one must match its regex
                        // somewhere in the cell text for the group to count.
                        ok = gr.Values[i].IsMatch(s1);
                    }
                    else
                    {
                        // Every match is parsed in turn and overwrites ret, so the last match
                        // decides; with no match at all, ret stays null.
                        foreach (Match Mtch in gr.Values[i].Matches(s1))
                        {
                            GroupCollection gc = Mtch.Groups;
                            try
                            {
                                // Reads the named group "duration". If that group took no part in
                                // the match, its Value is empty and int.Parse throws, as it does
                                // for non-numeric or overflowing text, and the catch turns either
                                // case into null.
                                ret = int.Parse(gc["duration"].Value);
                            }
                            catch (Exception e)
                            {
                                ret = null;
                            }
                        }
                    }
                }
                // A filter that fails after the Message entry still discards any duration already
                // parsed in this group.
                if (ok == false)
                {
                    ret = null;
                }
                if (ret != null)
                {
                    break;
                }
            }
            if (ret == null)
            {
                return null;
            }
            row[9] = ret;
            DateTime dt = (DateTime)row[4];
            // Unboxes the stored int and treats it as milliseconds.
            TimeSpan ts = TimeSpan.FromMilliseconds((int)ret);
            DateTime dtBegin = dt.Subtract(ts);
            row[10] = dtBegin;
            return ret;
        }

        /// <summary>
        /// Analysis of string of log and adding the result to common container
        /// </summary>
        /// <param name="list">List for adding result</param>
        /// <param name="record">String of log for parsing</param>
        /// <param name="computer_name">Computer name</param>
        /// <param name="begin">Begin of period for parsing</param>
        /// <param name="end">End of period for parsing</param>
        /// <param name="datetime">Date</param>
        /// <param name="expressions">Logical condition</param>
        bool RecordAnalyze(List<RecordData> list, DataTable table, string record, string file_name, string computer_name, string source_name, string[] by_fields, int begin, int end, DateTime datetime, StringFilterGroup expressions, GettingRecord rec_method, GettingData data_in)
        {
            // Stores one record in list or in table, depending on data_in. It returns false only
            // when the container for the chosen mode is null, the filter group is empty, or the
            // message type maps to no EventLogEntryType. A record dropped by a filter returns
            // true, exactly like one that was stored.
            if (data_in == GettingData.List) { if (list == null) { return false; } }
            else if (data_in == GettingData.DataTable) { if (table == null) { return false; } }
            if ((expressions != null) && (expressions.IsEmpty == true))
            {
                return false;
            }
            DataRow tableRow;
            MessagesType messType = MessagesType.Information;
            // With no filter group every record passes and is classed as Information.
            if (expressions != null)
            {
                // When source-name filtering is on, records from sources missing from the list are
                // skipped before any message matching.
                if (expressions.IsFilterBySourceNames == true)
                {
                    if (expressions.FilterBySourceNames.Contains(source_name) == false)
                    {
                        return true;
                    }
                }
                // The whole raw record text is classified; Exclude, Unknown, or a type switched
                // off by the Getting flags all skip the record.
                messType = expressions.Result(record);
                if (messType == MessagesType.Exclude)
                {
                    return true;
                }
                if (expressions.GettingError == false)
                {
                    if (messType == MessagesType.Error)
                    {
                        return true;
                    }
                }
                if (expressions.GettingWarning == false)
                {
                    if (messType == MessagesType.Warning)
                    {
                        return true;
                    }
                }
                if (expressions.GettingInformation == false)
                {
                    if (messType == MessagesType.Information)
                    {
                        return true;
                    }
                }
                if (messType == MessagesType.Unknown)
                {
                    return true;
                }
            }
            // by_fields must hold at least six entries: 0 is the event code, and 3, 4 and 5 are
            // the log type, record type and thread name, while 1 and 2 are not read here. An empty
            // string in 3, 4 or 5 becomes "(unknown)", but the event code is kept as given.
            string eventCode = by_fields[0];
            string logType = by_fields[3];
            if (logType == string.Empty)
            {
                logType = "(unknown)";
            }
            string recordType = by_fields[4];
            if (recordType == string.Empty)
            {
                recordType = "(unknown)";
            }
            string threadName = by_fields[5];
            if (threadName == string.Empty)
            {
                threadName = "(unknown)";
            }
            string categoryName = null;
            // The category is optional: with fewer than seven fields, or a null or empty seventh
            // one, it becomes "(unknown)".
            if (by_fields.Length >= 7)
            {
                categoryName = by_fields[6];
            }
            if ((categoryName == null) || (categoryName == string.Empty))
            {
                categoryName = "(unknown)";
            }
            string msgTest = String.Format("{0}\nGroup type: {1}\nRecord type: {2}\nThread name: {3}\nMessage: {4}",
                new object[] { datetime, logType, recordType, categoryName, threadName });
            // Maps the filter result onto the event-log entry type stored with the record.
            EventLogEntryType recordEvtTypes;
            if (messType == MessagesType.Error)
            {
                recordEvtTypes = EventLogEntryType.Error;
            }
            else if (messType == MessagesType.Warning)
            {
                recordEvtTypes = EventLogEntryType.Warning;
            }
            else if (messType == MessagesType.Information)
            {
                recordEvtTypes = EventLogEntryType.Information;
            }
            else
            {
                return false;
            }

            if (data_in == GettingData.List)
            {
                RecordData recordData = new RecordData(eventCode, source_name, datetime, logType,
                    recordType, threadName, categoryName, recordEvtTypes);
                // The per-record callback sees each RecordData before it is appended to the list;
                // table mode has no callback.
                if (rec_method != null)
                {
                    rec_method(recordData);
                }
                list.Add(recordData);
            }
            else if (data_in == GettingData.DataTable)
            {
                // Columns 0 to 8 are filled by position, so the table needs at least that layout,
                // and GetDuration may also fill columns 9 and 10 before the row is added.
                tableRow = table.NewRow();
                tableRow[0] = computer_name;
                tableRow[1] = source_name;
                tableRow[2] = recordEvtTypes.ToString();
                tableRow[3] = eventCode;
                tableRow[4] = datetime;
                tableRow[5] = logType;
                tableRow[6] = recordType;
                tableRow[7] = threadName;
                tableRow[8] = categoryName;
                if (this.IsDurationField == true)
                {
                    GetDuration(tableRow);
                }
                table.Rows.Add(tableRow);
            }
            return true;
        }

        /// <summary>
        /// Wraps a status message in a JurnalMessage and passes it to StatusJurnalMethod; nothing
        /// happens when no delegate is set.
        /// </summary>
        private void AppendInJurnal(string infostr, string source_name, int event_id, EventLogEntryType msg_type, [MarshalAs(UnmanagedType.U1)] bool fatal)
        {
            if (this.StatusJurnalMethod != null)
            {
                JurnalMessage jmsg = new JurnalMessage(infostr, source_name, event_id, msg_type, fatal);
                this.StatusJurnalMethod(jmsg);
            }
        }

        /// <summary>
        /// Shared body of all constructors. The file name goes through the DurationRegExpFileName
        /// setter, so an empty or missing path leaves IsDurationField false and DurationSelect
        /// null. Stored positions are cleared only when files is non-null and clear_positions is
        /// true.
        /// </summary>
        private void Initialization(InStatusJurnal method, int interval, string duration_regexp_filename, FilesHistory files, [MarshalAs(UnmanagedType.U1)] bool clear_positions)
        {
            this.ProgressCallback = null;
            this.DurationSelect = null;
            this.DurationRegExpFileName = duration_regexp_filename;
            this.StatusJurnalMethod = method;
            this.Interval = interval;
            this.Files = files;
            if ((files != null) && (clear_positions == true))
            {
                files.ClearAllPositions();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="method">Delegate for write log for application (state of the parser)</param>
        /// <param name="interval">If can override the values ​​in the property. Pause between records (between retrieving data) - 100 ms by default</param>
        /// <param name="files">Log-files to parsing</param>
        /// <param name="clear_positions">"True" if the need to reset the items this files to parsing</param>
        public LogParser(InStatusJurnal method, int interval, string duration_regexp_filename, FilesHistory files, [MarshalAs(UnmanagedType.U1)] bool clear_positions)
        {
            Initialization(method, interval, duration_regexp_filename, files, clear_positions);
        }

        public LogParser(InStatusJurnal method, int interval, FilesHistory files, [MarshalAs(UnmanagedType.U1)] bool clear_positions)
        {
            Initialization(method, interval, string.Empty, files, clear_positions);
        }

        public LogParser(InStatusJurnal method, FilesHistory files, [MarshalAs(UnmanagedType.U1)] bool clear_positions)
        {
            // Uses a 100 ms interval and no duration file.
            Initialization(method, 100, string.Empty, files, clear_positions);
        }

        public LogParser(FilesHistory files, [MarshalAs(UnmanagedType.U1)] bool clear_positions)
        {
            Initialization(null, 100, string.Empty, files, clear_positions);
        }

        public LogParser()
        {
            // No files are attached, so the true clear_positions flag has nothing to clear.
            Initialization(null, 100, string.Empty, null, true);
        }

        public List<RecordData> DataByPeriod(DateTime begin, DateTime end, StringFilterGroup expressions, ManualResetEvent stop_event)
        {
            // The result comes back through an as cast, so anything GetData returns that is not a
            // List<RecordData> arrives as null.
            return GetData(null, begin, end, expressions, stop_event, null, GettingData.List) as List<RecordData>;
        }

        public List<RecordData> DataByPeriod(List<RecordData> datalist, DateTime begin, DateTime end, StringFilterGroup expressions, ManualResetEvent stop_event)
        {
            return GetData(datalist, begin, end, expressions, stop_event, null, GettingData.List) as List<RecordData>;
        }

        public List<RecordData> DataByPeriod(List<RecordData> datalist, DateTime begin, DateTime end, StringFilterGroup expressions, ManualResetEvent stop_event, GettingRecord rec_method)
        {
            return GetData(datalist, begin, end, expressions, stop_event, rec_method, GettingData.List) as List<RecordData>;
        }

        public List<RecordData> DataByAll(ManualResetEvent stop_event)
        {
            return DataByAll(null, stop_event);
        }

        public List<RecordData> DataByAll(List<RecordData> datalist, ManualResetEvent stop_event)
        {
            // Spanning DateTime.MinValue to DateTime.MaxValue with no filter group takes every
            // record.
            DateTime start, end;
            end = DateTime.MaxValue;
            start = DateTime.MinValue;
            return GetData(datalist, start, end, null, stop_event, null, GettingData.List) as List<RecordData>;
        }

        public List<RecordData> DataByAll(List<RecordData> datalist, ManualResetEvent stop_event, GettingRecord rec_method)
        {
            DateTime start, end;
            end = DateTime.MaxValue;
            start = DateTime.MinValue;
            return GetData(datalist, start, end, null, stop_event, rec_method, GettingData.List) as List<RecordData>;
        }

        public DataTable DataTableByPeriod(DateTime begin, DateTime end, StringFilterGroup expressions, ManualResetEvent stop_event)
        {
            return DataTableByPeriod(null, begin, end, expressions, stop_event);
        }

        public DataTable DataTableByPeriod(DataTable datatable, DateTime begin, DateTime end, StringFilterGroup expressions, ManualResetEvent stop_event)
        {
            return DataTableByPeriod(datatable, begin, end, expressions, stop_event, string.Empty);
        }

        /// <summary>
        /// Loads rows through GetData and optionally narrows them with sql_where. With an empty
        /// sql_where the loaded table is returned unchanged. Otherwise the rows matching the
        /// DataTable.Select filter expression are copied into a new table with the same column
        /// names and types, the loaded table is cleared, and the copy is returned. An expression
        /// that fails to evaluate gives null. Example: 5 loaded rows with 2 matches give a new
        /// 2-row table and leave the loaded table empty.
        /// </summary>
        public DataTable DataTableByPeriod(DataTable datatable, DateTime begin, DateTime end, StringFilterGroup expressions, ManualResetEvent stop_event, string sql_where)
        {
            DataRow[] tmp = null;
            DataRow[] selectedRows = null;
            DataRow currentRow = null;
            if (datatable != null)
            {
                // BeginLoadData suspends notifications, index upkeep and constraints while GetData
                // fills a supplied table; EndLoadData turns them back on and throws if the loaded
                // rows break a constraint.
                datatable.BeginLoadData();
            }
            object tt = GetData(datatable, begin, end, expressions, stop_event, null, GettingData.DataTable);
            if (datatable != null)
            {
                datatable.EndLoadData();
            }
            if (tt == null)
            {
                return null;
            }
            DataTable table = (DataTable)tt;
            if ((table != null) && (sql_where != string.Empty))
            {
                // Only column names and types are copied; keys, constraints and expressions are
                // not.
                DataTable newTable = new DataTable(table.TableName);
                foreach (DataColumn col in table.Columns)
                {
                    newTable.Columns.Add(col.ColumnName, col.DataType);
                }
                try
                {
                    selectedRows = table.Select(sql_where);
                    foreach (DataRow row in selectedRows)
                    {
                        newTable.Rows.Add(row.ItemArray);
                    }
                }
                catch (Exception e)
                {
                    return null;
                }
                // The loaded table is emptied here, so only the returned copy keeps the rows.
                table.Clear();
                return newTable;
            }
            return table;
        }

        /// <summary>
        /// Every DataTableByAll overload spans DateTime.MinValue to DateTime.MaxValue and differs
        /// only in which target table, filter group, stop event and sql_where it passes; omitted
        /// ones go in as null or string.Empty.
        /// </summary>
        public DataTable DataTableByAll()
        {
            string sql_where = string.Empty;
            return DataTableByPeriod(null, DateTime.MinValue, DateTime.MaxValue, null, null, sql_where);
        }

        public DataTable DataTableByAll(string sql_where)
        {
            return DataTableByPeriod(null, DateTime.MinValue, DateTime.MaxValue, null, null, sql_where);
        }

        public DataTable DataTableByAll(StringFilterGroup expressions)
        {
            string sql_where = string.Empty;
            return DataTableByPeriod(null, DateTime.MinValue, DateTime.MaxValue, expressions, null, sql_where);
        }

        public DataTable DataTableByAll(StringFilterGroup expressions, string sql_where)
        {
            return DataTableByPeriod(null, DateTime.MinValue, DateTime.MaxValue, expressions, null, sql_where);
        }

        public DataTable DataTableByAll(DataTable datatable, StringFilterGroup expressions, string sql_where)
        {
            return DataTableByPeriod(datatable, DateTime.MinValue, DateTime.MaxValue, expressions, null, sql_where);
        }

        public DataTable DataTableByAll(ManualResetEvent stop_event)
        {
            string sql_where = string.Empty;
            return DataTableByPeriod(null, DateTime.MinValue, DateTime.MaxValue, null, stop_event, sql_where);
        }

        public DataTable DataTableByAll(ManualResetEvent stop_event, string sql_where)
        {
            return DataTableByPeriod(null, DateTime.MinValue, DateTime.MaxValue, null, stop_event, sql_where);
        }

        public DataTable DataTableByAll(DataTable datatable, ManualResetEvent stop_event, string sql_where)
        {
            return DataTableByPeriod(datatable, DateTime.MinValue, DateTime.MaxValue, null, stop_event, sql_where);
        }

        public DataTable DataTableByAll(DataTable datatable, ManualResetEvent stop_event, StringFilterGroup expressions)
        {
            string sql_where = string.Empty;
            return DataTableByPeriod(datatable, DateTime.MinValue, DateTime.MaxValue, expressions, stop_event, sql_where);
        }

        public DataTable DataTableByAll(DataTable datatable, ManualResetEvent stop_event, StringFilterGroup expressions, string sql_where)
        {
            return DataTableByPeriod(datatable, DateTime.MinValue, DateTime.MaxValue, expressions, stop_event, sql_where);
        }

        /// <summary>
        /// Setting the name also rebuilds the duration expressions. The old DurationSelect is
        /// dropped first. A path that File.Exists accepts is stored and loaded into a new
        /// DurationRegExp, while a null, empty or non-existing path stores string.Empty and turns
        /// duration extraction off.
        /// </summary>
        public string DurationRegExpFileName
        {
            get
            {
                return pDurationRegExpFileName;
            }
            set
            {
                this.DurationSelect = null;
                this.IsDurationField = File.Exists(value);
                if (this.IsDurationField == true)
                {
                    pDurationRegExpFileName = value;
                    DurationSelect = new DurationRegExp(value);
                }
                else
                {
                    pDurationRegExpFileName = string.Empty;
                }
            }
        }
    }
}
