using System;
using System.Collections.Generic;

namespace Solrovan.SolrovanMedia
{
    /// <summary>
    /// A media file writer. Add at least one stream, then Start, feed samples, Stop, and dispose.
    /// </summary>
    public interface IDmSampleDst : IDisposable
    {
        List<IDmStreamInfo> Streams { get; }
        /// <summary>
        /// must call before Start at least one time, you can call AddStream multiple times
        /// </summary>
        bool AddStream(IDmStreamInfo in_stream_info, IDmStreamInfo out_stream_info);
        /// <summary>
        /// must call for every file write operation
        /// </summary>
        bool SetMediaSample(IDmSample ms);
        /// <summary>
        /// Requires at least one successful AddStream beforehand.
        /// </summary>
        bool Start();
        bool Stop();
    }
}
