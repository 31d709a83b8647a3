/*
 * Exception types that write to the debug log as they are built, plus helpers that turn an
 * exception chain into text and report assertions. Every constructor here writes through
 * Sys.DebugLog, and AssertAndLog does too. DebugLog.Implementation must therefore be set before
 * any of these exceptions is created or AssertAndLog is called.
 */
using System;

namespace Solrovan
{
    public class FentetorException : Exception
    {
        public FentetorException(string error_message)
            : base(error_message)
        {
            Solrovan.Sys.DebugLog.DoDbgLog("ERR_MSG", "EXCEPTION", error_message, Sys.EVT_LOG_TYPE.DL_NONE);
        }

        public FentetorException(string error_message, Exception inner_exception)
            : base(error_message, inner_exception)
        {
            // Logs the whole chain, not just the message. This exception has not been thrown yet,
            // so its own stack trace is still empty; the traces in the text come from the inner
            // exceptions.
            string msg = ExceptionToString(this);

            Solrovan.Sys.DebugLog.DoDbgLog("ERR_MSG", "FentetorException", msg,
                Sys.EVT_LOG_TYPE.DL_NONE);
        }

        /// <summary>
        /// Follows InnerException from the outermost exception inward. Each entry is the message
        /// followed by its stack trace, and entries are separated by a "+ + +" line. A null
        /// exception gives an empty string.
        /// </summary>
        public static string ExceptionToString(Exception exception)
        {
            if (exception == null) return "";
            string res = "";
            for (Exception e = exception; e != null; e = e.InnerException)
            {
                if (!string.IsNullOrEmpty(res)) res += "\n + + + \n";
                res += OneExceptionToString(e);
            }
            return res;
        }

        public static string OneExceptionToString(Exception exception)
        {
            string str = exception.Message;
            str += "\n";
            str += exception.StackTrace;
            return str;
        }

        /// <summary>
        /// A null comment is treated as empty. The text is logged at error level and then raised as
        /// an assertion; what that assertion does depends on the installed IDebugLog.
        /// </summary>
        public static void AssertAndLog(string comment, Exception exception)
        {
            if (comment == null) comment = "";
            string msg = null;
            if (exception == null) msg = comment;
            else
            {
                msg = comment + "\n" + ExceptionToString(exception);
            }

            Solrovan.Sys.DebugLog.DoDbgLog("ERR_MSG", "ASSERTION", msg, Sys.EVT_LOG_TYPE.DL_ERROR);

            Solrovan.Sys.DebugLog.Assert(false, "ASSERTION", msg);
        }

        public static void AssertAndLog(string comment)
        {
            AssertAndLog(comment, null);
        }
    }

    public class FentetorAssException : FentetorException
    {
        /// <summary>
        /// Adds an ASSERT log entry and an assertion on top of the EXCEPTION entry that the base
        /// constructor writes.
        /// </summary>
        public FentetorAssException(string message) : base(message)
        {
            Solrovan.Sys.DebugLog.DoDbgLog("ERR_MSG", "ASSERT", message, Sys.EVT_LOG_TYPE.DL_NONE);
            Solrovan.Sys.DebugLog.Assert(false, "ASSERT", message);
        }

        /// <summary>
        /// Only the base constructor's logging happens here; no assertion is raised.
        /// </summary>
        public FentetorAssException(string error_message, Exception inner_exception) : base(error_message, inner_exception) { }
    }
}
