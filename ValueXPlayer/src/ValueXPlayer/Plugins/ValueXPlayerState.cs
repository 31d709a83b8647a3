/*
 * Receives notifications from a remote player through the event server, keeps a chain of at most
 * RequireElementCount items, matches those items to blocks of today's schedule, and forwards queue
 * and progress events to a configured receiver variable. ValueXPlayer is the event endpoint:
 * OnEvent sends PARAMS notifications to the playing and mode state, and PROGRESS notifications to
 * the chain update. A matching host disconnection clears the receiver and marks the state as
 * NoConnection. XPlayerItemEvent holds one item's ID, block file name and positions, and saves
 * itself as a schedule item. ValueXPlayerHandler loads, searches and disposes
 * ValueXPlayer.Schedule through the main thread's SynchronizationContext. Schedule.BadSchedule is
 * stored when no schedule folder matches, and it stops further searches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using D23API;
using Solrovan;
using Solrovan.AirSchedule;
using Solrovan.Events;
using Solrovan.Plugins;
using D3API.Common;
using D3API.Common.ValueContainer;

namespace ValueXPlayer.Plugins
{
    /// <summary>
    /// Класс, содержащий информацию об XPlayer-е.
    /// </summary>
    public class XPlayerItemEvent : IEquatable<IValueContainer>
    {
        /// <summary>
        /// ValidateValueContainer accepts a container whose name is exactly this, or one whose name
        /// starts with Constants.ElemProperty.
        /// </summary>
        const string _nodeName = "XPlayerItemEvent";
        const string _idProperty = "ID";
        const string _blockFileNameProperty = "BLK_FILE_NAME";
        const string _blockFileNameToSave = "FileName";

        /// <summary>
        /// Incoming containers are read with the upper-case forms of these two names, while
        /// SaveAsScheduleItem writes them in this case under FONO_STRING_INFO.
        /// </summary>
        const string _nameProperty = "Name";
        const string _artistProperty = "Artist";
        const string _mediaTypeFromEvent = "ELEM_TYPE";
        const string _mediaTypeToSave = "Type";
        const string _fonoInfo = "FONO_INFO";
        const string _fonoStringInfo = "FONO_STRING_INFO";


        const string _statusProperty = "Status";

        const string _progressStateProperty = "State";
        /// <summary>
        /// SIZE_S10 and POS_S10 are integer readings that CalculateProgressPosition divides by 10;
        /// StartPos and Position are the names used in the outgoing progress event.
        /// </summary>
        const string _startPositionProperty = "SIZE_S10";
        const string _startPositionPropertyForProgress = "StartPos";
        const string _positionProperty = "POS_S10";
        const string _positionPropertyForProgress = "Position";

        /// <summary>
        /// ID and BlockFileName together identify an item; Equals compares only these two against
        /// an incoming container.
        /// </summary>
        public uint ID;
        public string BlockFileName;
        /// <summary>
        /// Cache filled on the first read of ShortBlockFileName.
        /// </summary>
        string _shortBlockFileName;
        /// <summary>
        /// MediaElem and ScheduleBlock are set when the item is matched to today's schedule;
        /// IsFound is true only when both are non-null.
        /// </summary>
        public IMediaElem MediaElem;
        public string Name;
        public string Artist;
        public uint MediaType;
        public IScheduleBlock ScheduleBlock;
        public XPlayerItemState Status;

        public float StartPosition;
        /// <summary>
        /// Set by the Position setter on any real change and cleared by SendEventWithProgressToAll
        /// once a progress event for the item has been sent.
        /// </summary>
        public bool ProgressIsChanged;
        
        float _position;

        /// <summary>
        /// When the container fails validation, every field keeps its default value; a property
        /// missing from a valid container also leaves its field unchanged.
        /// </summary>
        public XPlayerItemEvent(IValueContainer src)
        {
            if (ValidateValueContainer(src))
            {
                src.TryGetValue(ref ID, _idProperty);
                src.TryGetValue(ref BlockFileName, _blockFileNameProperty);
                // This sets both StartPosition and Position, so a new item whose computed position
                // is non-zero starts with ProgressIsChanged true.
                CalculateProgressPosition(src);
                src.TryGetValue(ref Name, _nameProperty.ToUpper());
                src.TryGetValue(ref Artist, _artistProperty.ToUpper());
                src.TryGetValue(ref MediaType, _mediaTypeFromEvent);
            }
        }

        /// <summary>
        /// Builds a matched item from a schedule element. Position starts equal to StartPosition,
        /// so ProgressState is Stopped and Status stays UNKNOWN. For example, a Playtime of 441000
        /// at a SamplingFrequency of 44100 gives 10 for both. Name, Artist and MediaType are not
        /// set here.
        /// </summary>
        public XPlayerItemEvent(IMediaElem mediaElem, IScheduleBlock scheduleBlock)
        {
            ID = mediaElem.IdInScheduleBlock;
            BlockFileName = scheduleBlock.FileName;
            StartPosition = Position = (float)mediaElem.CurrentMarkup.Playtime / (float)mediaElem.CurrentMarkup.SamplingFrequency;
            MediaElem = mediaElem;
            ScheduleBlock = scheduleBlock;
        }

        /// <summary>
        /// Drops the directory and the extension and upper-cases the rest, so
        /// "C:\blocks\morning.blk" becomes "MORNING". This makes chain items and schedule blocks
        /// comparable regardless of path and letter case. A null or empty result is returned
        /// without upper-casing.
        /// </summary>
        public static string ExtractShortBlockFileName(string fullPath)
        {
            string shortBlockFileName = System.IO.Path.GetFileNameWithoutExtension(fullPath);

            if (!string.IsNullOrEmpty(shortBlockFileName))
            {
                shortBlockFileName = shortBlockFileName.ToUpper();
            }

            return shortBlockFileName;
        }

        /// <summary>
        /// The value is recomputed only while the cache is empty, so a change to BlockFileName
        /// after a non-empty result has been cached is not picked up.
        /// </summary>
        public string ShortBlockFileName
        {
            get
            {
                if (string.IsNullOrEmpty(_shortBlockFileName))
                {
                    _shortBlockFileName = ExtractShortBlockFileName(BlockFileName);
                }
                return _shortBlockFileName;
            }
        }

        public bool IsFound
        {
            get
            {
                return MediaElem != null && ScheduleBlock != null;
            }
        }

        /// <summary>
        /// Returns Running whenever Position differs from StartPosition, and Stopped otherwise;
        /// Idle comes only from GetEmptyProgressEvent.
        /// </summary>
        public ETimerState ProgressState
        {
            get
            {
                if (StartPosition != Position)
                {
                    return ETimerState.Running;
                }
                else
                {
                    return ETimerState.Stopped;
                }

            }
        }

        public float Position
        {
            get
            {
                return _position;
            }
            set
            {
                // Assigning the value it already holds leaves ProgressIsChanged untouched, so an
                // unchanged position produces no progress event on the fast path.
                if (_position != value)
                {
                    _position = value;
                    ProgressIsChanged = true;
                }
            }
        }

        /// <summary>
        /// Each reading is applied only if it is present. POS_S10 is subtracted from the current
        /// StartPosition, so a notification carrying only POS_S10 measures from the previous start.
        /// A notification carrying only SIZE_S10 resets Position to the new start.
        /// </summary>
        public void CalculateProgressPosition(IValueContainer valueContainer)
        {
            uint tmpStartPosition = 0;
            if (valueContainer.TryGetValue(ref tmpStartPosition, _startPositionProperty))
            {
                Position = StartPosition = ((float)tmpStartPosition) / 10;
            }

            uint tmpMediaPosition = 0;
            if (valueContainer.TryGetValue(ref tmpMediaPosition, _positionProperty))
            {
                // Example: SIZE_S10 = 1200 and POS_S10 = 300 give StartPosition 120 and Position
                // 120 - 30 = 90.
                Position = StartPosition - ((float)tmpMediaPosition) / 10;
            }
        }

        /// <summary>
        /// Used for an item that already matches the incoming container by ID and block. Status
        /// becomes PLAYING once the position has moved away from the start, and UNKNOWN otherwise.
        /// The method returns true only when Status flips, so a movement that keeps it PLAYING
        /// returns false.
        /// </summary>
        public bool TryStateChanged(IValueContainer container)
        {
            bool isChanged = false;

            CalculateProgressPosition(container);

            XPlayerItemState tmpStatus = (StartPosition == Position) ? XPlayerItemState.UNKNOWN : XPlayerItemState.PLAYING;
            if (Status != tmpStatus)
            {
                Status = tmpStatus;
                isChanged = true;
            }

            return isChanged;
        }

        /// <summary>
        /// A new event is built on each read; SendEventWithProgress disposes it after sending.
        /// </summary>
        public IEvent ProgressEvent
        {
            get
            {
                IEvent ret = EventManager.CreateFentetorEvent();

                ret.SetValue(_positionPropertyForProgress, Position);
                ret.SetValue(_startPositionPropertyForProgress, StartPosition);
                ret.SetValue(_progressStateProperty, ProgressState.ToString());

                return ret;
            }
        }

        /// <summary>
        /// Zero positions with the Idle state; SendEventWithEmptySchedule sends one for each slot
        /// to reset the receiver's progress display.
        /// </summary>
        public static IEvent GetEmptyProgressEvent()
        {
            IEvent ret = EventManager.CreateFentetorEvent();

            ret.SetValue(_positionPropertyForProgress, 0f);
            ret.SetValue(_startPositionPropertyForProgress, 0f);
            ret.SetValue(_progressStateProperty, ETimerState.Idle.ToString());

            return ret;
        }

        private static bool ValidateValueContainer(IValueContainer src)
        {
            return src != null && (src.ContainerName == _nodeName || src.ContainerName.StartsWith(Constants.ElemProperty));
        }

        #region Equals

        /// <summary>
        /// Built once for the type and shared by every SaveAsScheduleItem call.
        /// </summary>
        private static ISerializeOptions _serializeOptions = GetSerializeOptions();

        /// <summary>
        /// A missing ID loads as 0 and a missing block name loads as an empty string. The string
        /// comparison is exact and case-sensitive. Status and positions do not take part in the
        /// comparison.
        /// </summary>
        public bool Equals(IValueContainer other)
        {
            bool ret = false;
            if (!ValidateValueContainer(other))
            {
                return ret;
            }

            if (ID == other.Load(_idProperty, 0u) &&
                    BlockFileName == other.Load(_blockFileNameProperty, string.Empty))
            {
                ret = true;
            }

            return ret;
        }

        #region Serialize Handlers
        /// <summary>
        /// Получение настроек сериализации для класса-оболочки <see cref="XPlayerItemEvent"/>
        /// </summary>
        public static ISerializeOptions GetSerializeOptions()
        {
            return new ScheduleSerializeOptions()
            {
                PElemSaveSubjectText = true, // save elem subject texts
                PElemSaveCalculatedFields = true, // save elem calculated fields
                SaveBlockCalculatedFields = true, // save schedule block calculated fields
                BlkSaveFileName = true, // save schedule block FileName property value
                SaveGainlist = false, // not save gain list
                SaveRMT = false, // not save rmt
                SaveChildren = false, // not save block children
            };
        }

        /// <summary>
        /// Writes Status, then an Elem node, then a Block node only when the item has been matched.
        /// An unmatched item writes FONO_INFO with MediaType, Artist and Name, so the receiver
        /// still gets the data that came with the notification.
        /// </summary>
        public void SaveAsScheduleItem(IValueContainer currentNode)
        {
            if (currentNode == null)
            {
                throw new ArgumentNullException("currentNode argument of method SaveAsScheduleItem cannot be a null");
            }

            // Status is written as the enum member name, for example "PLAYING".
            currentNode.SetValue(_statusProperty, Status.ToString());

            // _elem
            IValueContainer currentElemNode = currentNode.CreateNode("Elem");

            if (MediaElem != null)
            {
                MediaElem.SaveTo(currentElemNode, _serializeOptions);
            }
            else
            {
                IValueContainer fonoInfo = currentElemNode.CreateNode(_fonoInfo);
                fonoInfo.SetValue(_mediaTypeToSave, MediaType);
                IValueContainer fonoStringInfo = fonoInfo.CreateNode(_fonoStringInfo);
                fonoStringInfo.SetValue(_artistProperty, Artist);
                fonoStringInfo.SetValue(_nameProperty, Name);
            }


            // _block
            if (ScheduleBlock != null)
            {
                IValueContainer currentBlockNode = currentNode.CreateNode("Block");
                ScheduleBlock.SaveTo(currentBlockNode, _serializeOptions);
            }
        }
        #endregion
        #endregion
    }

    public class ValueXPlayer : IEventEndPoint, IDisposable
    {
        private const string _modeProperty = "MODE";
        private const string _playingProperty = "PLAYING";
        private const string _hostNameProperty = "HOST_NAME";
        private const string _hostDisconnectedProperty = "HOST_DISCONNECTED";

        /// <summary>
        /// Event уведомляет что состояние XPlayer-а было изменено.
        /// </summary>
        public event Action<string, ValueXPlayerState> XPlayerStateChanged;

        /// <summary>
        /// One shared instance is passed to every XPlayerStateChanged handler and is mutated in
        /// place, so handlers see later changes to it.
        /// </summary>
        public readonly ValueXPlayerState XPlayerState = new ValueXPlayerState();

        public readonly ValueXPlayerConfiguration _valueXPlayerConfiguration;
        /// <summary>
        /// Rebuilt from progress notifications, and extended by FindBlocksInScheduleCallBack up to
        /// RequireElementCount on the main-thread context.
        /// </summary>
        public readonly List<XPlayerItemEvent> PlayerChain;
        public readonly IEventServerConnection _eventServerConnection;
        /// <summary>
        /// Null until the first search, and Schedule.BadSchedule when no folder matched; the
        /// handler assigns and disposes it on the main-thread context.
        /// </summary>
        public ISchedule Schedule;


        private readonly ValueXPlayerHandler _valueXPlayerHandler;

        // Для обновления времени подписки на XPlayer-а.
        private IEvent[] _renewSubscribeEvents;
        private IEvent _emptyEvent;

        /// <summary>
        /// Checked by OnEvent and by the block search loops, so that both stop once Dispose has
        /// started.
        /// </summary>
        internal bool _disposed;

        /// <summary>
        /// Используется только для юнит-тестов.
        /// </summary>
        internal bool DisposeAsync = true;

        /// <summary>
        /// Создает экземпляр <see cref="ValueXPlayer"/>
        /// </summary>
        public ValueXPlayer(ValueXPlayerConfiguration configuration, ValueXPlayerHandler handler)
        {
            // The configuration is checked first because the chain capacity and both subscriptions
            // read it; the handler is checked only after the connection and subscriptions are
            // made.
            if ((_valueXPlayerConfiguration = configuration) == null)
            {
                throw new ArgumentNullException("ValueXPlayerConfiguration can not be a null");
            }

            PlayerChain = new List<XPlayerItemEvent>(_valueXPlayerConfiguration.RequireElementCount);

            _eventServerConnection = EventManager.Connect(this, "ValueXPlayerThread");
            _eventServerConnection.Subscribe(Constants.NotifyProperty, Constants.NotifyProperty, _valueXPlayerConfiguration.EventSender, _valueXPlayerConfiguration.EventSenderHost);
            // Host disconnection events are subscribed with the second and third arguments passed
            // as null, unlike the NOTIFY subscription, which names the configured sender and host.
            _eventServerConnection.Subscribe(_hostDisconnectedProperty, null, null);

            if ((_valueXPlayerHandler = handler) == null)
            {
                throw new ArgumentNullException("ValueXPlayerHandler can not be a null");
            }
        }

        /// <summary>
        /// Handlers receive the configuration UID together with the shared XPlayerState.
        /// </summary>
        private void RaiseXPlayerStateChanged()
        {
            if (XPlayerStateChanged != null)
            {
                XPlayerStateChanged(_valueXPlayerConfiguration.UID, XPlayerState);
            }
        }

        #region IEventEndPoint Members

        public string EventEndPointName
        {
            get { return _valueXPlayerConfiguration.EndpointName; }
        }

        public string EventSender
        {
            get { return _valueXPlayerConfiguration.EventSender; }
        }

        #region RenewSubsribeHadler
        /// <summary>
        /// Обработчик события на обновление подписки на XPlayer-a
        /// </summary>
        public void RenewSubsribeHadler(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Two ASK_NOTIFY requests, one for Constants.ParamsProperty and one for
            // Constants.ProgressProperty, are built on the first tick and reused on every later
            // tick. Each asks the configured sender to notify this endpoint for
            // Constants.SubscribeDuration.
            if (_renewSubscribeEvents == null)
            {
                _renewSubscribeEvents = new IEvent[2];
                string[] notifyNames = new string[] { Constants.ParamsProperty, Constants.ProgressProperty };
                for (int i = 0; i < _renewSubscribeEvents.Length; i++)
                {
                    IEvent evt = EventManager.CreateFentetorEvent();
                    evt.Type = "ASK_NOTIFY";
                    evt.Receiver = _valueXPlayerConfiguration.EventSenderFullAddress;
                    evt.Sender = _valueXPlayerConfiguration.EndpointName;
                    evt.SetValue("NOTIFY_NAME", notifyNames[i]);
                    evt.SetValue("NOTIFY_MS", Constants.SubscribeDuration);
                    evt.SetValue("NOTIFY_DIRECT", 1u);
                    _renewSubscribeEvents[i] = evt;
                }
            }

            // On a tick where the state differs from ValueXPlayerState.UnknownState, the player is
            // marked as not playing with NoConnection, and handlers are told before the requests
            // go out. A later PARAMS notification sets the state again.
            if (!ValueXPlayerState.UnknownState.Equals(XPlayerState))
            {
                SetStateAsNoConnection();
            }

            foreach (IEvent renewSubscribeEvent in _renewSubscribeEvents)
            {
                EventManager.FireEvent(renewSubscribeEvent);
            }
        }
        #endregion

        /// <summary>
        /// Shared by the renewal timer and host disconnection; handlers are raised even if the
        /// state was already NoConnection.
        /// </summary>
        private void SetStateAsNoConnection()
        {
            XPlayerState.IsPlaying = false;
            XPlayerState.XPlayerMode = XPlayerMode.NoConnection;
            RaiseXPlayerStateChanged();
        }

        /// <summary>
        /// Всегда возвращает true.
        /// </summary>
        public bool OnAcceptEvent(IEvent evt)
        { return true; }

        /// <summary>
        /// Every path returns null. After Dispose, incoming events are ignored.
        /// </summary>
        public IEvent OnEvent(IEvent incoming)
        {
            IEvent ret = null;

            if (_disposed)
            {
                return ret;
            }

            if (incoming.Type.Equals(_hostDisconnectedProperty, StringComparison.CurrentCultureIgnoreCase))
            {
                string hostName = null;
                // Only a disconnection of the configured sender's host counts, with the name
                // compared ignoring case. The receiver's queue and progress slots are emptied
                // before the state changes. The event then falls through and is dropped by the
                // NOTIFY check below, because its type differs.
                if (incoming.TryGetValue(ref hostName, _hostNameProperty) && String.Equals(hostName, _valueXPlayerConfiguration.EventSenderHost, StringComparison.CurrentCultureIgnoreCase))
                {
                    // вырубаем xplayer

                    SendEventWithEmptySchedule();
                    SetStateAsNoConnection(); // xplayer off, playing off => red host indicator
                }
            }

            if (!incoming.Type.Equals(Constants.NotifyProperty, StringComparison.CurrentCultureIgnoreCase))
            {
                return ret;
            }
            IValueContainer notifyNode = null;

            // PARAMS wins when both nodes are present. A NOTIFY with neither node is handled as
            // PARAMS with a null node, which sets IsPlaying to false and applies mode 0.
            if ((notifyNode = incoming.FindNode(Constants.ParamsProperty)) != null)
            {
                ret = OnEventParamHandler(notifyNode);
            }
            else if ((notifyNode = incoming.FindNode(Constants.ProgressProperty)) != null)
            {
                ret = OnEventProgressHandler(notifyNode);
            }
            else
            {
                ret = OnEventParamHandler(null);
            }

            return ret;
        }

        private IEvent OnEventParamHandler(IValueContainer paramsNode)
        {
            IEvent event_ = null;

            uint xPlayerIsPlaying = 0;

            if (paramsNode != null)
            {
                paramsNode.TryGetValue(ref xPlayerIsPlaying, _playingProperty);
            }
            // Only a PLAYING value of exactly 1 counts as playing; any other value, or a missing
            // one, means not playing.
            XPlayerState.IsPlaying = xPlayerIsPlaying == 1;

            uint mode = 0;
            if (paramsNode != null)
            {
                paramsNode.TryGetValue(ref mode, _modeProperty);
            }
            // An undefined mode value keeps the previous mode. A missing MODE reads as 0, which is
            // Man.
            if (Enum.IsDefined(typeof(XPlayerMode), mode))
            {
                XPlayerState.XPlayerMode = (XPlayerMode)mode;
            }

            // Handlers are raised on every PARAMS notification, even when nothing changed.
            RaiseXPlayerStateChanged();

            return event_;
        }

        private IEvent OnEventProgressHandler(IValueContainer progressNode)
        {
            // Children beyond RequireElementCount are ignored.
            List<IValueContainer> progressNodeList =
                progressNode.Cast<IValueContainer>().Take(_valueXPlayerConfiguration.RequireElementCount).ToList();

            bool stateIsChanged = false;
            // Despite its name, true here means the current chain may be kept. A non-empty
            // notification needs a chain at least as long as itself, and an empty one needs an
            // empty chain. For example, a chain of 3 and a notification of 2 go on to the pairwise
            // check, while a chain of 1 and a notification of 3 force a rebuild.
            bool playerChainIsChanged = progressNodeList.Count > 0 ? PlayerChain.Count >= progressNodeList.Count : PlayerChain.Count == 0;
            if (playerChainIsChanged)
            {
                // Проверяем нужно ли обновлять полный канал, или быстрое обновление позиции.

                for (int i = 0; i < progressNodeList.Count; i++)
                {
                    // The first ID or block mismatch forces a rebuild. TryStateChanged has then
                    // run only on the items before the mismatch, and its updates are discarded
                    // with the old chain. Chain items beyond the notification's length are kept on
                    // the fast path.
                    if (!PlayerChain[i].Equals(progressNodeList[i]))
                    {
                        playerChainIsChanged = false;
                        break;
                    }
                    else
                    {
                        if (PlayerChain[i].TryStateChanged(progressNodeList[i]))
                        {
                            stateIsChanged = true;
                        }
                    }
                }
            }


            if (!playerChainIsChanged)
            {
                // Rebuild: new items come only from the notification. The schedule search then
                // runs synchronously on the main-thread context and may match them and append
                // further schedule elements.
                PlayerChain.Clear();

                foreach (IValueContainer child in progressNodeList)
                {
                    PlayerChain.Add(new XPlayerItemEvent(child));
                }

                if (PlayerChain.Count > 0)
                {
                    _valueXPlayerHandler.FindBlockInSchedule(this);
                }

                // The queue is sent even when the chain is empty, which produces an event with no
                // element nodes.
                SendEventWithSchedule();
            }
            else if (stateIsChanged)
            {
                // On the fast path the whole queue is resent only when some item's Status flipped.
                SendEventWithSchedule();
            }

            // After a rebuild, progress goes out for every item; on the fast path, only for items
            // whose Position changed. The index is the item's position in the chain, so it matches
            // its queue node.
            SendEventWithProgressToAll(PlayerChain, playerChainIsChanged);

            return null;
        }

        /// <summary>
        /// Используется для сброса обновления временного состояния для трансляции
        /// </summary>
        private IEvent EmptyEvent
        {
            get
            {
                if (_emptyEvent == null)
                {
                    _emptyEvent = GetEmptyEvent();
                }
                return _emptyEvent;
            }
        }

        /// <summary>
        /// Each call makes a new event of type "SET_VALUE:&lt;RecieverVariable&gt;.queue",
        /// addressed from this endpoint to the configured receiver.
        /// </summary>
        private IEvent GetEmptyEvent()
        {
            IEvent evt = EventManager.CreateFentetorEvent();

            evt.Type = String.Format("SET_VALUE:{0}.queue", _valueXPlayerConfiguration.RecieverVariable);
            evt.Receiver = _valueXPlayerConfiguration.RecieverFullAddress;
            evt.Sender = _valueXPlayerConfiguration.EndpointName;

            return evt;
        }

        private void SendEventWithSchedule()
        {
            IEvent evt = GetEmptyEvent();

            int counter;
            for (counter = 0; counter < PlayerChain.Count; counter++)
            {
                // Nodes are named from Constants.ElemProperty and the chain index, such as _0, _1
                // and so on, in chain order.
                IValueContainer elementProperty = evt.CreateNode(
                    String.Format("{0}_{1}", Constants.ElemProperty, counter));

                PlayerChain[counter].SaveAsScheduleItem(elementProperty);
            }

            if (!EventManager.FireEvent(evt))
            {
                // A failed send is only logged; the event is still disposed below.
                FentetorException.AssertAndLog("ValueXPlayer: Failed to send event with schedule!");
            }

            IDisposable iDisposableEvt = evt as IDisposable;
            if (iDisposableEvt != null)
            {
                iDisposableEvt.Dispose();
            }
        }

        /// <summary>
        /// The message is disposed after firing, so a caller must not reuse it. ProgressEvent and
        /// GetEmptyProgressEvent build a fresh one each time.
        /// </summary>
        private void SendEventWithProgress(IEvent msg, int index)
        {
            if (msg == null)
            {
                return;
            }

            // The type ends in ".progress.<index>", so index 2 updates the progress of the third
            // queue element.
            msg.Type = String.Format("SET_VALUE:{0}.progress.{1}", _valueXPlayerConfiguration.RecieverVariable, index);
            msg.Receiver = _valueXPlayerConfiguration.RecieverFullAddress;
            msg.Sender = _valueXPlayerConfiguration.EndpointName;

            if (!EventManager.FireEvent(msg))
            {
                FentetorException.AssertAndLog("ValueXPlayer: Failed to send event with progress!");
            }

            IDisposable idMsg = msg as IDisposable;
            if (idMsg != null)
            {
                idMsg.Dispose();
            }
        }

        /// <summary>
        /// When checkStateChanged is false, every item is sent; when it is true, only items with
        /// ProgressIsChanged are sent. Each sent item's flag is cleared.
        /// </summary>
        private void SendEventWithProgressToAll(IList<XPlayerItemEvent> progressNodeList, bool checkStateChanged)
        {
            int counter = 0;
            foreach (XPlayerItemEvent itemEvent in progressNodeList)
            {
                if (itemEvent.ProgressIsChanged || !checkStateChanged)
                {
                    SendEventWithProgress(itemEvent.ProgressEvent, counter);

                    itemEvent.ProgressIsChanged = false;
                }
                counter++;
            }
        }

        /// <summary>
        /// Clears the receiver by resetting each of the RequireElementCount progress slots and then
        /// sending a queue of empty element nodes. With a count of 3, nodes _0 to _2 are created
        /// and three Idle progress events go out before the queue. PlayerChain itself is left as it
        /// is.
        /// </summary>
        private void SendEventWithEmptySchedule()
        {
            IEvent evt = GetEmptyEvent();

            int counter;
            for (counter = 0; counter < _valueXPlayerConfiguration.RequireElementCount; counter++)
            {
                IValueContainer property = evt.CreateNode(String.Format("{0}_{1}", Constants.ElemProperty, counter));

                // Отправляем пустой прогресс
                IEvent emptyProgressEvent = XPlayerItemEvent.GetEmptyProgressEvent();
                SendEventWithProgress(emptyProgressEvent, counter);
            }

            if (!EventManager.FireEvent(evt))
            {
                FentetorException.AssertAndLog("ValueXPlayer: Failed to send IEvent with empty schedule");
            }

            IDisposable iDisposableEvt = evt as IDisposable;
            if (iDisposableEvt != null)
            {
                iDisposableEvt.Dispose();
            }
        }


        #endregion
        #region IDisposaBle Members

        /// <summary>
        /// Disposes <see cref="ValueXPlayer"/>
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                // The flag is set first, so that OnEvent and any running search stop, and a second
                // call does nothing.
                _disposed = true;

                if (_eventServerConnection.Connected)
                {
                    _eventServerConnection.Disconnect();
                }

                XPlayerStateChanged = null;

                // Schedule disposal is posted without waiting when DisposeAsync is true, and sent
                // and awaited on the main-thread context when it is false.
                _valueXPlayerHandler.DisposeShedule(this, DisposeAsync);

                GC.SuppressFinalize(this);
            }
        }

        ~ValueXPlayer()
        {
            // The finalizer runs the same Dispose path if Dispose was never called.
            if (!_disposed)
            {
                Dispose();
            }
        }

        #endregion
    }

    public class ValueXPlayerHandler
    {
        /// <summary>
        /// A schedule element whose Cmd shares any bit with this mask is not appended to the chain.
        /// </summary>
        private const int HiddenCommandMask = 0x40000080;

        /// <summary>
        /// Captured once at construction. Send blocks until the callback has run on that context,
        /// while Post queues it and returns.
        /// </summary>
        private readonly SynchronizationContext _synchronizationContext;
        private SendOrPostCallback _disposeScheduleCallBack;
        private SendOrPostCallback getScheduleByCurrentDateCallBack;

        public ValueXPlayerHandler()
        {
            _synchronizationContext = SolrovanEnvironment.PluginManagerImpl.MainThreadContext;
        }

        /// <summary>
        /// With callAsync false the call waits for disposal; with true it returns at once, and the
        /// player is locked only while the callback is posted.
        /// </summary>
        public void DisposeShedule(ValueXPlayer xPlayer, bool callAsync = false)
        {
            if (!callAsync)
            {
                _synchronizationContext.Send(DisposeScheduleCallBack, xPlayer);
            }
            else
            {
                lock (xPlayer)
                {
                    _synchronizationContext.Post(DisposeScheduleCallBack, xPlayer);
                }
            }
        }

        private SendOrPostCallback DisposeScheduleCallBack
        {
            get
            {
                // Если обновляем Schedule, тут его надо просто заресетить.
                if (_disposeScheduleCallBack == null)
                {
                    // Created once and cached. It disposes the schedule and sets it to null, so
                    // the next search loads a fresh one. Exceptions are logged rather than thrown,
                    // and it is also called directly for a stale schedule.
                    _disposeScheduleCallBack = delegate(object obj)
                    {
                        ValueXPlayer xPlayer = (ValueXPlayer)obj;
                        try
                        {
                            if (xPlayer.Schedule != null)
                            {
                                xPlayer.Schedule.Dispose();
                                xPlayer.Schedule = null;
                            }
                        }
                        catch (Exception exception)
                        {
                            FentetorException.AssertAndLog("Exception when calling dispose for schedule", exception);
                        }
                    };
                }

                return _disposeScheduleCallBack;
            }
        }

        /// <summary>
        /// Loads the schedule synchronously on the main-thread context.
        /// </summary>
        public void GetScheduleByCurrentDate(ValueXPlayer xPlayer)
        {
            _synchronizationContext.Send(GetScheduleByCurrentDateCallBack, xPlayer);
        }

        private SendOrPostCallback GetScheduleByCurrentDateCallBack
        {
            get
            {
                if (getScheduleByCurrentDateCallBack == null)
                {
                    getScheduleByCurrentDateCallBack = delegate(object state)
                    {
                        ValueXPlayer xPlayer = (ValueXPlayer)state;
                        ValueXPlayerConfiguration configuration = xPlayer._valueXPlayerConfiguration;

                        IScheduleFolder findedScheduleFolder;

                        // An empty ScheduleName selects the default schedule. Otherwise the folder
                        // name is matched ignoring case, and SingleOrDefault throws
                        // InvalidOperationException if more than one folder matches.
                        if (String.IsNullOrEmpty(configuration.ScheduleName))
                        {
                            findedScheduleFolder = ScheduleManager.GetDefaultSchedule();
                        }
                        else
                        {
                            findedScheduleFolder =
                                ScheduleManager.GetScheduleFolders(false).SingleOrDefault(
                                    o => o.Name.Equals(configuration.ScheduleName, StringComparison.CurrentCultureIgnoreCase));
                        }

                        if (findedScheduleFolder != null)
                        {
                            xPlayer.Schedule = findedScheduleFolder.OpenSchedule(DateTime.Today);
                        }
                        else
                        {
                            // Storing the sentinel makes FindBlockInSchedule return at once for
                            // this player until the schedule is disposed and reset to null.
                            xPlayer.Schedule = Schedule.BadSchedule;
                            FentetorException.AssertAndLog(String.Format("Cannot find IScheduleFolder for current date with name: {0}",
                                                                     xPlayer._valueXPlayerConfiguration.ScheduleName));
                        }
                    };
                }

                return getScheduleByCurrentDateCallBack;
            }
        }

        /// <summary>
        /// Runs on the main-thread context, either through FindBlockInSchedule or nested inside it.
        /// It makes the schedule current by loading it when null and replacing it when dated before
        /// today. It then walks the blocks, first matching unmatched chain items and then appending
        /// elements. FindBlockInSchedule filters out BadSchedule beforehand, which keeps its
        /// throwing Date getter from being read here.
        /// </summary>
        private void FindBlocksInScheduleCallBack(object state)
        {
            ValueXPlayer xPlayer = (ValueXPlayer)state;

            if (xPlayer.Schedule == null)
            {
                GetScheduleByCurrentDateCallBack(xPlayer);
            }
            else if (xPlayer.Schedule.Date < DateTime.Today)
            {
                DisposeScheduleCallBack(xPlayer);
                GetScheduleByCurrentDateCallBack(xPlayer);
            }

            ISchedule currentScheduleByDate = xPlayer.Schedule;

            if (currentScheduleByDate == Schedule.BadSchedule)
            {
                return;
            }

            int playerChainCount = xPlayer._valueXPlayerConfiguration.RequireElementCount;

            foreach (IScheduleBlock block in currentScheduleByDate.Blocks)
            {
                if (xPlayer._disposed)
                {
                    return;
                }

                List<XPlayerItemEvent> missingBlockItems = null;
                // While some item is unmatched, a block is used only if its short file name equals
                // an unmatched item's; other blocks are skipped. When every item is matched,
                // missingBlockItems stays null and the block serves only for appending.
                if (xPlayer.PlayerChain.Any(o => !o.IsFound))
                {
                    string shortBlockFileName = XPlayerItemEvent.ExtractShortBlockFileName(block.FileName);
                    missingBlockItems = xPlayer.PlayerChain.Where(o => !o.IsFound && shortBlockFileName.Equals(o.ShortBlockFileName)).ToList();

                    if (!missingBlockItems.Any())
                    {
                        continue;
                    }
                }

                // Chain items reference elements of this clone, not of the block held by the
                // schedule.
                IScheduleBlock cloneBlock = (IScheduleBlock)block.Clone();
                foreach (IMediaElem oneMedia in cloneBlock.Elements)
                {
                    if (xPlayer._disposed)
                    {
                        return;
                    }

                    XPlayerItemEvent itemFind = null;

                    // Example: notified IDs 5 and 6 belong to this block, whose elements are 4, 5,
                    // 6, 7 and 8. Element 4 finds no item, 5 and 6 are matched, and since both are
                    // then found, 7 and 8 are appended if they are not hidden and the limit
                    // allows.
                    if (missingBlockItems == null || missingBlockItems.All(o => o.IsFound))
                    {
                        // Добавляем
                        if (xPlayer.PlayerChain.Count >= playerChainCount)
                        {
                            break;
                        }

                        if (((int)oneMedia.Cmd & HiddenCommandMask) == 0)
                        {
                            // Добавляем все окромя hidden.
                            itemFind = new XPlayerItemEvent(oneMedia, cloneBlock);
                            xPlayer.PlayerChain.Add(itemFind);
                        }
                    }
                    else
                    {
                        // Апдейтим
                        itemFind = missingBlockItems.SingleOrDefault(o => o.ID == oneMedia.IdInScheduleBlock);
                        if (itemFind != null)
                        {
                            itemFind.MediaElem = oneMedia;
                            itemFind.ScheduleBlock = cloneBlock;
                        }
                    }
                }

                // The search ends once the chain is exactly full; the inner break stops appending
                // at the same limit.
                if (xPlayer.PlayerChain.Count == playerChainCount)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// The search runs on the main-thread context, as the async dispose's posted callback does,
        /// so the two never overlap. No lock on the player is held while waiting on that thread,
        /// which may itself be in Dispose.
        /// </summary>
        public void FindBlockInSchedule(ValueXPlayer xPlayer)
        {
            // Schedule is read on the calling thread here; the sentinel means no folder was found,
            // so no search is made.
            if (xPlayer.Schedule == Schedule.BadSchedule)
            {
                return;
            }

            _synchronizationContext.Send(FindBlocksInScheduleCallBack, xPlayer);
        }
    }

    /// <summary>
    /// Sentinel schedule: a single lazily created instance, compared by reference. Every member
    /// except Dispose throws NotSupportedException, and the protected constructor allows no other
    /// instances outside derived types.
    /// </summary>
    internal class Schedule : ISchedule, IDisposable
    {
        private static Schedule _badSchedule;

        protected Schedule()
        {
        }

        public static Schedule BadSchedule
        {
            get
            {
                if (_badSchedule == null)
                {
                    _badSchedule = new Schedule();
                }

                return _badSchedule;
            }
        }

        public DateTime Date
        {
            get { throw new NotSupportedException(); }
        }

        public string Path
        {
            get { throw new NotSupportedException(); }
        }

        public uint DbId
        {
            get { throw new NotSupportedException(); }
        }

        public uint MainScheduleId
        {
            get { throw new NotSupportedException(); }
        }

        public bool ReadOnly
        {
            get { throw new NotSupportedException(); }
        }

        public string GetAsXML()
        {
            throw new NotSupportedException();
        }

        public string GetAsXMLSimple()
        {
            throw new NotSupportedException();
        }

        public bool SetByXML(string xml)
        {
            throw new NotSupportedException();
        }

        public void UpdateTimeValues(bool ignore_wrong_state)
        {
            throw new NotSupportedException();
        }

        public System.Collections.IEnumerable Blocks
        {
            get { throw new NotSupportedException(); }
        }

        public bool DeleteBlock(uint global_id, FileEditInfo editInfo)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Empty, so that the dispose callback can dispose the sentinel without error.
        /// </summary>
        public void Dispose()
        {
        }

        public IScheduleBlock FindBlock(uint? find_after, TimeSpan time_in_day, BlockType? type, EBlockBehaviour? behaviour)
        {
            throw new NotSupportedException();
        }
    }
}
