/*
 * Formats the public, non-indexed properties of one object into a single string, one level deep.
 * Scalar properties are written as "name = value, ". Enumerable object-typed properties are
 * written as a header followed by their indexed items. A set of values already seen drops any
 * later property whose value equals an earlier one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace NetHelpers
{
    public class ObjectToStringExpander
    {
        /// <summary>
        /// Build a property tree of the items
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string Expand(Object obj)
        {
            if (obj == null)
            {
                return "null";
            }

            StringBuilder sb = new StringBuilder();
            var ids = new HashSet<Object>();
            Type t = obj.GetType();

            sb.AppendFormat("{0}:\t", t.Name);

            foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                // Indexers need arguments for GetValue, so they are skipped.
                if (p.GetIndexParameters().Length > 0)
                    continue;
                string name = p.Name;
                Object value = p.GetValue(obj);
                Type p_type1 = p.PropertyType;
                TypeCode tc = Type.GetTypeCode(p_type1);

                // Only object-typed values are tracked, compared by their own Equals, so strings,
                // numbers and enums always print.
                if (value != null && tc == TypeCode.Object)
                {
                    if (ids.Contains(value))
                        continue;
                    else
                        ids.Add(value);
                }

                // Strings have their own type code, so they print whole instead of being
                // enumerated as characters. For example, a Tags property holding "a" and "b" adds
                // " :Tags", a line break, then "[0] = a[1] = b", with no separator between items.
                if (tc == TypeCode.Object && value is IEnumerable)
                {
                    sb.AppendFormat(" :{0}\r\n", name);

                    int i = 0;
                    foreach (var child in (IEnumerable)value)
                        sb.AppendFormat("[{0}] = {1}", i++, child);
                }
                else
                    sb.AppendFormat("{0} = {1}, ", name, value);
            }

            string val = sb.ToString();
            sb.Clear();
            ids.Clear();
            return val;
        }
    }
}
