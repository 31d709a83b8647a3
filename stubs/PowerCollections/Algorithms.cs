// Stand-in for Wintellect Power Collections' Algorithms (the library is not served by a package registry): the members the callers use.
using System;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    public delegate bool BinaryPredicate<T>(T item1, T item2);

    public static class Algorithms
    {
        public static IEnumerable<T> NCopiesOf<T>(int n, T item)
        {
            if (n < 0)
                throw new ArgumentOutOfRangeException("n");
            for (int i = 0; i < n; i++)
                yield return item;
        }

        /// <summary>Overwrites dest from destIndex on with the items of source.</summary>
        public static void Copy<T>(IEnumerable<T> source, IList<T> dest, int destIndex)
        {
            int i = destIndex;
            foreach (T item in source)
            {
                if (i < dest.Count)
                    dest[i] = item;
                else
                    dest.Add(item);
                i++;
            }
        }

        public static int BinarySearch<T>(IList<T> list, T item, out int index) where T : IComparable<T>
        {
            return BinarySearch(list, item, (a, b) => a.CompareTo(b), out index);
        }

        /// <summary>
        /// Searches a sorted list: returns how many items equal item, and in index the first of them,
        /// or where item would be inserted when there is none.
        /// </summary>
        public static int BinarySearch<T>(IList<T> list, T item, Comparison<T> comparison, out int index)
        {
            int low = 0, high = list.Count;
            while (low < high)
            {
                int mid = low + (high - low) / 2;
                if (comparison(list[mid], item) < 0)
                    low = mid + 1;
                else
                    high = mid;
            }
            index = low;
            int end = low;
            while (end < list.Count && comparison(list[end], item) == 0)
                end++;
            return end - low;
        }

        public static T FindFirstWhere<T>(IEnumerable<T> collection, Predicate<T> predicate)
        {
            foreach (T item in collection)
                if (predicate(item))
                    return item;
            return default(T);
        }

        public static IEnumerable<TDest> Convert<TSource, TDest>(IEnumerable<TSource> source, Converter<TSource, TDest> converter)
        {
            foreach (TSource item in source)
                yield return converter(item);
        }

        public static void SortInPlace<T>(IList<T> list, Comparison<T> comparison)
        {
            var items = new List<T>(list);
            items.Sort(comparison);
            for (int i = 0; i < items.Count; i++)
                list[i] = items[i];
        }

        public static T[] ToArray<T>(IEnumerable<T> collection)
        {
            return new List<T>(collection).ToArray();
        }
    }
}
