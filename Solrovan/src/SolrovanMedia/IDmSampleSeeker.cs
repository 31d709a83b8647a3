/*
 * Seekable position and duration, both as DmTime values.
 */
namespace Solrovan.SolrovanMedia
{
    public interface IDmSampleSeeker
    { 
        DmTime Position { get; set; }
        DmTime Duration { get; set; }
    }
}
