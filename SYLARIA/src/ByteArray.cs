/*
 * Static helpers treat byte arrays the way string methods treat text: append, grow, search, test
 * prefix and suffix, slice, replace, split, trim, zero and compare. Apart from Erase, which zeroes
 * its argument in place, nothing writes into an input array, but Append and Replace may return an
 * input array itself when there is nothing to add or replace. Replace, Split and Remove find
 * matches with Find and copy the gaps with SubArray, so the rules of those two carry over to them.
 */
using System;
using System.Collections;

namespace SYLARIA
{
	public sealed class ByteArray
	{
		private ByteArray()
		{
		}

		/// <summary>
		/// Returns a copy twice as long, with the original bytes first and zeros after them; an
		/// empty input gives another empty array.
		/// </summary>
		public static byte[] Grow(byte[] data)
		{
			byte[] copySource = new byte[data.Length * 2];
			Array.Copy(data, 0, copySource, 0, data.Length);
			return copySource;
		}

		public static byte[] Append(byte[] data, byte[] addData)
		{
			return Append(data, addData, 0, addData.Length);
		}

		/// <summary>
		/// Copies length bytes of addData, from start, after all of data into a new array, so 3
		/// bytes of data plus a 2-byte slice give 5 bytes; a null data gives just the slice.
		/// </summary>
		public static byte[] Append(byte[] data, byte[] addData, int start, int length)
		{
			if (addData == null)
			{
				return data;
			}

			byte[] result = null;

			if (data == null)
			{
				result = new byte[length];
				Array.Copy(addData, start, result, 0, length);
			}
			else
			{
				result = new byte[data.Length + length];
				Array.Copy(data, 0, result, 0, data.Length);
				Array.Copy(addData, start, result, data.Length, length);
			}

			return result;
		}

		public static int Find(byte[] search, byte[] data, int size)
		{
			return Find(search, data, 0, size);
		}

		/// <summary>
		/// Linear search for the first position at or after start where all of search matches; size
		/// is an exclusive end index clamped to data.Length. For search {2,3} in {1,2,3} with size
		/// 3, positions 0 and 1 are tried and 1 is returned.
		/// </summary>
		public static int Find(byte[] search, byte[] data, int start, int size)
		{
			int counter;
			int matchCounter;
			int searchLength = search.Length;

			if (size > data.Length)
			{
				size = data.Length;
			}
			if (searchLength == 0)
			{
				return -1;
			}
			if (size <= 0)
			{
				return -1;
			}
			if (size - start < searchLength)
			{
				return -1;
			}

			for (counter = start; counter <= (size - searchLength); counter++)
			{
				for (matchCounter = 0; matchCounter < searchLength; matchCounter++)
				{
					if (data[counter + matchCounter] != search[matchCounter])
					{
						break;
					}
				}

				if (matchCounter == searchLength)
				{
					return counter;
				}
			}

			return -1;
		}

		public static int Find(byte search, byte[] data, int size)
		{
			return Find(search, data, 0, size);
		}

		public static int Find(byte[] search, byte[] data)
		{
			return Find(search, data, 0, data.Length);
		}

		public static int Find(byte search, byte[] data, int start, int size)
		{
			return Find(new byte[] { search }, data, start, size);
		}

		public static bool StartsWith(byte[] search, byte[] data)
		{
			int searchLength = search.Length;

			if (searchLength == 0)
			{
				return false;
			}
			if (data.Length < searchLength)
			{
				return false;
			}

			for (int counter = 0; counter < searchLength; counter++)
			{
				if (data[counter] != search[counter])
				{
					return false;
				}
			}

			return true;
		}

		public static bool EndsWith(byte[] search, byte[] data, int size)
		{
			int searchLength = search.Length;

			//size can not be larger than contained bytes count
			if (size > data.Length)
			{
				size = data.Length;
			}
			//empty search sequence does not match
			if (searchLength == 0)
			{
				return false;
			}
			//search sequence length has to be less or equal of contained bytes size to search in
			if (searchLength > size)
			{
				return false;
			}

			//match the ending bytes
			for (int counter = 0; counter < searchLength; counter++)
			{
				// Compares the last searchLength bytes before size, so size 5 and a 2-byte search
				// check indexes 3 and 4.
				if (data[size - searchLength + counter] != search[counter])
				{
					return false;
				}
			}

			return true;
		}



		public static byte[] SubArray(byte[] data, int start)
		{
			return SubArray(data, start, data.Length - start);
		}

		/// <summary>
		/// A negative start counts as 0, and a range that runs past the end gives an empty array,
		/// not a shorter one: for 5 bytes, start 3 with length 3 returns no bytes.
		/// </summary>
		public static byte[] SubArray(byte[] data, int start, int length)
		{
			//start-position can not be less than 0
			if (start < 0)
			{
				start = 0;
			}
			//length can not be less or equal than 0
			if (length <= 0)
			{
				return new byte[0];
			}
			//start position can not be larger than available bytes
			if (start > data.Length)
			{
				return new byte[0];
			}
			//length can not be more than available bytes starting from start position
			if (length > (data.Length - start))
			{
				return new byte[0];
			}

			var subArray = new byte[length];
			Array.Copy(data, start, subArray, 0, length);
			return subArray;
		}

		/// <summary>
		/// Copies the bytes before each match, then newPart, and resumes the search right after the
		/// match, so matches never overlap: {1,1,1} with oldPart {1,1} replaces only the first two
		/// bytes. A null newPart drops each match.
		/// </summary>
		public static byte[] Replace(byte[] data, byte[] oldPart, byte[] newPart)
		{
			var result = new ArrayList();
			int start = 0;
			int index = 0;

			index = ByteArray.Find(oldPart, data, start, data.Length);

			if (index < 0)
			{
				return data;
			}

			while (index >= 0)
			{
				var part = ByteArray.SubArray(data, start, index - start);
				if (part != null)
				{
					result.AddRange(part);
				}

				if (newPart != null)
				{
					result.AddRange(newPart);
				}

				start = index + oldPart.Length;
				index = ByteArray.Find(oldPart, data, start, data.Length);
			}

			if (start < data.Length)
			{
				result.AddRange(ByteArray.SubArray(data, start, data.Length - start));
			}

			return (byte[])result.ToArray(typeof(byte));
		}

		public static byte[] Replace(byte[] data, byte oldValue, byte newValue)
		{
			return Replace(data, new byte[] { oldValue }, new byte[] { newValue });
		}

		/// <summary>
		/// Adjacent delimiters give empty pieces, a delimiter at the very end adds no trailing
		/// empty piece, and empty data gives no pieces; {1,0,2} split on {0} gives {1} and {2}.
		/// </summary>
		public static byte[][] Split(byte[] data, byte[] delimiter)
		{
			var result = new ArrayList();

			int start = 0;
			int index = 0;

			index = ByteArray.Find(delimiter, data, start, data.Length);

			while (index >= 0)
			{
				result.Add(ByteArray.SubArray(data, start, index - start));

				start = index + delimiter.Length;
				index = ByteArray.Find(delimiter, data, start, data.Length);
			}

			if (start < data.Length)
			{
				result.Add(ByteArray.SubArray(data, start, data.Length - start));
			}

			return (byte[][])result.ToArray(typeof(byte[]));
		}

		public static byte[] Remove(byte[] data, byte[] part)
		{
			return Replace(data, part, null);
		}

		/// <summary>
		/// Counts trim values from the front, then from the back but not past startIndex, so input
		/// made only of trim values ends up empty. Trimming {0,5,0,0} by {0} gives startIndex 1,
		/// endIndex 2 and {5}.
		/// </summary>
		public static byte[] Trim(byte[] data, byte[] values)
		{
			int startIndex = 0;
			int endIndex = data.Length;

			//find start-index of trimmed content
			for (int i = 0; i < data.Length; i++)
			{
				int j;

				for (j = 0; j < values.Length; j++)
				{
					if (data[i] == values[j])
					{
						startIndex++;
						break;
					}
				}

				if (j == values.Length)
				{
					break;
				}
			}

			//find end-index of trimmed content
			for (int i = data.Length - 1; i >= startIndex; i--)
			{
				int j;

				for (j = 0; j < values.Length; j++)
				{
					if (data[i] == values[j])
					{
						endIndex--;
						break;
					}
				}

				if (j == values.Length)
				{
					break;
				}
			}

			return ByteArray.SubArray(data, startIndex, endIndex - startIndex);
		}

		public static byte[] Trim(byte[] data, byte val)
		{
			return Trim(data, new byte[] { val });
		}

		/// <summary>
		/// Zeroes the caller's array in place; nothing is allocated or returned.
		/// </summary>
		public static void Erase(byte[] data)
		{
			for (int i = 0; i < data.Length; i++)
			{
				data[i] = 0;
			}
		}

		/// <summary>
		/// Checks the lengths first, then compares byte by byte and stops at the first difference.
		/// </summary>
		public static bool Equals(byte[] data1, byte[] data2)
		{
			int size = data1.Length;

			if (data2.Length != size)
			{
				return false;
			}

			for (int i = 0; i < size; i++)
			{
				if (data1[i] != data2[i])
				{
					return false;
				}
			}

			return true;
		}
	}
}
