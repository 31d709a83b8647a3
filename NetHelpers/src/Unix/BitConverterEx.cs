namespace NetHelpers.Unix
{
    /// <summary> Reads and writes integers in a byte array in the byte order asked for, whatever the machine's. </summary>
    public static class BitConverterEx
    {
        public static void SetBytes(ushort value, bool little_endian, byte[] data, int offset)
        {
            SetBytes(value, 2, little_endian, data, offset);
        }

        public static void SetBytes(uint value, bool little_endian, byte[] data, int offset)
        {
            SetBytes(value, 4, little_endian, data, offset);
        }

        public static ushort ToUInt16(byte[] data, int offset, bool little_endian)
        {
            return (ushort)ToValue(data, offset, 2, little_endian);
        }

        public static uint ToUInt32(byte[] data, int offset, bool little_endian)
        {
            return (uint)ToValue(data, offset, 4, little_endian);
        }

        private static void SetBytes(ulong value, int size, bool little_endian, byte[] data, int offset)
        {
            for (int i = 0; i < size; i++)
                data[offset + (little_endian ? i : size - 1 - i)] = (byte)(value >> (8 * i));
        }

        private static ulong ToValue(byte[] data, int offset, int size, bool little_endian)
        {
            ulong value = 0;
            for (int i = 0; i < size; i++)
                value |= (ulong)data[offset + (little_endian ? i : size - 1 - i)] << (8 * i);
            return value;
        }
    }
}
