/*
 * Renders a container hierarchy as indented text for tracing. Each container name appears on its
 * own line, followed by its subcontainers and then its values, written as "name {TypeName} =
 * text". Every level adds four spaces, and lines end with CR LF. Byte arrays print as their length
 * followed by the hex of at most their first 128 bytes.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Трассировка значений иерархии
    /// </summary>
    public static class ValueContainerTracer
    {
        /// <summary>
        /// Трассировка значений иерархии
        /// </summary>
        /// <param name="root">Текущий контейнер</param>
        /// <returns>Значения текущего контейнера</returns>
        public static string Trace(
            this IValueContainer root)
        {
            Stopwatch sw = Stopwatch.StartNew();
            StringBuilder result = new StringBuilder();
            TraceContainer(root, 0, result);
            string ret = result.ToString();
            sw.Stop();
            return ret;
        }

        static void Indent(int indent, StringBuilder result)
        {
            // Four spaces per level, so depth 2 yields 8 spaces.
            const int IDENT_SIZE = 4;
            for (int i = 0; i < indent * IDENT_SIZE; ++i)
            {
                result.Append(' ');
            }
        }

        static void TraceContainer(
            this IValueContainer vc,
            int indent,
            StringBuilder result)
        {
            Indent(indent, result);
            result.Append(vc.Name);
            result.Append("\r\n");
            if (vc.Containers != null)
            {
                // Traverse subcontainers
                foreach (IValueContainer cont in vc.Containers)
                {
                    // Subcontainers are written before this container's values, each one level
                    // deeper.
                    TraceContainer(cont, indent + 1, result);
                }
            }

            if (vc.Values != null)
            {
                // Traverse values
                foreach (IValue val in vc.Values)
                {
                    Indent(indent + 1, result);
                    result.Append(val.Name);
                    result.Append(" {");
                    // The runtime type name goes in braces, e.g. "Port {Int32} = 8080".
                    result.Append(val.Value.GetType().Name);
                    result.Append('}');
                    result.Append(" = ");
                    // Byte arrays get a length prefix and two-digit uppercase hex: bytes 1 and 171
                    // print as "[2] 01AB".
                    if (val.Value.GetType() == typeof(byte[]))
                    {
                        var buf = (byte[])val.Value;
                        result.Append('[');
                        result.Append(buf.Length);
                        result.Append("] ");
                        const int maxlen = 128;
                        int len = Math.Min(buf.Length, maxlen);
                        for (int i = 0; i < len; ++i)
                        {
                            result.Append(buf[i].ToString("X2"));
                        }
                        // The ellipsis marks truncation and appears only when the array is longer
                        // than 128 bytes.
                        if (len != buf.Length)
                        {
                            result.Append("...");
                        }
                    }
                    else
                    {
                        result.Append(val.Value.ToString());
                    }
                    result.Append("\r\n");
                }
            }
        }
    }
}
