using System;
using System.Threading.Tasks;

namespace TORBEVIA.Media
{
    /// <summary> The waveform of a file, cached; gives the waveform data of a request. </summary>
    public interface ISignalogramSource : IDisposable
    {
        uint Channels { get; }
        MediaTime Duration { get; }
        ISignalogramData GetSignalogram(SignalogramRequest request, IMediaSystem media_system);
    }

    /// <summary> Waveform values of one request: NumPixels peak values per channel, interleaved, filled by Calc. </summary>
    public interface ISignalogramData
    {
        float[] Data { get; }
        long FilledPixels { get; }
        MediaTime Duration { get; }
        event EventHandler Updated;
        Task Calc();
        void Cancel();
    }

    public interface IAudioSigCacheNode : IMediaSink, IMediaSources<IMediaSource>
    {
        IMediaSource CreateSource();
    }

    public interface IAudioSigSourceNode : IMediaSources<IMediaSource>
    {
        IMediaSource CreateSource(SignalogramRequest request);
    }

    public interface IAudioSigScalerNode : IMediaProcessor, IMediaSeek
    {
    }
}
