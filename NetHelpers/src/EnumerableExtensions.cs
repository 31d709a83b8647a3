/*
 * Sequence helpers: the zero-based index of the first element matching a predicate, or -1, and a
 * List<T> view of a sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace NetHelpers
{
    public static class EnumerableExtensions
    {
        public static int IndexWhere<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            if (source == null || predicate == null)
            {
                throw new ArgumentNullException();
            }

            int index = 0;
            foreach (T t in source)
            {
                if (predicate(t)) return index;
                index++;
            }

            return -1;
        }

        /// <summary>
        /// If source is already a List&lt;T&gt;, the same instance is returned, so changes to the
        /// result affect the source; any other sequence is copied.
        /// </summary>
        public static List<T> ToListCast<T>(this IEnumerable<T> source)
        {
            if (source is List<T>)
                return (List<T>)source;
            return new List<T>(source);
        }

        public static List<T> ToListCast<T>(this IEnumerable source)
        {
            // Accepts only sequences that also implement IEnumerable<T>.
            if (!(source is IEnumerable<T>)) throw new InvalidCastException("Can not cast to IEnumerable<T>)");
            return ToListCast((IEnumerable<T>)source);
        }
    }
}
