/*
 * Disposable media source with a duration and streams. GetMediaSample takes a caller-provided
 * sample and returns a success flag.
 */
using System;
using System.Collections.Generic;
using Solrovan.Actions;

namespace Solrovan.SolrovanMedia
{
    public interface IDmSampleSrc : IDisposable
    {
        DmTime Duration { get; }
        List<IDmStreamInfo> Streams { get; }
        bool GetMediaSample(IDmSample ms);
    }
}
