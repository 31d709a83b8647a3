/*
 * Debug log contract with bit-valued severity levels. Logs by id and sub-id, asserts with two
 * messages, toggles release assertions, and registers ids, which are disabled unless stated
 * otherwise.
 */
namespace Solrovan.Sys
{
    public enum EVT_LOG_TYPE
    {
        DL_NONE = -1, // no info
        DL_TEXT = 0x01, // any other info
        DL_OK = 0x02, // info notification
        DL_WARN = 0x04, // warning notification
        DL_ERROR = 0x08  // fatal error
    }

    public interface IDebugLog
    {
        void DoDbgLog(string id, string sub_id, string data, EVT_LOG_TYPE event_log_type = EVT_LOG_TYPE.DL_NONE);
        void Assert(bool condition, string message1, string message2);

        void EnableReleaseAssertion(bool enable);

        void Register(string id, string user_name, bool enabled = false);
    }
}
