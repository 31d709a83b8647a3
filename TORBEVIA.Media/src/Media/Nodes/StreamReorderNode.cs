using TORBEVIA.Core;

namespace TORBEVIA.Media.Nodes
{
    /// <summary> A node that gives the samples of all streams of its source in the order of their time stamps. </summary>
    internal class StreamReorderNode : MediaSinkBase, IMediaStreamReorderNode
    {
        private readonly StreamReorder _reorder;
        private bool _flushed;

        public StreamReorderNode(IDebugLog dbgLog, ICreatingParams prms)
            : base(dbgLog, prms)
        {
            _reorder = new StreamReorder(dbgLog);
        }

        public override void SetMediaSource(IMediaSource source)
        {
            base.SetMediaSource(source);
            _reorder.Init(source.Streams);
        }

        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            using (new DbgLock(_syncObject))
            {
                while (true)
                {
                    var sample = _reorder.ProcessMediaSample(MediaSample.InvalidValue);
                    if (sample.IsValid() || _flushed)
                        return sample;
                    var next = _mediaSource.GetMediaSample(context);
                    if (!next.IsValid())
                    {
                        // The source has ended: what the streams still hold comes out in order.
                        _reorder.Flush();
                        _flushed = true;
                        continue;
                    }
                    sample = _reorder.ProcessMediaSample(next);
                    if (sample.IsValid())
                        return sample;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _reorder.Dispose();
            base.Dispose(disposing);
        }
    }
}
