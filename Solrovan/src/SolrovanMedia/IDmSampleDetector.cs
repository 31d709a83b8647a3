namespace Solrovan.SolrovanMedia
{
    /// <summary>
    /// Interface for access to detectors passed from media device
    /// </summary>
    public interface IDmSampleDetector : IDmSampleProcessor
    {
        /// <summary>
        /// The detector writes to this sink; it has to be set before samples arrive.
        /// </summary>
        IDmSampleDetectResult Result { get; set; }
    }
}
