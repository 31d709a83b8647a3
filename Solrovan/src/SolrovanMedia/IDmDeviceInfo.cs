/*
 * Identifies a media device, whether it records, and which media types it handles.
 */
using System.Collections.Generic;

namespace Solrovan.SolrovanMedia
{
    public interface IDmDeviceInfo
    {
        string Id { get; }
        bool IsRecorder { get; }
        List<EDmType> MediaTypes { get; }
    }
}
