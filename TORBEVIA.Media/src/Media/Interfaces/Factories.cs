using System;
using System.Collections.Generic;

namespace TORBEVIA.Media
{
    /// <summary> Describes one item a factory can create; the media system keys its factories by the info type. </summary>
    public interface IInfo
    {
        string Id { get; }
        string Name { get; }
        string Description { get; }
    }

    /// <summary> What a component is created with: the runtime id it takes as its name. </summary>
    public interface ICreatingParams
    {
        string RuntimeId { get; }
    }

    public interface IRefCounted
    {
        void AddRef();

        /// <summary> Returns true when the count reaches zero. </summary>
        bool Release();
    }

    /// <summary> An object that a media factory creates. </summary>
    public interface IFactoryType : IDisposable
    {
    }

    /// <summary> A media factory as the media system holds it: it gets the system and tells what it creates. </summary>
    public interface IFactoryBase
    {
        void SetMediaSystem(IMediaSystem media_system);

        System.Collections.IEnumerable GetItemsInfo();
    }

    public interface IFactoryBase<TInfo, TItem> : IFactoryBase
        where TInfo : IInfo
        where TItem : IFactoryType
    {
        new IEnumerable<TInfo> GetItemsInfo();

        TItem CreateItem(TInfo info, ICreatingParams prms);
    }

    public interface IMediaFileReaderInfo : IInfo
    {
    }

    public interface IMediaRenderInfo : IInfo
    {
    }

    public interface IMediaCaptureInfo : IInfo
    {
    }

    public interface IMediaFileWriterInfo : IInfo
    {
        IMediaFileInfo FileInfo { get; }
        IEnumerable<IMediaFormatInfo> Formats { get; }
    }

    public interface IMediaEncoderInfo : IInfo
    {
    }

    public interface IMediaDecoderInfo : IInfo
    {
    }

    public interface IAudioResamplerInfo : IInfo
    {
    }

    public interface IMediaFileFactory : IFactoryBase<IMediaFileReaderInfo, IMediaReader>
    {
    }

    public interface IMediaRenderFactory : IFactoryBase<IMediaRenderInfo, IMediaRender>
    {
    }

    public interface IMediaCaptureFactory : IFactoryBase<IMediaCaptureInfo, IMediaCapture>
    {
    }

    public interface IMediaFileWriterFactory : IFactoryBase<IMediaFileWriterInfo, IMediaFileWriter>
    {
    }

    public interface IMediaEncoderFactory : IFactoryBase<IMediaEncoderInfo, IMediaEncoder>
    {
    }

    public interface IMediaDecoderFactory : IFactoryBase<IMediaDecoderInfo, IMediaDecoder>
    {
    }

    public interface IAudioResamplerFactory : IFactoryBase<IAudioResamplerInfo, IAudioResampler>
    {
    }
}
