/*
 * A single shared preview player mixes any number of PreviewChannel sources through one chain
 * built in the constructor, in which the render pulls from a meter node that pulls from the mixer.
 * AddChannel creates a channel and subscribes to its StateChanged and ChannelClosed events. A
 * channel entering Start gets a mixer input and starts or resumes the render. Any other state
 * removes that input and, once no input remains, stops or pauses the render. _allChannels holds
 * every open channel, _prevChannels only those currently feeding the mixer, and both are changed
 * inside DbgLock blocks on _prevChannels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Media.Contracts;
using TORBEVIA.Schedule.Types;
using NetHelpers;

// Playback of many media channels
namespace PreviewPlayer
{
    /// <summary>
    /// MEF's Shared policy makes the container hand this one instance to every importer of
    /// IPreviewPlayer.
    /// </summary>
    [Export(typeof(IPreviewPlayer)), PartCreationPolicy(CreationPolicy.Shared)]
    internal class PreviewPlayer : IPreviewPlayer
    {
        private SettingsManager _settingsManager;
        private IDebugLogStream _debugStream;
        private IMediaSystem _mediaSystem;
        private IAudioMeterNode _meterNode;
        private IMediaMixer _mediaMixer;
        private IMediaRender _mediaRender;
        /// <summary>
        /// Obtained here and released in Dispose; the same proxy is given to every channel created
        /// by AddChannel.
        /// </summary>
        private IEventsProxy _eventsProxy = EventsProxy.GetInstance();
        private List<IEventsQueue> _handlersList = new List<IEventsQueue>(2);

        /// <summary>
        /// A channel is in this list only while it is in Start and owns a mixer input in its
        /// TimelineSink.
        /// </summary>
        private List<PreviewChannel> _prevChannels = new List<PreviewChannel>();
        private List<PreviewChannel> _allChannels = new List<PreviewChannel>();

        [ImportingConstructor]
        public PreviewPlayer(IMediaSystem mediaSystem, IDebugLog debugLog, SettingsManager settingsManager)
        {
            if ((_mediaSystem = mediaSystem) == null || debugLog == null)
                throw new ArgumentNullException();
            
            // Part info
            Name = GetType().Name;
            Id = string.Format("{0}-{1}", Name, Guid.NewGuid());
            _debugStream = debugLog.GetStream(Name);
            _mediaMixer = mediaSystem.CreateMixer(null);

            // VU meter
            _meterNode = mediaSystem.CreateAudioMeterNode(null);
            // Because the meter node sits after the mixer, its readings describe the mixed output
            // of all playing channels.
            _meterNode.SetMediaSource(_mediaMixer);

            // Render
            _mediaRender = mediaSystem.CreateMediaRender(null);
            _mediaRender.SetMediaSource(_meterNode);

            _settingsManager = settingsManager;
        } // PreviewPlayer

        /// <summary>
        /// When false, AddChannel refuses a new channel only while some channel is actually feeding
        /// the mixer, so a second channel can still be added while the first is paused or idle.
        /// </summary>
        public bool MultiChannelMode { get; set; }

        #region IPreviewPlayer

        public IPreviewChannel AddChannel(IMediaItem mediaItem)
        {
            if (!MultiChannelMode)
                using (new DbgLock(_prevChannels))
                {
                    if (_prevChannels.Count > 0) throw new NotSupportedException();
                }

            // No creation params are passed, so every channel made here has an empty Name.
            // Handlers are attached before the channel can be started, so its first Start is
            // always seen.
            var previewChannel = new PreviewChannel(mediaItem, _mediaSystem, _eventsProxy, _settingsManager);
            previewChannel.StateChanged += PreviewChannelStateChanged;
            previewChannel.ChannelClosed += PreviewChannelClosed;
            using (new DbgLock(_prevChannels))
                _allChannels.Add(previewChannel);
            return previewChannel;
        }
        
        private void PreviewChannelStateChanged(object sender, MediaTransportState e)
        {
            var pc = (PreviewChannel)sender;
            // Pause, Idle and Invalid all lead to removal from the mixer.
            switch (e)
            {
                case MediaTransportState.Start:
                    AddChannelToMixer(pc);
                    return;
                default:
                    RemoveChannelToMixer(pc, e); 
                    return;
            }
        }

        private void AddChannelToMixer(PreviewChannel channel)
        {
            using (new DbgLock(_prevChannels))
            {
                // Создание входа микшера и подключение источника
                channel.TimelineSink = _mediaMixer.AddSink(channel);
                _prevChannels.Add(channel);

                // Было отключение при всех паузных каналах
                if (!_mediaRender.Start()) _mediaRender.Continue();
            }
        }

        /// <summary>
        /// Returns at once for a channel that is not attached, so repeated calls are harmless; a
        /// disposed channel can reach here three times. The render changes only when the last
        /// attached channel leaves. For example, with two channels playing and one paused, the
        /// render keeps running; pausing the second then pauses the render. Idle or Invalid stops
        /// it instead. The sink's source is cleared only for Idle or Pause, while the sink is
        /// deleted in every case.
        /// </summary>
        private void RemoveChannelToMixer(PreviewChannel channel, MediaTransportState state)
        {
            using (new DbgLock(_prevChannels))
            {
                // Канал не подключен
                if (!_prevChannels.Contains(channel)) return;

                _prevChannels.Remove(channel);
                if (_prevChannels.Count == 0)
                {
                    switch (state)
                    {
                        case MediaTransportState.Idle:
                        case MediaTransportState.Invalid: _mediaRender.Stop(); break;
                        case MediaTransportState.Pause: _mediaRender.Pause(); break;
                    }
                }

                // Отключение входа микшера от источника
                if (state == MediaTransportState.Idle || state == MediaTransportState.Pause)
                    channel.TimelineSink.SetMediaSource(null);

                // Закрытие входа микшера
                _mediaMixer.DelSink(channel.TimelineSink);
            }
        }

        /// <summary>
        /// After detaching, both handlers are removed so the player keeps no reference to the
        /// closed channel.
        /// </summary>
        private void PreviewChannelClosed(object sender, EventArgs e)
        {
            var pc = (PreviewChannel)sender;
            RemoveChannelToMixer(pc, MediaTransportState.Invalid);
            using (new DbgLock(_prevChannels))
                _allChannels.Remove(pc);
            pc.StateChanged -= PreviewChannelStateChanged;
            pc.ChannelClosed -= PreviewChannelClosed;
        }

        /// <summary>
        /// Render stop and list snapshot happen under the lock, but channels are disposed outside
        /// it. Each Dispose raises ChannelClosed, and PreviewChannelClosed then finds the channel
        /// already gone from both lists.
        /// </summary>
        public void CloseAllChannels()
        {
            PreviewChannel[] tmpPreviewChannels;
            using (new DbgLock(_prevChannels))
            {
                // Если генератор запущен, все "зависшие" предпросмотры остаются живыми 
                // и проигрывают только после CloseAllChannels
                _mediaRender.Stop();

                tmpPreviewChannels = _allChannels.ToArray();
                _allChannels.Clear();
            }

            foreach (var channel in tmpPreviewChannels)
            {
                RemoveChannelToMixer(channel, MediaTransportState.Invalid);
                channel.Dispose();
            }
        }

        #endregion

        #region IAudioMeterProvider

        /// <summary>
        /// The player subscribes to its meter node only while it has at least one handler, as each
        /// channel does for its own node.
        /// </summary>
        public event EventHandler<AudioMeterEventArgs> MeterValueEvent
        {
            add
            {
                if (_handlersList.Count == 0)
                    _meterNode.MeterValueEvent += MeterEventHandler;
                _eventsProxy.AddReferenceHandler(ref _handlersList, value, (int)AudioChannel.Right);
            }
            remove
            {
                _eventsProxy.RemoveReferenceHandler(_handlersList, value);
                if (_handlersList.Count == 0)
                    _meterNode.MeterValueEvent -= MeterEventHandler;
            }
        }
        private void MeterEventHandler(object sender, AudioMeterEventArgs ea)
        {
            _eventsProxy.CallReferenceHandlers(_handlersList, sender, ea);
        }

        #endregion

        public IAudioIndicatorSettings IndicatorDefaultSettings { get { throw new NotSupportedException(); } }

        // Идентификаторы во всех классах не должны изменяться
        public string Id { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }

        private bool _isDisposed;
        public void Dispose()
        {
            if (_isDisposed) return;
            _isDisposed = true;

            // Walks backwards because each removal through the event accessor shrinks
            // _handlersList; removing the last one also unsubscribes from the meter node.
            for (int i = _handlersList.Count - 1; i >= 0; i--)
                MeterValueEvent -= _handlersList[i].Handler as EventHandler<AudioMeterEventArgs>;
            EventsProxy.ReleaseInstance();

            if (_mediaRender != null)
                (_mediaRender as IDisposable).Dispose();

        }
    }
}
