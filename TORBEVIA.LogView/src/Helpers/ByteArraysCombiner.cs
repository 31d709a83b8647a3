/*
 * Extension methods that return a new array with the source bytes followed by the first N bytes of
 * another array; for example, 3 source bytes plus 4 read bytes give 7.
 */
using System;

namespace TORBEVIA.LogView.Helpers
{
    public static class ByteArraysCombiner
    {
        public static Byte[] CombineArrays(this Byte[] source, Byte[] additional)
        {
            return CombineArrays(source, additional, additional.Length);
        }

        public static Byte[] CombineArrays(this Byte[] source, Byte[] additional, int NumberOfByteReaded)
        {
            Byte[] rv = new Byte[source.Length + NumberOfByteReaded];

            Buffer.BlockCopy(source, 0, rv, 0, source.Length);
            Buffer.BlockCopy(additional, 0, rv, source.Length, NumberOfByteReaded);

            return rv;
        }
    }
}
