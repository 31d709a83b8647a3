/*
 * A value type for a run of consecutive indices starting at Index. It enumerates them in ascending
 * order and compares equal on Index and Count alone.
 */
using System;
using System.Collections.Generic;

namespace storm.controls.planningGrid
{
	internal struct ListRange : IEnumerable<int>
	{
		public readonly int Index;
		public readonly int Count;

		public ListRange(int index, int count)
		{
			Index = index;
			Count = count;
		}
		public ListRange(int index)
		{
			Index = index;
			Count = 1;
		}
		/// <summary>
		/// This is an exclusive end: Index 3 with Count 4 covers 3 to 6, Last is 7, and Contains
		/// accepts the same values.
		/// </summary>
		public int Last { get { return Index + Count; } }

		public bool Contains(int index)
		{
			return index >= Index && index - Index < Count;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is ListRange))
			{
				return false;
			}
			var other = (ListRange)obj;
			return Index == other.Index && Count == other.Count;
		}
		public override int GetHashCode()
		{
			return Index ^ Count;
		}

		public static bool operator ==(ListRange a, ListRange b)
		{
			return a.Count == b.Count && a.Index == b.Index;
		}
		public static bool operator !=(ListRange a, ListRange b)
		{
			return !(a == b);
		}

		/// <summary>
		/// The endpoints may come in either order, and the larger one is excluded: Make(7, 3) and
		/// Make(3, 7) both give Index 3, Count 4. Equal endpoints give an empty range.
		/// </summary>
		public static ListRange Make(int first, int second)
		{
			var begin = first < second ? first : second;
			var end = first > second ? first : second;
			return new ListRange(begin, end - begin);
		}
		public IEnumerator<int> GetEnumerator()
		{
			for (int i = 0; i < Count; i++)
			{
				yield return i + Index;
			}
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
