/*
 * Converts structs to and from their marshaled byte layout and reads or writes them on streams.
 * Sizes come from Marshal.SizeOf, so the byte image follows the struct's marshaling layout,
 * padding included. Reads pin a managed buffer and copy it out with PtrToStructure. Writes marshal
 * into temporary unmanaged memory and copy the bytes back.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace NetHelpers.Serialization
{
    public static class StructHelper
    {
        #region Public Methods

        public static T ReadStruct<T>(this Stream stream) where T: struct
        {
            var sz = Marshal.SizeOf(typeof(T));
            var buffer = new byte[sz];
            var read = 0;
            // Stream.Read can return fewer bytes than asked, so this loops until the whole struct
            // is in. A stream that ends early throws, and the bytes read so far stay consumed. For
            // example, a struct of an int and a short has size 8, and reads of 5 and 3 bytes fill
            // it.
            while (read < sz)
            {
                var n = stream.Read(buffer, read, sz - read);
                if (n == 0)
                    throw new EndOfStreamException();
                read += n;
            }
            var pinnedPacket = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            var req = (T)Marshal.PtrToStructure(pinnedPacket.AddrOfPinnedObject(), typeof(T));
            // PtrToStructure has already copied the data out, so the buffer can be unpinned.
            pinnedPacket.Free();

            return req;
        }

        public static void WriteStruct<T>(this Stream stream, T obj)
        {
            var packet = StructToByte(obj);
            stream.Write(packet, 0, packet.Length);
        }

        public static void WriteStruct<T>(this BinaryWriter stream, T obj) where T : struct
        {
            var packet = StructToByte(obj);
            stream.Write(packet);
        }

        /// <summary>
        /// dst must have room for SizeOf(T) bytes starting at pos. The unmanaged block is freed
        /// after the copy.
        /// </summary>
        public static void StructToByte<T>(T msg, byte[] dst, int pos)
        {
            var count = Marshal.SizeOf(typeof(T));
            var b = Marshal.AllocHGlobal(count);
            Marshal.StructureToPtr(msg, b, false);
            Marshal.Copy(b, dst, pos, count);
            Marshal.FreeHGlobal(b);
        }

        public static byte[] StructToByte<T>(this T msg)
        {
            var count = Marshal.SizeOf(typeof(T));
            var data = new byte[count];
            StructToByte(msg, data, 0);

            return data;
        }

        /// <summary>
        /// dst must hold at least SizeOf(T) bytes, and only the leading bytes are read.
        /// </summary>
        public static T ByteToStruct<T>(byte[] dst) where T: struct
        {
            var pinnedPacket = GCHandle.Alloc(dst, GCHandleType.Pinned);
            var req = (T) Marshal.PtrToStructure(pinnedPacket.AddrOfPinnedObject(), typeof (T));
            pinnedPacket.Free();

            return req;
        }
        #endregion
    }
}
