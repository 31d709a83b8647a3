/*
 * Wraps a stream so that each body starts with a fixed text, and forwards everything else to the
 * wrapped stream.
 */
using System.Collections.Concurrent;
using System.ComponentModel.Composition;

namespace TORBEVIA.Core
{
    public class DebugLogStreamWrapper:IDebugLogStream
    {
        private string _additionInfo;
        private DebugLogStream _stream;

        public DebugLogStreamWrapper(DebugLogStream stream, string additionInfo)
        {
            _stream = stream;
            _additionInfo = additionInfo;
        }

        public bool StreamActive
        {
            get { return _stream.StreamActive; }
        }

        public IDebugLog Parent
        {
            get { return _stream.Parent; }
        }

        public string StreamID
        {
            get { return _stream.StreamID; }
        }

        public void Write(LogLevelEnum messageType, string bodyFmt, string theme, params object[] args)
        {
            if (!string.IsNullOrEmpty(_additionInfo))
                bodyFmt = _additionInfo+bodyFmt;
            _stream.Write(messageType, bodyFmt, theme, args);
        }
    }
}
