/*
 * Converts strings to UTF-8 byte arrays and UTF-8 byte arrays back to strings.
 */
using System.Text;

namespace CommonUtils.Common
{
	public static class StringExtentions
	{
		public static byte[] ToUtf8ByteArray(this string str)
		{
			return Encoding.UTF8.GetBytes(str);
		}


		public static string ToUtf8String(this byte[] array)
		{
			return Encoding.UTF8.GetString(array);
		}
	}
}
