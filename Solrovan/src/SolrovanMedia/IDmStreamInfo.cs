/*
 * Pairs a stream's format with its info object.
 */
namespace Solrovan.SolrovanMedia
{
    public interface IDmStreamInfo
    {
        IDmFormat Format { get; }
        IDmInfo Info { get; }
    }
}
