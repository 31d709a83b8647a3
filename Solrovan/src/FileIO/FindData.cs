using System.IO;

namespace Solrovan.FileIO
{
    /// <summary>
    /// One entry found by IFileSys.OpenFileFinder / IFindHandle.FindNext.
    /// </summary>
    public class FindData
    {
        public FileAttributes dwFileAttributes;
        public long ftCreationTime;
        public long ftLastAccessTime;
        public long ftLastWriteTime;
        public long FileSize;
        public string FileName;
        public string AlternateFileName;
    }

    /// <summary>
    /// Address of a remote file system for IFileSys.AddTcpFileSystem.
    /// </summary>
    public class TcpFsCreateData
    {
    }
}
