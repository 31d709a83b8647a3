using System;
using System.Runtime.InteropServices;

namespace NetHelpers.Unix
{
    public static class ExceptionDetector
    {
        /// <summary>
        /// True while an exception is unwinding the calling thread (a finally block or a Dispose of a using scope runs
        /// because of it). Mono keeps no exception pointers: there it is always false.
        /// </summary>
        public static bool IsInException
        {
            get
            {
                try
                {
                    return Marshal.GetExceptionPointers() != IntPtr.Zero || Marshal.GetExceptionCode() != 0;
                }
                catch (NotImplementedException)
                {
                    return false;
                }
                catch (PlatformNotSupportedException)
                {
                    return false;
                }
            }
        }
    }
}
