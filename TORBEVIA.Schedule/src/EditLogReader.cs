/*
 * Turns a text edit log into EditLogRecord objects and filters them. ReadLog reads the whole file
 * and runs a new ParserMachine over it with DebugLogMap, and the state callbacks build each record
 * in turn. Entering Header starts a record, falling out of FieldName captures the name, leaving
 * FieldValue stores the value under that name, leaving Body stores the text, and Record at the top
 * adds the record. Find scans only what the latest ReadLog produced.
 */
using System;
using System.Text.RegularExpressions;

namespace TORBEVIA.Schedule
{
    using System.IO;
    using NetHelpers;
    using System.Text;
    using System.Diagnostics;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using TORBEVIA.Media;

    public class EditLogReader
    {
        /// <summary>
        /// The record being filled. A new one is created on each Header entry, and that same object
        /// is added to the list when Record is reported at the top.
        /// </summary>
        EditLogRecord _currentRecord;
        ParserMachine.ParserMachine _logParser;
        /// <summary>
        /// Text of the last field name; it chooses which record member the next field value is
        /// written to.
        /// </summary>
        string _currentName;


        public bool DoTrace;

        private readonly List<EditLogRecord> logEvents = new List<EditLogRecord>();
        /// <summary>
        /// Wraps logEvents once in the constructor, so it shows whatever the latest ReadLog left
        /// without being reassigned.
        /// </summary>
        public readonly ReadOnlyCollection<EditLogRecord> LogEvents;

        public EditLogReader()
        {
            LogEvents = new ReadOnlyCollection<EditLogRecord>(logEvents);
        }

        public int ReadLog(string path_to_file)
        {
            String input = File.ReadAllText(path_to_file, Encoding.Default);

            // Cleared first so that the returned count and LogEvents hold only this file's
            // records.
            logEvents.Clear();

            _logParser = new ParserMachine.ParserMachine(DebugLogMap.Map);
            _logParser.TopDelegate = OnTopState;
            _logParser.FallDelegate = OnFallState;
            _logParser.EnterDelegate = OnEnterState;
            _logParser.LeaveDelegate = OnLeaveState;

            _logParser.DoTrace = DoTrace;

            _logParser.Parse(input, 0);

            return logEvents.Count;
        }

        void OnEnterState(ParserMachine.StackedState s)
        {
            if (s.Name == "Header")
            {
                _currentRecord = new EditLogRecord();
            }
        }

        void OnLeaveState(ParserMachine.StackedState s)
        {
            switch (s.Name)
            {
                case "FieldValue":
                    {
                        // The value is the input between the point where FieldValue was entered
                        // and the parser's current position; for example, entry at 40 with the
                        // parser at 52 gives 12 characters.
                        var val = _logParser.Input.Substring(s.Pos, (_logParser.Pos - s.Pos));
                        switch (_currentName)
                        {
                            case "Title": _currentRecord.Title = val; break;
                            case "Reason": _currentRecord.Reason = val; break;
                            case "EventTime":
                                _currentRecord.EventTime = DateTime.MinValue;
                                if (!DateTime.TryParseExact(val, "yyyy-MM-dd, HH:mm:ss.fff", null, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out _currentRecord.EventTime))
                                    throw new FormatException("Date time not in excpected format:" + val);
                                break;
                            case "Block time":
                                _currentRecord.BlockTime = DateTime.MinValue;
                                // Index 20 is the character right after the seconds in yyyy-MM-dd,
                                // HH:mm:ss. A dot there selects the dotted format, and any other
                                // character selects the colon-separated milliseconds format.
                                if (!DateTime.TryParseExact(val, (val[20]!= '.')? "yyyy-MM-dd, HH:mm:ss:fff":"yyyy-MM-dd, HH:mm:ss.fff", null, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out _currentRecord.BlockTime))
                                    throw new FormatException("Date time not in excpected format:" + val);
                                break;
                            case "Block id":
                                _currentRecord.BlockId = val;
                                break;
                        }

                        // Fires the ValueEnd trigger that DebugLogMap declares on FieldName, and
                        // only after the value has been stored.
                        _logParser.FireTigger(DebugLogMap.Triggers.ValueEnd);                       
                    }
                    break;
                case "FieldName":
                    // Only the Block id field fires BodyStart, the trigger DebugLogMap uses for
                    // the Header to Body transition, so the text that follows is read as the body.
                    if (_currentName == "Block id") _logParser.FireTigger(DebugLogMap.Triggers.BodyStart);                    
                    break;
                case "Body":
                    _currentRecord.Body = _logParser.Input.Substring(s.Pos, (_logParser.Pos - s.Pos));
                    break;
            }
        }        

        void OnTopState(ParserMachine.StackedState s)
        {
            if (s.Name == "Record")
            {                
                logEvents.Add(_currentRecord);
                return;
            }
        }

        void OnFallState(ParserMachine.StackedState s)
        {
            switch (s.Name) { 
                case "FieldName":
                    _currentName = _logParser.Input.Substring(s.Pos, (_logParser.Pos - s.Pos));
                    if (_logParser.DoTrace) Trace.WriteLine(_currentName);
                    break;
            }
        }

        public List<EditLogRecord> Find(string block_id, string operation_title = null, string reason = null, object string_or_regex = null, 
            DateTime from = default(DateTime), object date_limit = null, int max_found = -1)
        {
            var foundEvents = new List<EditLogRecord>();


            DateTime dateLimit;
            // A null limit disables the upper bound. A TimeSpan limit is relative to from, so from
            // plus one hour keeps only events before that point.
            if (date_limit==null)
                dateLimit = DateTime.MinValue;
            else if (date_limit is DateTime)
                dateLimit = (DateTime)date_limit;
            else if (date_limit is TimeSpan)
                dateLimit = from + (TimeSpan)date_limit;
            else
                throw new ArgumentException("Only DateTime or TimeSpan can be used as date_limit","date_limit");

            string str = null;
            if (string_or_regex!=null && string_or_regex is string) str = (string)string_or_regex;

            Regex rx = null;
            // If string_or_regex is of any other type, neither str nor rx is set and no body
            // filter is applied.
            if (string_or_regex != null && string_or_regex is Regex) rx = (Regex)string_or_regex;

            foreach (var r in logEvents)
            {
                // A default from has zero ticks and disables the lower bound. The lower bound is
                // inclusive and the upper bound, dateLimit, is exclusive.
                if (from.Ticks > 0 && r.EventTime < from) continue;
                if (dateLimit.Ticks > 0 && r.EventTime >= dateLimit) continue;
                if (block_id != null && r.BlockId != block_id) continue;
                if (operation_title != null && r.Title != operation_title) continue;
                if (reason != null && r.Reason != reason) continue;                
                if (str != null)
                {
                    // Records with a null Body are skipped here.
                    if (r.Body == null || r.Body.IndexOf(str, StringComparison.Ordinal) < 0) continue;
                }
                else if (rx != null && (r.Body == null || !rx.IsMatch(r.Body))) continue;

                foundEvents.Add(r);

                // The count is checked only after an add, so a max_found of -1 or 0 never matches
                // and every match is returned.
                if (foundEvents.Count == max_found) break;
            }

            return foundEvents;
        }
    }

    public class EditLogRecord
    {
        public string Title;
        public string Reason;
        public DateTime EventTime;
        public DateTime BlockTime;
        public string BlockId;
        public string Body;
    }
}
