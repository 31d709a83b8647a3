/*
 * Creates a shared debug log stream once, in the static constructor, only when the host
 * environment supplies a debug log implementation; otherwise DebugLog stays null.
 */
using Solrovan;
using Solrovan.Sys;

namespace RemoteIssueCreator
{
    public static class AppModel
    {
        static AppModel()
        {
            var debug_log = D23Environment.DebugLogImpl;
            if (debug_log != null)
            {
                debug_log.Register("RemoteIssueCreator", string.Empty, true);
                DebugLog = new D2LogStream(debug_log, "RemoteIssueCreator");
            }
        }

        public static D2LogStream DebugLog { get; }
    }
}
