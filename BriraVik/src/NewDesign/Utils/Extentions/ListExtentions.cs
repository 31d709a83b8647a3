/*
 * Adds list slicing by index bounds, each returning a new shallow-copy list.
 */
namespace BriraVik.NewDesign.Utils.Extentions
{
    using System.Collections.Generic;

    public static class ListExtentions
    {
        #region Public Methods and Operators

        public static List<T> GetRangeFromIndexToEnd<T>(this List<T> list, int start_index)
        {
            // Takes everything from start_index to the end. A start equal to Count gives an empty
            // list.
            var result = list.GetRange(start_index, list.Count - start_index);
            return result;
        }

        
        public static List<T> GetRangeFromIndexToIndex<T>(this List<T> list, int start_index, int end_index)
        {
            // end_index is exclusive: for [a, b, c, d], indexes 1 and 3 give [b, c]. Bounds
            // outside the list make GetRange throw.
            var result = list.GetRange(start_index, end_index - start_index);
            return result;
        }

        #endregion
    }
}
