using System;
using System.Collections.Generic;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.Media
{
    public interface IAudioGainControl
    {
        double Gain { get; }

        /// <summary> Moves the gain (dB) to gain, starting after delay and taking duration. </summary>
        void SetGain(double gain, MediaTime delay, MediaTime duration);
    }

    public interface IAudioGainNode : IMediaProcessor, IMediaSeek, IAudioGainControl
    {
    }

    /// <summary> Applies the gain envelope of a media item. </summary>
    public interface IAudioGainListNode : IMediaProcessor, IMediaSeek
    {
        IMediaGain MediaGain { get; set; }
    }

    /// <summary> Cuts and fades a source by the marks of a media item. </summary>
    public interface IMediaMarksNode : IMediaProcessor, IMediaSeek
    {
        IMediaMarks Marks { get; set; }
    }

    /// <summary> Reads its source ahead on a thread of its own. </summary>
    public interface IMediaBufferNode : IMediaProcessor, IMediaSeek
    {
        MediaTime BufferDuration { get; set; }
        void Start();
        void Stop();
    }

    /// <summary> Repacks the samples of its source into samples of one size. </summary>
    public interface IAudioPackNode : IMediaProcessor, IMediaSeek
    {
        int BufferSize { get; set; }
    }

    /// <summary> Measures the peak level of the samples passing through it. </summary>
    public interface IAudioMeterNode : IMediaProcessor, IMediaSeek
    {
        /// <summary> Length of audio one meter value is taken over. </summary>
        MediaTime Divider { get; set; }
        event EventHandler<AudioMeterEventArgs> MeterValueEvent;
    }

    /// <summary> Gives the samples of its source from the position last set on it. </summary>
    public interface IMediaSeekCorrectorNode : IMediaProcessor, IMediaSeek
    {
    }

    /// <summary> Starts its source again from the beginning when it ends. </summary>
    public interface IMediaLoopNode : IMediaProcessor
    {
    }

    /// <summary> Gives the samples of several streams in the order of their time stamps. </summary>
    public interface IMediaStreamReorder : IDisposable
    {
        bool Init(IEnumerable<IMediaStream> streams);
        void Reset();
        MediaSample ProcessMediaSample(MediaSample sample);
        void Flush();
    }

    public interface IMediaStreamReorderNode : IMediaProcessor
    {
    }

    public interface IMediaSharedSource : IMediaSourcesOperations<IMediaSource>, IName, IDisposable
    {
    }

    public interface IMediaSampleSharing : IMediaProcessor, IMediaSourcesOperations<IMediaSource>
    {
        MediaSample GetSharedMediaSample();
    }

    /// <summary> A sink of a mixer, placed at a position on the mixer's time line. </summary>
    public interface IMediaTimelineSink : IMediaSink
    {
        string Id { get; }
        MediaTime PosOnTimeline { get; }
        bool SetMediaSource(IMediaSource source, MediaTime timeline_pos);
    }

    /// <summary> Mixes the sources added to it on one time line into one audio stream. </summary>
    public interface IMediaMixer : IMediaSource, IMediaSinks<IMediaTimelineSink>
    {
        MediaTime TimelinePos { get; }
        bool ResetTimelinePos();
        IMediaTimelineSink AddSink(IMediaSource source, MediaTime timeline_pos);
        IMediaTimelineSink AddSink(IMediaSource source);
        void DelSink(IMediaSink sink);
    }

    /// <summary> A matrix mixer: on each sync every source gets the sum of the sinks connected to it. </summary>
    public interface IMediaMultiMixer : IMediaSyncSource, IMediaSyncTarget, IDisposable
    {
        IEnumerable<IMediaSink> Sinks { get; }
        IEnumerable<IMediaSource> Sources { get; }
        bool Init(IAudioFormat format, MediaTime sampleDuration);
        IMediaSink AddSink(string id);
        IMediaSource AddSource(string id);
        bool DelSink(IMediaSink sink);
        bool RemoveSource(IMediaSource source);
        void ChangeConnects(IEnumerable<MediaMixerConnect> to_connect, IEnumerable<MediaMixerConnect> to_disconnect);
        void SetConnects(IEnumerable<MediaMixerConnect> connects);
        IEnumerable<MediaMixerConnect> GetConnects();
        MediaMixerConnect GetConnect(IMediaSink sink, IMediaSource source);
    }

    /// <summary> A multi-mixer with one source, which is this mixer itself. </summary>
    public interface IMediaSingleMixer : IMediaSource
    {
        IEnumerable<IMediaSink> Sinks { get; }
        bool IsInitialized { get; }
        bool Init(IAudioFormat format, MediaTime sampleDuration);
        IMediaSink AddSink(string id);
        bool DelSink(IMediaSink sink);
        IEnumerable<MediaMixerConnect> GetConnects();
        MediaMixerConnect GetConnect(IMediaSink sink, IMediaSource source);
        void SetConnects(IEnumerable<MediaMixerSinkConnect> connects);
        void ChangeConnects(IEnumerable<MediaMixerSinkConnect> to_connect, IEnumerable<MediaMixerSinkConnect> to_disconnect);
    }

    /// <summary> Keeps sync: takes the samples of its source on the sync and gives them out at an even pace. </summary>
    public interface IMediaQueueSyncNode : IMediaSyncTarget, IMediaSource, IMediaSink
    {
        void Init(MediaTime queue_size, MediaTime max_queue_size, MediaTime sample_duration);
    }

    /// <summary> Hands the last played sample over to the recording side of an in/out pair. </summary>
    public interface IMediaInOutMixer : IDisposable
    {
        string NodeId { get; }
        MediaSample Dequeue(out bool is_reset);
        void Enqueue(MediaSample smpl);
        void Clear();
    }

    /// <summary> The play and record pins of an in/out node. </summary>
    public interface IMediaInOutMixerNode : IDisposable
    {
        IMediaSink PlaySink { get; }
        IMediaSource PlaySource { get; }
        IMediaSink RecSink { get; }
        IMediaSource RecSource { get; }
    }

    /// <summary> Takes the echo of the played audio out of the recorded audio. </summary>
    public interface IMediaEchoCancelerNode : IMediaInOutMixerNode, IMediaInOutMixer
    {
    }

    /// <summary> Pre-fade listening of an in/out pair. </summary>
    public interface IMediaPflNode : IMediaSource
    {
        void Start();
        void SwitchSilent(MixType mix_type);
        void Stop();
    }

    /// <summary> Records what an in/out pair plays and records into WAV files. </summary>
    public interface IMediaInOutRecorderNode : IMediaInOutMixerNode
    {
        void Reset();
        void SetParams(ConfigIORecorder params_recorder);
    }

    /// <summary> Plays one file to the first sound output. </summary>
    public interface ISimpleMediaPlayer
    {
        void Open(string fileName);
        void Close();
        void Play();
        void Stop();
        void Pause();
        TimeSpan Position { get; set; }
        TimeSpan Duration { get; }
        string Source { get; }
    }
}
