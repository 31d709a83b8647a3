/*
 * A find handle that takes a FindData for the next match.
 */
namespace Solrovan.FileIO
{
    public interface IFindHandle : IFSHandle
    {
        bool FindNext(FindData info);
    }
}
