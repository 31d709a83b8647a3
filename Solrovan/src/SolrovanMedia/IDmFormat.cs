/*
 * Disposable media format with its kind, an untyped id and a description.
 */
using System;

namespace Solrovan.SolrovanMedia
{
    public interface IDmFormat : IDisposable
    {
        EDmType Type { get; }
        object FormatId { get; }
        string FormatDescription { get; }
    }
}
