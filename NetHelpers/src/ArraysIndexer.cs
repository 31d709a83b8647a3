/*
 * Searches arrays for a pattern: the two IndexOf iterators test each position with IsMatch and
 * lazily yield matching indices, while SearchBytes scans bytes directly and returns only the first
 * hit.
 */
namespace NetHelpers
{
    using System.Collections.Generic;
    using System.CodeDom.Compiler;

    public static partial class ArraysIndexer
    {
        /// <summary>
        /// Yields every matching index from offset upward in ascending order; if nothing matched, a
        /// final -1 is yielded, so the sequence is never empty.
        /// </summary>
        public static IEnumerable<int> IndexOf<T>(int offset, T[] sourceArray, T[] seachPattern)
        {
            if (sourceArray.Length < offset) yield return -1;

            bool match_found = false;
            for (int i = offset; i < sourceArray.Length; i++)
            {
                if (IsMatch(sourceArray, i, seachPattern))
                {
                    match_found = true;
                    yield return i;
                }
            }
            if (!match_found)
                yield return -1;
        }

        /// <summary>
        /// Stops as soon as breakPattern matches, checked before searchPattern at the same index;
        /// an empty breakPattern never stops the scan, and a search from a valid offset that finds
        /// nothing yields an empty sequence.
        /// </summary>
        public static IEnumerable<int> IndexOf<T>(int offset, T[] sourceArray, T[] searchPattern, T[] breakPattern)
        {
            if (sourceArray.Length < offset) yield return -1;

            for (int i = offset; i < sourceArray.Length; i++)
            {
                if (breakPattern.Length > 0 && IsMatch(sourceArray, i, breakPattern))
                    yield break;

                if (IsMatch(sourceArray, i, searchPattern))
                {
                    yield return i;
                }
            }
        }

        /// <summary>
        /// E.g. haystack length 10 and needle length 3 give limit 7, so i runs 0..7 and the last
        /// window compared is haystack[7..9]; no full match returns -1.
        /// </summary>
        public static int SearchBytes(this byte[] haystack, byte[] needle, int start_from = 0)
        {
            var len = needle.Length;
            var limit = haystack.Length - len;
            for (var i = start_from; i <= limit; i++)
            {
                int k = 0;
                for (; k < len; k++)
                {
                    if (needle[k] != haystack[i + k]) break;
                }
                if (k == len) return i;
            }
            return -1;
        }
    }
}
