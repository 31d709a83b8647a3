/*
 * Static helpers: ShortId builds a hex identifier from a fresh GUID and the clock, and the Error
 * and Message overloads write text to DebugLog under category MAIN with the caller's sub-id.
 */
using System;
using Solrovan.Sys;

namespace Solrovan.ServicePlugins.NotifySender
{
    class NsCommon
    {
        public static String ShortId()
        {
            // Multiplies each GUID byte plus one into a long, so a zero byte still counts,
            // wrapping on overflow; the current tick count is then subtracted, and a negative
            // result prints as 16 hex digits.
            long i = 1;
            foreach (byte b in Guid.NewGuid().ToByteArray())
            {
                i *= ((int)b + 1);
            }
            return string.Format("{0:x}", i - DateTime.Now.Ticks);
        }

        public static void Error(string subId, string message)
        {
            DebugLog.DoDbgLog("MAIN", subId, message, EVT_LOG_TYPE.DL_NONE);
        }

        public static void Error(string subId, Exception ex)
        {
            Error(subId, "\nMessage: " + ex.Message + " \nStack: " + ex.StackTrace);
        }

        public static void Error(string subId, string message, Exception ex)
        {
            Error(subId, message + "\nErrorMessage: " + ex.Message + " \nStack: " + ex.StackTrace);
        }

        public static void Message(string subId, string message)
        {
            DebugLog.DoDbgLog("MAIN", subId, message, EVT_LOG_TYPE.DL_NONE);
        }
    }
}
