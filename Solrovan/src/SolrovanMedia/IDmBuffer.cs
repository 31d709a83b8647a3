/*
 * One stream's data in a sample: its stream info, data size and a raw pointer.
 */
using System;

namespace Solrovan.SolrovanMedia
{
    public interface IDmBuffer
    {
        IDmStreamInfo StreamInfo { get; }
        int DataSize { get; }
        IntPtr GetRawData();
    }
}
