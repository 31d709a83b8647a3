using System.Collections.Generic;

namespace Solrovan.SolrovanMedia
{
    /// <summary>
    /// Interface for access to sample passed from media device
    /// </summary>
    public interface IDmSample
    {
        /// <summary>
        /// Get/set current audio position
        /// </summary>
        DmTime AudioPosition { get; set; }
        /// <summary>
        /// Get total audio duration
        /// </summary>
        DmTime AudioDuration { get; set; }
        /// <summary>
        /// List of buffers - one buffer per stream
        /// </summary>
        List<IDmBuffer> Buffers { get; }
    }
}
