/*
 * Each instance turns one media item into a preview source that can be started, paused, stopped
 * and seeked. The constructor builds a complete audio source for the item and puts an audio meter
 * node in front of it. Samples, streams, seeking and meter readings are all taken from that node.
 * The transport state (Idle, Start, Pause, Invalid) decides whether GetMediaSample hands out
 * samples, and every change raises StateChanged, which PreviewPlayer uses to attach the channel to
 * its mixer or detach it. Dispose releases the meter subscribers and the node, moves the channel
 * to Invalid and then raises ChannelClosed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;

using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Media.Contracts;
using TORBEVIA.Schedule.Types;
using NetHelpers;

namespace PreviewPlayer
{
    internal class PreviewChannel : IPreviewChannel
    {
        /// <summary>
        /// Set by PreviewPlayer when the channel gets a mixer input, so that the input can be
        /// disconnected and deleted later; the channel itself never reads it.
        /// </summary>
        public IMediaTimelineSink TimelineSink;
        /// <summary>
        /// The only stored link to the media chain: the created source is held only by this node,
        /// and GetMediaSample, Streams and GetSeeker all delegate to it.
        /// </summary>
        private IAudioMeterNode _meterNode;

        private IEventsProxy _eventProxy;
        /// <summary>
        /// Subscribers to MeterValueEvent, kept through the events proxy; while this list is empty
        /// the channel is not subscribed to the node's own event.
        /// </summary>
        private List<IEventsQueue> _handlersList = new List<IEventsQueue>();

        public PreviewChannel(IMediaItem mediaItem, IMediaSystem mediaSystem, IEventsProxy eventProxy, SettingsManager settingsManager, ICreatingParams prms = null)
        {
            // The proxy is stored inside the condition, so a null mediaItem, mediaSystem or
            // eventProxy throws ArgumentNullException with no parameter name.
            if (mediaItem == null || mediaSystem == null || (_eventProxy = eventProxy) == null)
                throw new ArgumentNullException();

            IMediaSource source = mediaSystem.CreateCompleteSource(mediaItem, settingsManager.D2SettingsInstance.AudioRate, settingsManager.HardcodedSettingsInstance.AudioChannels);

            // VU meter
            _meterNode = mediaSystem.CreateAudioMeterNode(null);
            // The meter divider is one tick of a 1/25 sampling period.
            _meterNode.Divider = new MediaTime(1, new Fractional((uint)1, (uint)25));
            _meterNode.SetMediaSource(source);

            // Without creation params Name is empty, and Id then looks like "-" followed by a
            // fresh GUID, so two channels with the same name still get distinct ids.
            Name = (prms != null) ? prms.RuntimeId : string.Empty;
            Id = string.Format("{0}-{1}", Name, Guid.NewGuid());
        }

        #region IPreviewChannel

        /// <summary>
        /// Repeated calls are harmless because Dispose returns at once once _isDisposed is set.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        private EventHandler _channelClosed;
        public event EventHandler ChannelClosed
        {
            // Lock-free subscribe: the new combined delegate is stored only if the field still
            // holds the value that was read; if another thread changed it, CompareExchange returns
            // that newer value and the loop retries with it.
            add
            {
                var handler2 = this._channelClosed;
                EventHandler prevHandler;
                do
                {
                    prevHandler = handler2;
                    var newHandler = (EventHandler)Delegate.Combine(prevHandler, value);
                    handler2 = Interlocked.CompareExchange(ref this._channelClosed, newHandler, prevHandler);
                }
                while (handler2 != prevHandler);
            }
            remove
            {
                var handler2 = this._channelClosed;
                EventHandler prevHandler;
                do
                {
                    prevHandler = handler2;
                    var newHandler = (EventHandler)Delegate.Remove(prevHandler, value);
                    handler2 = Interlocked.CompareExchange(ref this._channelClosed, newHandler, prevHandler);
                } while (handler2 != prevHandler);
            }
        }
        private void OnChannelClosed()
        {
            if (_channelClosed != null)
                _channelClosed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returning the channel itself routes seeks through the Position setter below, which
        /// pauses a playing channel around the jump.
        /// </summary>
        IMediaSeek IPreviewChannel.GetSeeker()
        {
            return this;
        }

        #endregion

        #region IMediaSeek

        MediaTime IMediaSeek.Position
        {
            get
            {
                // When the meter node has no seeker, both Position and Duration read as a default
                // MediaTime and setting Position does nothing.
                var seeker = ((IMediaSource)this).GetSeeker();
                return (seeker != null) ? seeker.Position : new MediaTime();
            }
            set
            {
                var seeker = ((IMediaSource)this).GetSeeker();
                if (seeker == null)
                    return;

                // Подгоняем величину скачка к дискретности медийного потока
                var duration = seeker.Duration;
                var durationFractional = duration.SamplingPeriod;
                var posTime = value;
                // A target given in another sampling period is rounded to the nearest tick of the
                // duration's period before it is compared or applied.
                if (posTime.SamplingPeriod != durationFractional)
                    posTime.ChangeSampleDuration(durationFractional, Fractional.RoundType.Nearest);
                // A target equal to the duration is ignored, so the position is not moved to the
                // very end.
                if (duration == posTime)
                    return;

                // Pause returns true only when the channel was in Start. That pause raises
                // StateChanged and takes the channel out of the player's mixer, and the Start
                // after the seek adds it back. Idle or paused channels seek without changing
                // state.
                var isPlaying = Pause();
                seeker.Position = posTime;
                if (isPlaying)
                    Start();
            }
        }

        MediaTime IMediaSeek.Duration
        {
            get
            {
                var seeker = ((IMediaSource)this).GetSeeker();
                return (seeker != null) ? seeker.Duration : new MediaTime();
            }
        }

        #endregion

        #region IMediaSource

        MediaSample IMediaSource.GetMediaSample(IMediaSampleContext context)
        {
            // Если канал неактивен (Idle), то ничего не подаётся (с учётом Pause)
            if (State != MediaTransportState.Start)
                return MediaSample.InvalidValue;
            
            // An invalid sample from the node moves the channel to Invalid. Its handlers see this,
            // and Start and Pause refuse to leave Invalid afterwards.
            var s = ((IMediaSource)_meterNode).GetMediaSample(context);
            if (!s.IsValid())
                State = MediaTransportState.Invalid;
            return s;
        }

        IEnumerable<IMediaStream> IMediaSource.Streams { get { return ((IMediaSource)_meterNode).Streams; } }

        IMediaSeek IMediaSource.GetSeeker()
        {
            return ((IMediaSource)_meterNode).GetSeeker();
        }

        #endregion

        #region IAudioMeterProvider

        /// <summary>
        /// The channel subscribes to the node's event only when the first handler arrives, and
        /// unsubscribes once the proxy has removed the last one. The list is passed by ref, so the
        /// proxy may replace it.
        /// </summary>
        public event EventHandler<AudioMeterEventArgs> MeterValueEvent
        {
            add
            {
                if (_handlersList.Count == 0)
                    _meterNode.MeterValueEvent += MeterEventHandler;
                _eventProxy.AddReferenceHandler(ref _handlersList, value, (int)AudioChannel.Right);
            }
            remove
            {
                _eventProxy.RemoveReferenceHandler(_handlersList, value);
                if (_handlersList.Count == 0)
                    _meterNode.MeterValueEvent -= MeterEventHandler;
            }
        }
        /// <summary>
        /// Fans each node reading out to every handler registered through the proxy.
        /// </summary>
        private void MeterEventHandler(object sender, AudioMeterEventArgs ea)
        {
            _eventProxy.CallReferenceHandlers(_handlersList, sender, ea);
        }

        #endregion

        /// <summary>
        /// Every read throws, so callers must not rely on default indicator settings from a
        /// channel.
        /// </summary>
        public IAudioIndicatorSettings IndicatorDefaultSettings { get { throw new NotSupportedException(); } }

        // Идентификаторы во всех классах не должны изменяться
        public string Id { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }

        /// <summary>
        /// Allowed transitions: Start from Idle or Pause, Stop to Idle from Start or Pause, Pause
        /// only from Start. Any other request returns false and raises nothing.
        /// </summary>
        public bool Start()
        {
            if ((State != MediaTransportState.Idle) && (State != MediaTransportState.Pause))
                return false;
            State = MediaTransportState.Start;
            return true;
        }

        public bool Stop()
        {
            if ((State != MediaTransportState.Start) && (State != MediaTransportState.Pause))
                return false;
            State = MediaTransportState.Idle;
            return true;
        }

        public bool Pause()
        {
            if (State != MediaTransportState.Start)
                return false;
            State = MediaTransportState.Pause;
            return true;
        }

        private MediaTransportState _state;
        public MediaTransportState State
        {
            get { return _state; }
            // StateChanged fires only on a real change, so setting Invalid again, as Dispose may
            // do, notifies no one a second time.
            private set
            {
                if (_state != value)
                {
                    _state = value;
                    OnStateChanged(value);
                }
            }
        }

        private EventHandler<MediaTransportState> _stateChanged;
        public event EventHandler<MediaTransportState> StateChanged
        {
            add
            {
                var handler2 = this._stateChanged;
                EventHandler<MediaTransportState> prevHandler;
                do
                {
                    prevHandler = handler2;
                    var newHandler = (EventHandler<MediaTransportState>)Delegate.Combine(prevHandler, value);
                    handler2 = Interlocked.CompareExchange(ref this._stateChanged, newHandler, prevHandler);
                }
                while (handler2 != prevHandler);
            }
            remove
            {
                var handler2 = this._stateChanged;
                EventHandler<MediaTransportState> prevHandler;
                do
                {
                    prevHandler = handler2;
                    var newHandler = (EventHandler<MediaTransportState>)Delegate.Remove(prevHandler, value);
                    handler2 = Interlocked.CompareExchange(ref this._stateChanged, newHandler, prevHandler);
                } while (handler2 != prevHandler);
            }
        }
        private void OnStateChanged(MediaTransportState mState)
        {
            if (_stateChanged != null)
                _stateChanged(this, mState);
        }

        private string _toStringVal;
        /// <summary>
        /// Формирует текстовое представление объекта
        /// </summary>
        /// <returns>Текстовое представление</returns>
        public override string ToString()
        {
            // With an empty Name the format gives "PreviewChannel.", and TrimEnd turns it into
            // "PreviewChannel". That text is non-empty, so it is cached and later Name changes are
            // not reflected.
            if (String.IsNullOrEmpty(_toStringVal))
                return _toStringVal = string.Format("{0}.{1}", GetType().Name, Name).TrimEnd('.');

            return _toStringVal;
        }

        private bool _isDisposed;
        public void Dispose()
        {
            if (_isDisposed) return;
            _isDisposed = true;

            // Each removal goes through the MeterValueEvent remove accessor and shrinks
            // _handlersList, so the list is copied first; the last removal also unsubscribes from
            // the node.
            var tmpArr = _handlersList.ToArray();
            foreach (var item in tmpArr)
                MeterValueEvent -= item.Handler as EventHandler<AudioMeterEventArgs>;

            if (_meterNode != null)  (_meterNode as IDisposable).Dispose();

            // Order matters: Invalid is raised while StateChanged handlers are still attached, so
            // the player detaches the channel from its mixer. Only then are those handlers dropped
            // and ChannelClosed raised, letting the player forget the channel before that event is
            // cleared too.
            State = MediaTransportState.Invalid;
            _stateChanged = null;
            OnChannelClosed();
            _channelClosed = null;
        }
    }
}
