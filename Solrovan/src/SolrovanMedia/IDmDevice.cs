/*
 * Disposable media device that exposes its streams and accepts a format per stream index. It can
 * be started and stopped, and sample processors can be added to it or removed.
 */
using System;
using System.Collections.Generic;

namespace Solrovan.SolrovanMedia
{
    public interface IDmDevice : IDisposable
    {
        List<IDmStreamInfo> Streams { get; }
        bool SetStreamFormat(int stream_index, IDmFormat format);
        bool IsStarted { get; }
        bool Start();
        bool Stop();
        void AddProcessor(IDmSampleProcessor processor);
        void DelProcessor(IDmSampleProcessor processor);
    }
}
