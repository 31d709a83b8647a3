/*
 * Media kind of a device or format: undefined (-1), none, audio or video.
 */
namespace Solrovan.SolrovanMedia
{
    public enum EDmType
    {
        Undefined = -1,
        None = 0,
        Audio = 1,
        Video = 2
    }
}
