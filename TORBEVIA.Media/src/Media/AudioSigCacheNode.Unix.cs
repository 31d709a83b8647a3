/*
 * Builds one AudioSigCacheNode over the given media source and storage path, then hands out an
 * AudioSigSource for each signalogram request, and all of them read through that shared cache
 * node. Created sources are kept in a list under DbgLock, and each source removes itself through
 * RemoveSource when disposed. Dispose releases any sources still alive before the cache node, so
 * nothing built on the cache outlives it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    public class AudioSigSourceNode : IAudioSigSourceNode, IMediaSources<IMediaSource>, IDisposable
    {
        IMediaSystem _mediaSystem;
        IDebugLogStream _debugLogStream;
        AudioSigCacheNode _cacheNode;
        bool _isDisposed;
        List<AudioSigSource> _mySources = new List<AudioSigSource>();

        public AudioSigSourceNode(IMediaSource media_source, IDebugLog dbgLog, IMediaSystem meSys, string storePath)
        {
            // Any null argument or an empty storePath throws ArgumentNullException with no
            // parameter name.
            if (media_source == null || dbgLog == null || string.IsNullOrEmpty(storePath) || meSys == null)
            {
                throw new ArgumentNullException();
            }

            _mediaSystem = meSys;
            _debugLogStream = dbgLog.GetStream(this.GetType().Name);
            // The cache node must be set before CreateSource is called, because each
            // AudioSigSource constructor asks this node for CacheNode and MediaSystem.
            _cacheNode = new AudioSigCacheNode(_mediaSystem, dbgLog, storePath);
            _cacheNode.SetMediaSource(media_source);
        }

        public AudioSigCacheNode CacheNode
        {
            get
            {
                return _cacheNode;
            }
        }

        internal IMediaSystem MediaSystem
        {
            get
            {
                return _mediaSystem;
            }
        }

        public IMediaSource CreateSource(SignalogramRequest request)
        {
            // The source is registered only after its constructor succeeds; if building it throws,
            // nothing is added to the list.
            AudioSigSource pn = new AudioSigSource(this, request, _debugLogStream.Parent);
            using (new DbgLock(_mySources))
            {
                _mySources.Add(pn);
            }

            return pn;
        }

        public void RemoveSource(AudioSigSource source)
        {
            using (new DbgLock(_mySources))
            {
                _mySources.Remove(source);
            }
        }


        public IEnumerable<IMediaSource> Sources
        {
            get
            {
                IEnumerable<IMediaSource> sources;
                using (new DbgLock(_mySources))
                {
                    // A copied array is returned so callers can enumerate it without holding the
                    // lock while sources add or remove themselves.
                    sources = _mySources.ToArray();
                }

                return sources;
            }
        }

        public void Dispose()
        {
            if (_isDisposed) { return; }
            _isDisposed = true;

            // Sources still present here were never disposed by their users; the count is only
            // logged.
            int count = this.Sources.Count();
            if (count > 0)
            {
                _debugLogStream.Write(LogLevelEnum.Info, string.Format("There is not disposed sources = {0}", count), "Dispose");
            }

            using (new DbgLock(_mySources))
            {
                foreach (var mySource in _mySources.ToArray())
                {
                    // Each source's Dispose calls RemoveSource, which takes this same lock; this
                    // only works if DbgLock is reentrant for the owning thread, and it also
                    // changes _mySources, so a copy is enumerated.
                    mySource.Dispose();
                }
                _mySources.Clear();
            }

            // Released last, after every source that reads from it.
            CacheNode.Dispose();
        }

        public string Name { get; private set; }
    }
}
