/*
 * Video format settings: frame rate, width and height.
 */
using System;

namespace Solrovan.SolrovanMedia
{
    public interface IDmVideoFormat : IDmFormat, IDisposable
    {
        int FramesPerSec { get; set; }
        int Width { get; set; }
        int Height { get; set; }
    }
}
