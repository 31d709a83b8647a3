/*
 * Extension that turns an exception and all of its inner exceptions into one string.
 */
using System.Text;
using System;

namespace D3API.Common.Helpers
{
    public static class ExceptionToStringExpander
    {
        /// <summary>
        /// Appends message then stack trace for each exception from outermost inward, so one inner
        /// exception yields four lines; null throws ArgumentNullException.
        /// </summary>
        public static string GetExpandedException(this Exception exc)
        {
            if (exc == null) throw new ArgumentNullException();
            var sb = new StringBuilder();
            do
            {
                sb.AppendLine(exc.Message);
                sb.AppendLine(exc.StackTrace);
                exc = exc.InnerException;
            } while (exc != null);
            var result = sb.ToString();
            sb.Clear();
            return result;
        }
    }
}
