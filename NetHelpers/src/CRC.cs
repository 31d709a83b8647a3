namespace NetHelpers
{
    /// <summary>
    /// CRC-32 (polynomial 0xEDB88320) without the final inversion, so a result can be passed as
    /// oldCrc to continue over the next block.
    /// </summary>
    public static class CRC
    {
        private static readonly uint[] Table = MakeTable();

        private static uint[] MakeTable()
        {
            var table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                var c = i;
                for (var k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                table[i] = c;
            }
            return table;
        }

        public static uint CalcCrc(byte[] srcBuf, uint oldCrc)
        {
            return CalcCrc(srcBuf, 0, srcBuf.Length, oldCrc);
        }

        /// <summary>
        /// The CRC of a text's UTF-8 bytes (the integration service hashes the synced fields of an item this way).
        /// </summary>
        public static uint CalcCrc(string src, uint oldCrc)
        {
            return CalcCrc(System.Text.Encoding.UTF8.GetBytes(src), oldCrc);
        }

        public static uint CalcCrc(byte[] srcBuf, int offset, int tosend, uint oldCrc)
        {
            var crc = oldCrc;
            for (var i = offset; i < offset + tosend; i++)
                crc = Table[(crc ^ srcBuf[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }
}
