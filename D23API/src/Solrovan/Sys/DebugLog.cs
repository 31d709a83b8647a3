/*
 * Debug logging behind a replaceable back end. The static DebugLog passes each call to the
 * IDebugLog in Implementation. LogDuration returns a disposable timer that writes an entry only if
 * the timed block took at least a given limit. ConsoleDebugLog is a back end that writes to
 * standard error. D2LogStream wraps a back end under a fixed stream name and adds format-string
 * helpers for each log level.
 */
using System;
using System.Diagnostics;

namespace Solrovan.Sys
{
    public static class DebugLog
    {
        /// <summary>
        /// Every static call forwards here, and it throws while this is unset; FentetorException
        /// constructors also depend on it.
        /// </summary>
        static public IDebugLog Implementation;

        static public void DoDbgLog(string id, string sub_id, string data, EVT_LOG_TYPE event_log_type = EVT_LOG_TYPE.DL_NONE)
        {
            Implementation.DoDbgLog(id, sub_id, data, event_log_type);
        }

        static public void Assert(bool condition, string message1, string message2)
        {
            Implementation.Assert(condition, message1, message2);
        }

        static public void EnableReleaseAssertion(bool enable)
        {
            Implementation.EnableReleaseAssertion(enable);
        }

        static public void Register(string id, string user_name, bool enabled = false)
        {
            Implementation.Register(id, user_name, enabled);
        }

        /// <summary>
        /// Use the result in a using block: timing starts here and the entry is written on Dispose.
        /// For example, with a 1 s limit, a block that takes 1.5 s logs "duration:00:00:01.5000000;
        /// " followed by data, and a 0.2 s block logs nothing.
        /// </summary>
        static public IDisposable LogDuration(string id, string sub_id, string data, EVT_LOG_TYPE event_log_type, TimeSpan limit)
        {
            return new LogTiming(id, sub_id, data, event_log_type, limit);
        }

        private class LogTiming : IDisposable
        {
            private string _id;
            private string _subId;
            private string _data;
            private EVT_LOG_TYPE _eventLogType;
            private TimeSpan _limit;
            private Stopwatch _timer = new Stopwatch();

            public LogTiming(string id, string sub_id, string data, EVT_LOG_TYPE event_log_type, TimeSpan limit)
            {
                _id = id;
                _subId = sub_id;
                _data = data;
                _eventLogType = event_log_type;
                _limit = limit;
                _timer.Start();
            }

            public void Dispose()
            {
                _timer.Stop();

                // Because the test is >=, a run exactly at the limit is logged, and a zero limit
                // logs every run.
                if (_timer.Elapsed >= _limit)
                {
                    string str = "duration:" + _timer.Elapsed.ToString() + "; " + _data;
                    // Goes through the static facade, so the entry uses whichever Implementation
                    // is installed at dispose time.
                    DebugLog.DoDbgLog(_id, _subId, str, _eventLogType);
                }
            }
        }

    }

    public class ConsoleDebugLog : IDebugLog
    {
        /// <summary>
        /// False by default, so failed assertions print nothing until EnableReleaseAssertion(true)
        /// is called.
        /// </summary>
        private bool ReleaseAsserion;

        public void DoDbgLog(string id, string sub_id, string data, EVT_LOG_TYPE event_log_type)
        {
            // Each entry is one line of the form type @ id @ sub_id @ data.
            Console.Error.WriteLine("{0} @ {1} @ {2} @ {3}", event_log_type, id, sub_id, data);
        }

        public void Assert(bool condition, string message1, string message2)
        {
            if (condition) return;

            if (!ReleaseAsserion) return;

            // Only prints the prompt; nothing here waits for a key.
            Console.Error.WriteLine("ASSERT: {0}, {1}\n*** Press any key ***", message1, message2);
        }

        public void EnableReleaseAssertion(bool enable)
        {
            ReleaseAsserion = enable;
        }


        /// <summary>
        /// Does nothing in this back end.
        /// </summary>
        public void Register(string id, string user_name, bool enabled = false)
        {
        }

    }

    public class D2LogStream
    {
        private IDebugLog _log;
        private string _stream;

        public D2LogStream(IDebugLog log, string name)
        {
            _log = log;
            _stream = name;
        }

        /// <summary>
        /// Without args the body is passed on as it is, so braces in a plain message never reach
        /// string.Format. With args, body_fmt is a composite format; for example, ("id {0}", 5)
        /// gives "id 5".
        /// </summary>
        private void Write(EVT_LOG_TYPE type, string subj, string body_fmt, params object[] args)
        {
            if (args == null || args.Length == 0) { _log.DoDbgLog(_stream, subj, body_fmt, type); return; }
            _log.DoDbgLog(_stream, subj, string.Format(body_fmt, args), type);
        }

        /// <summary>
        /// Each helper maps to one EVT_LOG_TYPE: Log to DL_NONE, Info to DL_TEXT, Warning to
        /// DL_WARN and Error to DL_ERROR.
        /// </summary>
        public void Log(string subj, string body_fmt = "", params object[] args) { Write(EVT_LOG_TYPE.DL_NONE, subj, body_fmt, args); }
        public void Info(string subj, string body_fmt, params object[] args) { Write(EVT_LOG_TYPE.DL_TEXT, subj, body_fmt, args); }
        public void Warning(string subj, string body_fmt = "", params object[] args) { Write(EVT_LOG_TYPE.DL_WARN, subj, body_fmt, args); }
        public void Error(string subj, string body_fmt, params object[] args) { Write(EVT_LOG_TYPE.DL_ERROR, subj, body_fmt, args); }
    }
}
