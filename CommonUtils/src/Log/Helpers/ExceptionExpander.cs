/*
 * Extension that turns an exception and its chain of inner exceptions into one text block, writing
 * a section per exception with its type, message and stack trace, each closed by a line of 64
 * asterisks.
 */
using System;
using System.Text;
using CommonUtils.Common;

namespace CommonUtils.Log.Helpers
{
    public static class ExceptionExpander
    {
        private static readonly string _stars = new string('*', 64);

        public static string Expand(this Exception ex)
        {
            if (ex == null) throw new ArgumentNullException();

            // Borrows a builder from StringBuilderCache; GetStringAndRelease at the end returns it
            // to the cache.
            var result = StringBuilderCache.Acquire(16);

            var cur = ex;
            do
            {
                result.AppendFormat("Type: {0}", cur.GetType());
                result.AppendLine();
                result.AppendFormat("Message: {0}", cur.Message);
                result.AppendLine();
                result.AppendLine("Stack Trace:");
                result.AppendLine(cur.StackTrace);
                result.AppendLine();
                result.AppendLine(_stars);
                // The outermost exception is written first, and the loop ends after the innermost
                // one.
                cur = cur.InnerException;
            } while (cur != null);

            return StringBuilderCache.GetStringAndRelease(result);
        }
    }
}
