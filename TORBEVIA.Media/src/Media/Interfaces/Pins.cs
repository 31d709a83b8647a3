using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    /// <summary> Per-request hints to a source, such as the length of audio wanted. </summary>
    public interface IMediaSampleContext
    {
        MediaTime AudioSampleDuration { get; }
    }

    /// <summary> Reference-counted sample memory, taken from and given back to a buffer cache. </summary>
    public interface IMediaBuffer : IRefCounted, IDisposable
    {
        IntPtr Data { get; }
        int DataSize { get; set; }
        int BufferSize { get; set; }

        /// <summary> This buffer with one more reference when it is the only holder, otherwise a copy. </summary>
        IMediaBuffer SmartClone();

        void ClearMemory();

        /// <summary> Frees the memory of a buffer that the cache let go. </summary>
        void CachedBufferRelease();
    }

    public interface IMediaBufferCache : IDisposable
    {
        string CacheIdName { get; }
        IMediaBuffer ObtainMediaBuffer(int length);
        void PutMediaBufferToCache(IMediaBuffer buffer);
    }

    public interface IMediaSeek
    {
        MediaTime Position { get; set; }
        MediaTime Duration { get; }
    }

    /// <summary> Gives samples of its streams one after another; an invalid sample ends the stream. </summary>
    public interface IMediaSource : IName, IDisposable
    {
        MediaSample GetMediaSample(IMediaSampleContext context = null);
        IEnumerable<IMediaStream> Streams { get; }

        /// <summary> The seeker of this source, or null when it cannot seek. </summary>
        IMediaSeek GetSeeker();
    }

    /// <summary> A seekable source that is its own only stream. </summary>
    public interface IMediaSeekSource : IMediaSource, IMediaSeek, IMediaStream
    {
    }

    /// <summary> Takes its samples from a source that is set on it. </summary>
    public interface IMediaSink : IName, IDisposable
    {
        void SetMediaSource(IMediaSource source);
        IMediaSource GetMediaSource();
    }

    /// <summary> A node: a sink of one source and a source for the next. </summary>
    public interface IMediaProcessor : IMediaSource, IMediaSink
    {
        string Id { get; }
        void Reset();
    }

    public interface IMediaSinks<T> where T : IMediaSink
    {
        IEnumerable<T> Sinks { get; }
    }

    public interface IMediaSources<T> where T : IMediaSource
    {
        IEnumerable<T> Sources { get; }
    }

    public interface IMediaSourcesOperations<T> : IMediaSources<T> where T : IMediaSource
    {
        T AddSource(string id);
        bool RemoveSource(T source);
    }

    public interface IMediaSyncTarget
    {
        void OnSync(IMediaSyncSource source, MediaTime time);
    }

    /// <summary> Gives the pace: calls OnSync of its targets with the media time. </summary>
    public interface IMediaSyncSource : IName
    {
        IEnumerable<IMediaSyncTarget> SyncTargets { get; }
        void AddSyncTarget(IMediaSyncTarget target);
        void DelSyncTarget(IMediaSyncTarget target);
    }

    public interface IMediaSyncSourceHrt : IMediaSyncSource
    {
        bool Start(MediaTime from, MediaTime period);
        bool Stop();
        bool SetPeriod(MediaTime period);
        long HighTimerTicks { get; }
    }

    public interface IMediaTransport
    {
        bool Start();
        bool Stop();
        bool Pause();
        MediaTransportState State { get; }
        event EventHandler<MediaTransportState> StateChanged;
    }

    /// <summary> An output: pulls the samples of its source and plays them. </summary>
    public interface IMediaRender : IMediaSink, IMediaTransport, IFactoryType
    {
        string Id { get; }
        MediaTime PlaybackPosition { get; }
        void Reset();
    }

    /// <summary> A render that sends its samples as RTP datagrams to an UDP end point. </summary>
    public interface IMediaRenderUdp : IMediaRender, IMediaSyncTarget
    {
        bool Init(IPEndPoint remote_end_point, IPEndPoint local_end_point);
        bool Reserve(IPEndPoint remote_end_point, IPEndPoint local_end_point);
    }

    /// <summary> A render that a reader takes the samples from as a stream of bytes. </summary>
    public interface IMediaRenderStream : IMediaRender
    {
        Stream StreamSource { get; }
    }

    /// <summary> An input device. </summary>
    public interface IMediaCapture : IMediaSource, IMediaTransport, IMediaSyncSource, IFactoryType
    {
        bool InitAudio(AudioCaps audio_caps);
        AudioCapabilities GetAudioCapabilities();
        MediaTime CapturePosition { get; }
    }

    public interface IMediaCaptureUdp : IMediaCapture
    {
        bool Init(InitUdpCaptureParams par, UdpCaptureEndpoints adr);
        int MaxQueuePackets { get; }
        event EventHandler<RtpStreamStateType> RtpStreamStateChanged;
        uint SampleFrequencyEstimation { get; }
    }

    /// <summary> A source of raw PCM read from a stream. </summary>
    public interface IMediaCaptureStream : IMediaSeekSource
    {
        bool Open(Stream src_stream, IAudioFormat steam_format, MediaTime duration);
    }

    /// <summary> Reads a media file. </summary>
    public interface IMediaReader : IMediaSource, IMediaSeek, IFactoryType
    {
        string Url { get; }
        bool Open(string url, IAudioFormat out_stream_format = null);
    }

    /// <summary> Writes samples into a file or a stream. </summary>
    public interface IMediaFileWriter : IFactoryType
    {
        bool Init(string url, IEnumerable<IMediaStream> streams);
        bool Init(Stream out_stream, IEnumerable<IMediaStream> streams);
        bool Start();
        void Stop();
        bool SetMediaSample(MediaSample sample, IMediaSampleContext context = null);
    }

    public interface IMediaFileWriterControl
    {
        bool Init(string url, IEnumerable<IMediaStream> streams = null);
        bool Init(Stream out_stream, IEnumerable<IMediaStream> streams);
        bool Start();
        void Stop();
        event EventHandler<MediaTransportState> StateChanged;
    }

    /// <summary> A node that writes what passes through it. </summary>
    public interface IMediaFileWriterNode : IMediaFileWriterControl, IMediaProcessor
    {
    }

    /// <summary> Turns the samples of one stream into samples of another (coding, conversion, resampling). </summary>
    public interface IStreamProcessor : IDisposable
    {
        /// <summary> The stream this processor gives for in_stream, or null when it does not take it. </summary>
        IMediaStream Init(IMediaStream in_stream, IMediaFormat out_stream_format);
        void Reset();

        /// <summary> Takes a sample (InvalidValue to drain) and gives a processed one or InvalidValue. </summary>
        MediaSample ProcessMediaSample(MediaSample sample);
        void Flush();
        MediaTime Delay { get; }
        MediaTime GetDuration(MediaTime in_duration);
    }

    public interface IMediaEncoder : IStreamProcessor, IFactoryType
    {
    }

    public interface IMediaDecoder : IStreamProcessor, IFactoryType
    {
    }

    public interface IAudioResampler : IStreamProcessor, IFactoryType
    {
        int SampleRate { get; set; }
    }

    public interface IStreamProcessorNode : IMediaProcessor, IMediaSeek
    {
        IMediaStream InStream { get; set; }
        IMediaStream OutStream { get; }
    }

    public interface IAudioResamplerNode : IStreamProcessorNode
    {
        int SampleRate { get; set; }
    }
}
