/*
 * Takes and releases whole-file byte-range locks on an open FileStream. Lock calls the Win32
 * LockFileEx for a shared or exclusive lock on the first UInt32.MaxValue bytes, and UnLock
 * releases the same range with UnlockFile. If the Kernel32 entry point or library is missing, the
 * first Lock call sets a static flag. That call and all later ones then use FileStream's own range
 * lock instead.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using NetHelpers;
using Microsoft.Win32.SafeHandles;
using BELTEZO;

namespace BELTEZO
{
    public class  Locker
    {
        /// <summary>
        /// Mirrors the Win32 OVERLAPPED structure that LockFileEx takes; offsetLow and offsetHigh
        /// give the start of the locked range, kept at zero here so every lock begins at byte 0.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        protected struct OVERLAPPED
        {
            public UIntPtr internalLow;
            public UIntPtr internalHigh;
            public UInt32 offsetLow;
            public UInt32 offsetHigh;
            public IntPtr hEvent;

        }

        internal enum LOCK_TYPES
        {
            Shared,
            Exclusive
        }



        /// <summary>
        /// Flag bit passed to LockFileEx; passing 0 in its place asks for a shared lock.
        /// </summary>
        const UInt32 LOCKFILE_EXCLUSIVE_LOCK = 2;

        [DllImport("Kernel32.dll", SetLastError = true, PreserveSig = true, CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool LockFileEx(
           SafeFileHandle handle,
           UInt32 flags,
           UInt32 reserved,
           UInt32 countLow,
           UInt32 countHigh,
           ref OVERLAPPED overlapped);

        [DllImport("Kernel32.dll", SetLastError = true, PreserveSig = true, CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool UnlockFile(
            SafeFileHandle handle,
            UInt32 offset_low,
            UInt32 offset_high,
            UInt32 countLow,
            UInt32 countHigh);
            
            
        /// <summary>
        /// Returns false when LockFileEx reports failure. With no fail-immediately bit in the flags
        /// argument, Win32 waits until the range can be granted rather than failing at once on a
        /// conflicting lock.
        /// </summary>
        internal static bool Lock(FileStream stream, LOCK_TYPES lock_type)
        {
            OVERLAPPED overlapped = new OVERLAPPED
        {
            hEvent = IntPtr.Zero,
            internalHigh = UIntPtr.Zero,
            internalLow = UIntPtr.Zero,
            offsetHigh = 0,
            offsetLow = 0
        };

           if (noKernel32)
               return LockWithoutKernel32(stream, lock_type);
           try
           {
           // The length is split into a low and a high half: low UInt32.MaxValue with high 0
           // covers bytes 0 through 4294967294, the same range UnLock releases.
           if(!LockFileEx(stream.SafeFileHandle, (UInt32)(lock_type == LOCK_TYPES.Exclusive? LOCKFILE_EXCLUSIVE_LOCK:0),
               0,
               UInt32.MaxValue,
               (UInt32)0, 
               ref overlapped)
            ) {
           return false;
           }
           return true;
           }
           catch (EntryPointNotFoundException)
           {
               noKernel32 = true;
           }
           catch (DllNotFoundException)
           {
               noKernel32 = true;
           }
           // Reached only after one of the catches, so the call that first finds Kernel32 missing
           // still gets a lock.
           return LockWithoutKernel32(stream, lock_type);
       }

        /// <summary>
        /// Set where Kernel32 is not there (Mono on Linux): the exclusive lock is then the runtime's own range lock of
        /// the same bytes, which keeps other processes out; a shared lock takes nothing.
        /// </summary>
        static bool noKernel32;

        /// <summary>
        /// Always reports success; a shared request returns without locking anything.
        /// </summary>
        static bool LockWithoutKernel32(FileStream stream, LOCK_TYPES lock_type)
        {
            if (lock_type == LOCK_TYPES.Exclusive)
                stream.Lock(0, UInt32.MaxValue);
            return true;
        }
   

        /// <summary>
        /// Must be given the stream that was locked, because both paths release exactly the range
        /// Lock took, starting at 0 with length UInt32.MaxValue.
        /// </summary>
        internal static bool UnLock(FileStream stream)
        {
            if (noKernel32)
            {
                stream.Unlock(0, UInt32.MaxValue);
                return true;
            }
            if(!UnlockFile(stream.SafeFileHandle, 0, 0, UInt32.MaxValue, (UInt32)0))
            {
                return false;
            }
            return true;
        }
    }
}
