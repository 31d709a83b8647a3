/*
 * Slices a list by index with an exclusive end, so indices 2 and 5 return the items at 2, 3 and 4.
 */
using System.Collections.Generic;

namespace CommonUtils.Extensions
{
	public static class ListExtensions
	{
		public static List<T> GetRangeFromIndexToEnd<T>(this List<T> list, int start_index)
		{
			return list.GetRange(start_index, list.Count - start_index);
		}


		public static List<T> GetRangeFromIndexToIndex<T>(this List<T> list, int start_index, int end_index)
		{
			return list.GetRange(start_index, end_index - start_index);
		}
	}
}
