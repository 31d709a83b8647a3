/*
 * Writes and checks an eight-byte marker holding the UTF-8 text "ss16v1". On write, the six text
 * bytes are copied into a zeroed eight-byte block. On read, eight bytes must be available and only
 * the first six are compared, so the last two are not checked. A null reader or writer throws.
 */
using System;
using System.ComponentModel.Composition;
using TORBEVIA.Core;
using TORBEVIA.Diagnostics;

namespace TORBEVIA.Media
{
    #region SS16v1Tag internal class

    internal class SS16v1Tag
    {
        private const int _tagSize = 8;
        private const string _ss16Tag = "ss16v1";
        private byte[] _ss16TagByte;
        /// <summary>
        /// Encoded on first use and reused after that.
        /// </summary>
        private byte[] ss16TagByte
        {
            get
            {
                if (_ss16TagByte == null)
                {
                    _ss16TagByte = System.Text.Encoding.UTF8.GetBytes(_ss16Tag);
                }
                return _ss16TagByte;
            }
        }

        public bool TryReadSS16Tag(System.IO.BinaryReader input)
        {
            if (input == null)
                throw new ArgumentNullException();

            var ss16Tag = new Byte[_tagSize];
            if (input.Read(ss16Tag, 0, _tagSize) != _tagSize)
            {
                return false;
            }
            for (int i = 0, j = ss16TagByte.Length; i < j; i++)
            {
                if (ss16TagByte[i] != ss16Tag[i])
                {
                    return false;
                }
            }
            return true;
        }

        public void CreateSS16Tag(System.IO.BinaryWriter output)
        {
            if (output == null)
            {
                throw new ArgumentNullException();
            }

            var ss16Tag = new Byte[_tagSize];
            for (int i = 0, j = ss16TagByte.Length; i < j; i++)
            {
                ss16Tag[i] = ss16TagByte[i];
            }
            output.Write(ss16Tag);
        }
    }
    #endregion
}
