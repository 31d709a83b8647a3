using System;
using System.Text;

namespace NetHelpers
{
    public static class ExceptionExpander
    {
        /// <summary>
        /// The exception and all its inner exceptions (those of an AggregateException too), each with type,
        /// message and stack trace.
        /// </summary>
        public static string Expand(Exception ex)
        {
            var sb = new StringBuilder();
            Expand(ex, sb, 0);
            return sb.ToString();
        }

        private static void Expand(Exception ex, StringBuilder sb, int level)
        {
            if (ex == null)
                return;
            var indent = new string(' ', level * 2);
            sb.Append(indent).Append(ex.GetType().FullName).Append(": ").AppendLine(ex.Message);
            if (ex.StackTrace != null)
                sb.Append(indent).AppendLine(ex.StackTrace.Replace(Environment.NewLine, Environment.NewLine + indent));

            var aggregate = ex as AggregateException;
            if (aggregate != null)
            {
                foreach (var inner in aggregate.InnerExceptions)
                    Expand(inner, sb, level + 1);
            }
            else
                Expand(ex.InnerException, sb, level + 1);
        }
    }
}
