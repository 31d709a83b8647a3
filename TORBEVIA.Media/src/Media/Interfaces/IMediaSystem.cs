using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace TORBEVIA.Media
{
    /// <summary> The media engine: creates readers, renders, captures, nodes and mixers with the factories it holds. </summary>
    public interface IMediaSystem
    {
        IAudioFormat DefaultAudioFormat { get; }

        IMediaBuffer ObtainMediaBuffer(int size_in_bytes);
        IMediaBufferCache CreateMediaBufferCache(string owner_name);

        /// <summary> The infos of all items that the factories of info type T create. </summary>
        IEnumerable<T> GetItemsInfo<T>() where T : IInfo;

        /// <summary> An item of the factory that lists info (the first factory with items for null). </summary>
        U CreateItem<T, U>(T info, ICreatingParams prms = null) where T : IInfo where U : IFactoryType;

        IMediaRender CreateFakeRender(bool isFasterThenRealTime = false, ICreatingParams prms = null);
        IMediaRenderUdp CreateUdpRender(string ip, int port, IPEndPoint send_local_end_point, ICreatingParams prms = null);
        IMediaRenderUdp CreateUdpRender(ICreatingParams prms = null);
        IMediaRender CreateMediaRender(ICreatingParams prms = null);
        IMediaRenderStream CreateStreamRender(ICreatingParams prms = null);

        IMediaMixer CreateMixer(ICreatingParams prms = null);
        IMediaMultiMixer CreateMediaMultiMixer(ICreatingParams prms = null);

        IAudioGainNode CreateAudioGainNode(ICreatingParams prms = null);
        IAudioGainListNode CreateAudioGainListNode(ICreatingParams prms = null);
        IMediaMarksNode CreateMediaMarksNode(ICreatingParams prms = null);
        IMediaBufferNode CreateMediaBufferNode(ICreatingParams prms = null);
        IAudioPackNode CreateAudioPackNode(ICreatingParams prms = null);
        IAudioMeterNode CreateAudioMeterNode(ICreatingParams prms = null);
        IMediaLoopNode CreateMediaLoopNode(ICreatingParams prms = null);

        IMediaFileWriterNode CreateMediaFileWriterNode(IMediaFileWriterInfo writerInfo = null, ICreatingParams prms = null);
        IMediaFileWriterNode CreateFFMpegEncoderWithWriterNode(IAudioFormat targetFormat, string targetExt, ICreatingParams prms = null);
        IStreamProcessorNode CreateDecoderNode(IMediaDecoder decoder, IMediaFormat target_format, ICreatingParams prms = null);
        IStreamProcessorNode CreateEncoderNode(IMediaEncoder encoder, IMediaFormat target_format, ICreatingParams prms = null);
        IMediaDecoder CreateDecoder(MediaDecoderType type = MediaDecoderType.Auto);

        IMediaReader CreateMediaReader(string url, MediaReaderType mrt = MediaReaderType.NAudio, IAudioFormat outStreamFormat = null, ICreatingParams prms = null);
        IMediaReader CreateMediaReaderWithDecoder(string url, MediaReaderType mrt = MediaReaderType.Auto, IAudioFormat outStreamFormat = null, ICreatingParams prms = null);
        IMediaCaptureUdp CreateUdpCapture(ICreatingParams prms = null);

        ISignalogramSource CreateSignalogram(string url, string storePath, uint audioRate, uint channels, ICreatingParams prms = null);
        ISignalogramSource CreateSignalogram(Stream stream, MediaTime duration, string store_path, uint audio_rate, uint channels, ICreatingParams prms = null);
    }
}
