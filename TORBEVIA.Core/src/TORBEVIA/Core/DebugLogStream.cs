/*
 * Names one log channel and turns each Write into a record queued on its parent log; the file it
 * writes to may be shared with other streams.
 */
using System;

namespace TORBEVIA.Core
{
    public class DebugLogStream : IDebugLogStream
    {
        private DebugLogFileStream _debugLogFileStream;

        public DebugLogStream(string streamID, DebugLogFileStream debugLogFileStream)
        {
            StreamID = streamID;

            if (debugLogFileStream == null)
                throw new ArgumentNullException();

            _debugLogFileStream = debugLogFileStream;
        }

        public DebugLogFileStream DebugLogFileStream
        {
            get { return _debugLogFileStream; }
        }

        public IDebugLog Parent
        {
            get { return _debugLogFileStream.Parent; }
        }

        public string StreamID { get; private set; }

        public void Write(LogLevelEnum messageType, string bodyFmt, string theme, params object[] args)
        {
            string body;
            DebugLogItem item;
            using (new DbgLock(null, "DbgLogWrite"))
            {
                // The body is formatted only when arguments are given, so a message containing
                // braces but no arguments is passed through unchanged.
                body = args != null && args.Length > 0 ? String.Format(bodyFmt, args) : bodyFmt;
                item = new DebugLogItem(StreamID, messageType, theme, body);
                _debugLogFileStream.Parent.AddLogItemToQueue(item);
            }
        }

        public bool StreamActive
        {
            // Always true, so record builders using these streams never skip their work.
            get { return true; }
        }

    }
}
