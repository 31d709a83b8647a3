using System;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.Media.Contracts
{
    /// <summary> Pre-listening of media items on the preview output, with the meter of all it plays. </summary>
    public interface IPreviewPlayer : IAudioMeterProvider, IDisposable
    {
        /// <summary> Whether more than one channel may play at once. </summary>
        bool MultiChannelMode { get; set; }

        /// <summary> A channel for the item; it joins the preview output when it is started. </summary>
        IPreviewChannel AddChannel(IMediaItem mediaItem);

        void CloseAllChannels();
    }

    /// <summary> One item on the preview output, with its own meter and seeker. </summary>
    public interface IPreviewChannel : IMediaSource, IMediaSeek, IAudioMeterProvider, IMediaTransport
    {
        event EventHandler ChannelClosed;
        IMediaSeek GetSeeker();
        void Close();
    }
}
