/*
 * Bit tests and iteration helpers for enum values.
 */
using System;

namespace SYLARIA.Types
{
	public static class EnumExtensions
	{
		public static bool HasBitMatch(this Enum thisValue, Enum otherValue)
		{
			unchecked
			{
				// Unboxing to int works only for int-based enums; others throw
				// InvalidCastException.
				return ((int)(object)thisValue & (int)(object)otherValue) != 0;
			}
		}

		public static bool Contains(this Enum thisValue, Enum otherValue)
		{
			return thisValue.HasFlag(otherValue);
		}

		/// <summary>
		/// Ignores its receiver and visits every declared value of T.
		/// </summary>
		public static void ForEach<T>(this T thisValue, Action<T> codeBlock)
		{
			foreach (T item in Enum.GetValues(typeof(T)))
			{
				codeBlock(item);
			}
		}
	}
}
