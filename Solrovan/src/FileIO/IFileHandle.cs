/*
 * Handle to an open file. It reads and writes bytes and reports the count actually moved, and it
 * covers seeking, size, locking, and file times as 64-bit values.
 */
using System.IO;

namespace Solrovan.FileIO
{
    public interface IFileHandle : IFSHandle
    {
        bool Read(byte[] buffer, uint to_read, out uint read);
        bool Write(byte[] buffer, uint to_write, out uint written);
        bool Flush();
        long SetPointer(long distance, ESeekOrigin method);
        long GetSize();
        bool SetEnd();
        bool Lock(bool exclusive);
        bool TryLock(bool exclusive);
        bool Unlock();
        long GetLastWriteTime();
        /// <summary>
        /// Each time defaults to -1, so a caller can pass only the times it needs.
        /// </summary>
        bool SetFileTimes(long creation = -1, long access = -1, long write = -1);
        bool GetFileTimes(out long creation, out long access, out long write);
        FileAttributes GetFileAttribs();
    }
}
