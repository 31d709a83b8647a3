using System;
using System.Runtime.InteropServices;

namespace SYLARIA
{
    /// <summary>
    /// Defines common native methods
    /// </summary>
    public static class Native
    {
        #region Marshal

        /// <summary>
        /// Marshals pointer to class object
        /// </summary>
        /// <typeparam name="T">Type in which pointer has to be marshalled</typeparam>
        /// <param name="pointer">Pointer to class</param>
        /// <returns>Returns class object</returns>
        public static T PointerToStructure<T>(IntPtr pointer)
        {
            // Marshall pointer to object
            return (T)Marshal.PtrToStructure(pointer, typeof(T));
        }

        /// <summary>
        /// Marshals pointer to class object
        /// </summary>
        /// <typeparam name="T">Type in which pointer has to be marshalled</typeparam>
        /// <param name="pointer">Pointer to class</param>
        /// <param name="offset">Offset to class position</param>
        /// <returns>Returns class object</returns>
        public static T PointerToStructure<T>(IntPtr pointer, int offset)
        {
            // Increment pointe offset
            unchecked
            {
                // offset is in bytes. The arithmetic is done in 64 bits so the same code serves
                // 32- and 64-bit pointers.
                IntPtr movedPointer = (IntPtr)(pointer.ToInt64() + offset);
                return (T)Marshal.PtrToStructure(movedPointer, typeof(T));
            }
        }

        /// <summary>
        /// Marshals pointer to class object
        /// </summary>
        /// <typeparam name="T">Type in which pointer has to be marshalled</typeparam>
        /// <param name="pointer">Pointer to class</param>
        /// <param name="index">Index of structure</param>
        /// <returns>Returns class object</returns>
        public static T StructureFromArray<T>(IntPtr pointer, int index)
        {
            // Increment pointe offset
            unchecked
            {
                // The element stride is the marshaled size of T, e.g. a 12-byte structure at index
                // 3 is read from pointer + 36.
                IntPtr movedPointer = (IntPtr)(pointer.ToInt64() + (index * Marshal.SizeOf(typeof(T))));
                return (T)Marshal.PtrToStructure(movedPointer, typeof(T));
            }
        }

        /// <summary>
        /// Gets size in bytes of class
        /// </summary>
        /// <typeparam name="T">Type from which size has to calculated</typeparam>
        /// <returns>Returns size of class in bytes</returns>
        public static int SizeOf<T>()
        {
            // This is the unmanaged layout size, which can differ from the managed size of T.
            return Marshal.SizeOf(typeof(T));
        }

        /// <summary>
        /// Converts structure to new allocated pointer
        /// <param name="structure">Structure from which pointer has to be created</param>
        /// <returns>Returns pointer to structure</returns>
        /// </summary>
        public static IntPtr StructureToPointer(object structure)
        {
            // The caller owns the returned block and must release it with Free.
            IntPtr packet = Marshal.AllocHGlobal(Marshal.SizeOf(structure));
            // false because the block is new, so there is no old content to release first.
            Marshal.StructureToPtr(structure, packet, false);

            return packet;
        }
        #endregion

        #region Generic memory

        /// <summary>
        /// Allocates buffer of specified length
        /// </summary>
        /// <param name="size">Size of buffer which has to be allocated</param>
        /// <returns>Returns handle of newly allocated buffer</returns>
        public static IntPtr Alloc(int size)
        {
            // The memory is not zeroed, and it must be released with Free.
            return Marshal.AllocHGlobal(size);
        }

        /// <summary>
        /// Frees allocted buffer of specified length
        /// </summary>
        /// <param name="buffer">Buffer which has to be freed</param>
        public static void Free(IntPtr buffer)
        {
            Marshal.FreeHGlobal(buffer);
        }

        /// <summary>
        /// Convert buffer to byte data
        /// <param name="data">Buffer which data has to be converted</param>
        /// <param name="length">Length of buffer</param>
        /// <returns>Returns byte data</returns>
        /// </summary>
        public static byte[] PointerToData(IntPtr buffer, int length)
        {
            // Marshal data from the unmanaged memory block to a managed byte array
            byte[] result = new byte[length];
            // Copies exactly length bytes, so buffer must hold at least that many.
            Marshal.Copy(buffer, result, 0, length);

            return result;
        }
        #endregion
    }
}
