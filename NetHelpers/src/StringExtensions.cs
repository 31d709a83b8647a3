/*
 * Encodes a string as ASCII, one byte per character, with non-ASCII characters replaced by '?'.
 */
using System.Text;

namespace NetHelpers
{
    public static class StringExtensions
    {
        public static byte[] ToByteArray(this string T)
        {
            return Encoding.ASCII.GetBytes(T);
        }
    }
}
