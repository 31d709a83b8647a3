/*
 * Holds one log record, stamped at construction with the calling thread and the local time, and
 * renders it as one line for the log file.
 */
using System;
using System.Threading;

namespace TORBEVIA.Core
{
    public class DebugLogItem
    {
        public int ThreadID;
        public string ThreadName;
        public DateTime CreatedOn;
        public LogLevelEnum MessageType;

        public string StreamID;
        public string Theme;
        public string Body;

        public DebugLogItem(string streamID, LogLevelEnum msgType, string theme, string body)
	    {
	        StreamID = streamID;

	        Thread currentThread = Thread.CurrentThread;
	        ThreadID = currentThread.ManagedThreadId;
	        ThreadName = currentThread.Name;
	        CreatedOn = DateTime.Now;
            
	        MessageType = msgType;
            Theme = theme;
			Body = body;
        }

        public override string ToString()
        {
            // Fields are joined by " @ ": the thread ID as 8 hex digits (thread 26 gives
            // 0000001A), a day-first timestamp with milliseconds, the level, the stream, the theme
            // or "Undefined", the body and the thread name. Carriage returns become spaces but
            // line feeds are kept, so a body with line breaks still spans several lines.
            return string.Format("{0:X8} @ {1:dd-MM-yyyy, HH:mm:ss.fff} @ {2} @ {3} @ {4} @ {5} @ {6}"
                , ThreadID, CreatedOn, MessageType
				, string.IsNullOrEmpty(StreamID) ? StreamID : StreamID.Replace('\r', ' ')
				, string.IsNullOrEmpty(Theme) ? "Undefined" : Theme.Replace('\r', ' ')
				, string.IsNullOrEmpty(Body) ? Body : Body.Replace('\r', ' ')
				, string.IsNullOrEmpty(ThreadName) ? (string.Empty) : ThreadName.Replace('\r', ' '));

        }
    }
}
