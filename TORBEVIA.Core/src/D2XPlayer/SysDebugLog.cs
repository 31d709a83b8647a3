/*
 * Adapts IDebugLog to the Debug class: a log call writes only the data, with the id as category,
 * and a failed assertion reports both messages on two lines, while registration and the
 * release-assertion switch do nothing.
 */
using System;
using TORBEVIA.Diagnostics;
using Solrovan.Sys;

namespace D2XPlayer
{
    public class SysDebugLog : IDebugLog
    {
        public void DoDbgLog(string id, string sub_id, string data, EVT_LOG_TYPE event_log_type)
        {
            Debug.WriteLine(data, id);
        }

        public void Assert(bool condition, string message1, string message2)
        {
            if (!condition)
                Debug.FailNoLog(message1+Environment.NewLine+message2);
        }

        public void EnableReleaseAssertion(bool enable)
        {
            
        }

        public void Register(string id, string user_name, bool enabled = false)
        {
            
        }
    }
}
