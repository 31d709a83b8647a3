using System.Security.Cryptography;
using System.Text;

namespace NetHelpers
{
    /// <summary>
    /// MD5 of strings, e.g. the cache key of InlineCompiler.
    /// </summary>
    public static class Md5Helper
    {
        /// <summary>
        /// Hash of the strings in order; each is UTF-8 encoded and ended by a zero byte, so ("ab","c") and ("a","bc") differ.
        /// </summary>
        public static byte[] ComputeHashOfStrings(params string[] values)
        {
            using (var md5 = MD5.Create())
            {
                foreach (var value in values)
                {
                    var bytes = Encoding.UTF8.GetBytes((value ?? string.Empty) + "\0");
                    md5.TransformBlock(bytes, 0, bytes.Length, null, 0);
                }
                md5.TransformFinalBlock(new byte[0], 0, 0);
                return md5.Hash;
            }
        }
    }

    public static class ByteConverter
    {
        /// <summary>
        /// Bytes as lower-case hex digits without separators, e.g. {0x0A, 0xFF} gives "0aff".
        /// </summary>
        public static string ToCompactHexString(byte[] bytes)
        {
            var sb = new StringBuilder(bytes.Length * 2);
            foreach (var b in bytes)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
