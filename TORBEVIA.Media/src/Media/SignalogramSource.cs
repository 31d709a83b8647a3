using System;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    /// <summary>
    /// The waveform of one media source: the source is read once into a cache (kept in storePath's "ss16"
    /// folder for network files), and each request is scaled from that cache.
    /// </summary>
    internal class SignalogramSource : ISignalogramSource
    {
        private readonly AudioSigSourceNode _sourceNode;
        private readonly IDebugLog _debugLog;
        private bool _isDisposed;

        public SignalogramSource(IMediaSource source, IDebugLog debugLog, IMediaSystem mediaSystem, string storePath)
        {
            _debugLog = debugLog;
            _sourceNode = new AudioSigSourceNode(source, debugLog, mediaSystem, storePath);
        }

        public uint Channels
        {
            get { return _sourceNode.CacheNode.ChannelCount; }
        }

        public MediaTime Duration
        {
            get { return _sourceNode.CacheNode.Duration; }
        }

        public ISignalogramData GetSignalogram(SignalogramRequest request, IMediaSystem media_system)
        {
            return new SignalogramData(this, _sourceNode, request, _debugLog, media_system);
        }

        public void Dispose()
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            _sourceNode.Dispose();
        }
    }
}
