/*
 * Common base of file-system handles: open check, close and last error code.
 */
namespace Solrovan.FileIO
{
    public interface IFSHandle
    {
        bool IsOpen();
        void Close();
        uint GetLastError();
    }
}
