using System;

namespace TORBEVIA.Media
{
    /// <summary> Filling and copying of unmanaged sample memory. </summary>
    public static class IntPtrExtension
    {
        public static unsafe void MemSet(this IntPtr destination, int value, int size)
        {
            var p = (byte*)destination;
            var b = (byte)value;
            for (int i = 0; i < size; i++)
                p[i] = b;
        }

        public static unsafe void MemCpy(this IntPtr destination, IntPtr source, UIntPtr size)
        {
            var length = (long)size.ToUInt64();
            Buffer.MemoryCopy((void*)source, (void*)destination, length, length);
        }
    }
}
