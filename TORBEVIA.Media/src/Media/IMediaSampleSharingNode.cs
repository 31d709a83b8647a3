/*
 * Lets one upstream source feed several consumers. The node pulls a sample from its connected
 * source, keeps it as the latest sample and hands each caller its own clone. Each source created
 * by AddSource forwards its pulls to the node's shared sample, so consumers reuse the kept sample
 * instead of pulling upstream again while it is valid. List and sample access in these methods
 * goes through the base class sync object.
 */
using TORBEVIA.Core;
using System.Collections.Generic;

namespace TORBEVIA.Media
{
    /// <summary>
    /// Реализует схему источника с использованием приемника
    /// </summary>
    public class MediaSampleSharingNode : MediaSinkBase, IMediaSampleSharing
    {
        /// <summary>
        /// Latest sample pulled from upstream; this node owns it and disposes it when it is
        /// replaced or on Dispose.
        /// </summary>
        MediaSample _lastMediaSample;
        readonly List<IMediaSource> _lstSources = new List<IMediaSource>();

        public MediaSampleSharingNode(IDebugLog dbgLog, ICreatingParams prms, object syncObject = null) :
            base(dbgLog, prms, syncObject)
        {
        }

        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            lock (_syncObject)
            {

                // A direct pull discards the previously kept sample first, so it always advances
                // the stream.
                if (_lastMediaSample.IsValid())
                {
                    _lastMediaSample.Dispose();
                    _lastMediaSample = MediaSample.InvalidValue;
                }

                //Если не подключен источник, выходим
                if (_mediaSource == null)
                    return MediaSample.InvalidValue;

                //Если не удалось получить выборку, выходим
                _lastMediaSample = _mediaSource.GetMediaSample(context);
                if (_lastMediaSample.IsValid() == false)
                    return MediaSample.InvalidValue;

                // Callers get a clone, so they may dispose it without affecting the kept sample
                // that shared sources still clone from.
                return (MediaSample)_lastMediaSample.Clone();
            }
        }

        #region IMediaSourcesOperations<IMediaSource>

        public IEnumerable<IMediaSource> Sources
        {
            get
            {
                lock (_syncObject)
                {
                    return _lstSources;
                }
            }
        }

        public IMediaSource AddSource(string id)
        {
            lock (_syncObject)
            {
                var ret = new SharedSampleSource(this, id);
                _lstSources.Add(ret);
                return ret;
            }
        }

        public bool RemoveSource(IMediaSource source)
        {
            lock (_syncObject)
            {
                return _lstSources.Remove(source);
            }
        }

        #endregion
        #region IMediaSampleSharing

        public MediaSample GetSharedMediaSample()
        {
            lock (_syncObject)
            {
                // While a kept sample exists, every shared source receives a clone of that same
                // sample; only when none is kept does this pull a new one upstream.
                if (_lastMediaSample.IsValid())
                {
                    return (MediaSample)_lastMediaSample.Clone();
                }

                return GetMediaSample(null);
            }
        }
        #endregion

        public override void Dispose()
        {
            if (_lastMediaSample.IsValid())
            {
                _lastMediaSample.Dispose();
            }

            base.Dispose();
        }
    }


    class SharedSampleSource : IMediaSource
    {
        public MediaSampleSharingNode ParentNode;

        #region Implementation of IMediaParticipant
        /// <summary>
        /// Holds no resources of its own, so Dispose does nothing; Streams is taken from the parent
        /// node.
        /// </summary>
        public SharedSampleSource(MediaSampleSharingNode parent_node, string name)
        {
            ParentNode = parent_node;
            Name = name;
        }

        public void Dispose()
        { }

        public string Name { get; private set; }
        #endregion

        #region Implementation of IMediaSource

        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            return ParentNode.GetSharedMediaSample();
        }

        public IEnumerable<IMediaStream> Streams { get { return ParentNode.Streams; } }
        public IMediaSeek GetSeeker()
        {
            return null;
        }

        #endregion
    }
}
