/*
 * Turns hex text into bytes and integers and back, and renders MD5 digests as lowercase hex.
 * SafeScanInt validates a fixed-width prefix and then either decodes it as hex through
 * HexStringToByteArray and ByteArrayToInt or parses it as decimal. It reports failure as a message
 * string and success as null.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace TORBEVIA.Core.Helpers
{
    public static class HexConverter
    {
        /// <summary>
        /// Row 0 gives a nibble's value for the low half of a byte and row 1 gives the same nibble
        /// placed in the high half, so HexStringToByteArray can OR one entry from each row.
        /// </summary>
        static readonly byte[,] XTbl =   {{ 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 },
                                          { 0,16,32,48,64,80,96,112,128,144,160,176,192,208,224,240 }};

        // Find postfix - ".ext{00000000}"
        public static int FromExtStr(string name)
        {
            // Gives the index of the first '{', or -1 when there is none.
            int i = name.IndexOf('{');
            return i;
        }

        /// <summary>
        /// Only the first digits characters are examined, and str must be at least that long; dst
        /// stays -1 on any failure.
        /// </summary>
        public static string SafeScanInt(string str, string fmt, int digits, out int dst)
        {
            dst = -1;
            if (String.IsNullOrEmpty(str) || (-1 == digits) || String.IsNullOrEmpty(fmt))
                return "Bad params";

            if (digits <= 0 || digits > 9)
                return "digits < 0 || digits > 9";

            // Every character must be hex even for decimal parsing, so "12a" passes here and then
            // fails in TryParse.
            for (int i = 0; i < digits; i++)
                if (!IsHexChar(str[i]))
                    return "!IsHex(str[i])";

            // Any 'x' in fmt selects hex: str "1F4" with digits 3 gives bytes {0x01, 0xF4} and dst
            // 500.
            if (fmt.Contains("x"))
            {
                var arr = HexStringToByteArray(str.Substring(0, digits));

                dst = ByteArrayToInt(arr);
            }
            else
            {
                if (!Int32.TryParse(str.Substring(0, digits), out dst))
                    return "Scan failed";
            }

            return null;
        }

        /// <summary>
        /// Reads bytes big-endian; an empty array gives 0 and only the first four bytes of a longer
        /// array count. For {0x01, 0xF4}, 0x01 &lt;&lt; 8 = 256 plus 0xF4 = 244 gives 500.
        /// </summary>
        public static int ByteArrayToInt(byte[] b)
        {
            int result = 0;
            if (b.Length == 1)
                return b[0];

            int n = Math.Min(b.Length, 4);
            for (int i = 0; i < n; i++)
            {
                int shift = (n - 1 - i) * 8;
                result += (b[i] & 0x000000ff) << shift;
            }

            return result;
        }

        /// <summary>
        /// Pairs characters from the end, so an odd length gets an implied leading zero nibble. For
        /// "1F4" the array has 2 bytes: q = 0 takes '4' and 'F' into index 1 as 0xF4, and q = 2
        /// takes '1' with m = 0 into index 0 as 0x01. A non-hex character throws FormatException.
        /// </summary>
        public static byte[] HexStringToByteArray(this string hex)
        {
            var result = new byte[(hex.Length + 1) >> 1];
            var t = result.Length - 1;
            var b = hex.Length - 1;
            for (int q = 0; q < hex.Length; q += 2)
            {
                var p = b - q;
                var n = HexConverter.HexToInt(hex[p]);
                var m = p > 0 ? HexConverter.HexToInt(hex[p - 1]) : 0;
                byte x = XTbl[0, n];
                byte y = XTbl[1, m];
                var y1 = t - (q >> 1);
                result[y1] = (byte)(y | x);
            }
            return result;
        }

        /// <summary>
        /// Produces two lowercase characters per byte, in enumeration order.
        /// </summary>
        public static string ByteArrayToHexString(IEnumerable<byte> binary)
        {
            var result = StringBuilderCache.Acquire(16);

            foreach (byte b in binary)
                result.Append(ByteToHex(b));

            return StringBuilderCache.GetStringAndRelease(result);
        }

        public static string ByteToHex(byte bytes)
        {
            var chars = new char[2];
            var b = (byte)(bytes >> 4);

            // 0x37 + 0x20 = 0x57, so a nibble of 10 becomes 0x61, 'a'.
            chars[0] = (char)((b > 9 ? b + 0x37 + 0x20 : b + 0x30));
            b = (byte)(bytes & 0x0F);
            chars[1] = (char)(b > 9 ? b + 0x37 + 0x20 : b + 0x30);

            return new string(chars);
        }

        static int HexToInt(char c)
        {
            switch (c)
            {
                case '0':
                    return 0;
                case '1':
                    return 1;
                case '2':
                    return 2;
                case '3':
                    return 3;
                case '4':
                    return 4;
                case '5':
                    return 5;
                case '6':
                    return 6;
                case '7':
                    return 7;
                case '8':
                    return 8;
                case '9':
                    return 9;
                case 'A':
                case 'a':
                    return 10;
                case 'B':
                case 'b':
                    return 11;
                case 'C':
                case 'c':
                    return 12;
                case 'D':
                case 'd':
                    return 13;
                case 'E':
                case 'e':
                    return 14;
                case 'F':
                case 'f':
                    return 15;
                default:
                    throw new FormatException("Unrecognized hex char "+c);
            }
        }

        /// <summary>
        /// Accepts ASCII digits and the letters a-f in either case only.
        /// </summary>
        public static bool IsHexChar(this char val)
        {
            if (val >= '0' && val <= '9')
                return true;

            if (val >= 'a' && val <= 'f')
                return true;

            if (val >= 'A' && val <= 'F')
                return true;

            return false;
        }

        public static string CalculateMd5(byte[] input_in_bytes)
        {
            var md5 = MD5.Create();

            var md5data = md5.ComputeHash(input_in_bytes);

            return ByteArrayToHexString(md5data);
        }

        public static string CalculateMd5(string input)
        {
            // Encoding.Default depends on the runtime and system, so the same string can hash
            // differently on different machines.
            var input_in_bytes = Encoding.Default.GetBytes(input);

            return CalculateMd5(input_in_bytes);
        }
    }
}
