using System;
using System.ComponentModel.Composition;
using TORBEVIA.Core;

namespace TORBEVIA.Diagnostics
{
    /// <summary>
    /// Hands the process's trace output (System.Diagnostics.Trace, and so TORBEVIA.Diagnostics.Debug)
    /// to the debug log's "Trace" stream. Initialize registers the listener; the composer then satisfies
    /// its log import. Until then, and after Dispose, nothing is written.
    /// </summary>
    public sealed class D3TraceListener : System.Diagnostics.TraceListener
    {
        private static readonly object _mutex = new object();
        private static D3TraceListener _instance;

        [ThreadStatic]
        private static bool _isWriting;

        private IDebugLogStream _stream;

        private D3TraceListener()
            : base("D3TraceListener")
        {
        }

        public static D3TraceListener GetD3TraceListener
        {
            get
            {
                lock (_mutex)
                {
                    return _instance ?? (_instance = new D3TraceListener());
                }
            }
        }

        public static void Initialize()
        {
            var listener = GetD3TraceListener;
            lock (_mutex)
            {
                if (!System.Diagnostics.Trace.Listeners.Contains(listener))
                    System.Diagnostics.Trace.Listeners.Add(listener);
            }
        }

        [Import(AllowDefault = true)]
        private IDebugLog DebugLog
        {
            set { _stream = value == null ? null : value.GetStream("Trace"); }
        }

        public override void Write(string message)
        {
            WriteToLog(LogLevelEnum.Trace, message);
        }

        public override void WriteLine(string message)
        {
            WriteToLog(LogLevelEnum.Trace, message);
        }

        public override void Fail(string message, string detailMessage)
        {
            WriteToLog(LogLevelEnum.Error, string.IsNullOrEmpty(detailMessage) ? message : message + Environment.NewLine + detailMessage);
        }

        public override void TraceEvent(System.Diagnostics.TraceEventCache eventCache, string source, System.Diagnostics.TraceEventType eventType, int id, string message)
        {
            WriteToLog(ToLevel(eventType), message);
        }

        public override void TraceEvent(System.Diagnostics.TraceEventCache eventCache, string source, System.Diagnostics.TraceEventType eventType, int id, string format, params object[] args)
        {
            WriteToLog(ToLevel(eventType), args == null || args.Length == 0 ? format : string.Format(format, args));
        }

        private static LogLevelEnum ToLevel(System.Diagnostics.TraceEventType eventType)
        {
            switch (eventType)
            {
                case System.Diagnostics.TraceEventType.Critical:
                    return LogLevelEnum.Fatal;
                case System.Diagnostics.TraceEventType.Error:
                    return LogLevelEnum.Error;
                case System.Diagnostics.TraceEventType.Warning:
                    return LogLevelEnum.Warning;
                case System.Diagnostics.TraceEventType.Information:
                    return LogLevelEnum.Info;
                default:
                    return LogLevelEnum.Trace;
            }
        }

        /// <summary>
        /// A write that the log itself traces is dropped, so the log never calls itself.
        /// </summary>
        private void WriteToLog(LogLevelEnum level, string message)
        {
            var stream = _stream;
            if (stream == null || _isWriting)
                return;
            _isWriting = true;
            try
            {
                stream.Write(level, message, "Trace");
            }
            finally
            {
                _isWriting = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            lock (_mutex)
            {
                System.Diagnostics.Trace.Listeners.Remove(this);
                if (_instance == this)
                    _instance = null;
            }
            _stream = null;
            base.Dispose(disposing);
        }
    }
}
