namespace NetHelpers
{
    using System.Collections.Generic;

    public static partial class ArraysIndexer
    {
        /// <summary>
        /// True when pattern stands in sourceArray at index; an empty pattern always matches.
        /// </summary>
        private static bool IsMatch<T>(T[] sourceArray, int index, T[] pattern)
        {
            if (index < 0 || index + pattern.Length > sourceArray.Length)
                return false;

            var comparer = EqualityComparer<T>.Default;
            for (int k = 0; k < pattern.Length; k++)
            {
                if (!comparer.Equals(sourceArray[index + k], pattern[k]))
                    return false;
            }
            return true;
        }
    }
}
