   /*
    * Implements a stop-and-wait message channel over UDP that can use a main path and an optional
    * reserve path. Send splits large attachments into MsgAtt segments and queues them. A
    * background worker thread sends one queued part at a time, waits for a MsgAck with the same
    * id, resends on timeout and gives up after the retry count. Incoming datagrams reach
    * OnPacketReceived on receiver threads, where they are acknowledged, deduplicated, reassembled
    * and queued. The worker thread then raises OnMsgReceived and OnMsgDelivered, while _locker
    * guards the shared state and _waitEvent wakes the worker early. Senders must be created and
    * started, either directly or from a received MsgInit, before anything can be sent or
    * acknowledged.
    */
   using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Security.Principal;
using System.Threading;
using Intercom.Common;
using TORBEVIA.Core;
using TORBEVIA.Helpers;
using UDPHelper;

namespace Intercom.ControlProtocol
{
    public class Connection : IDisposable 
    {
        /// <summary>
        /// Added to the port parsed from a server host string in InitSenderWithReserve, so a parsed
        /// port of 5000 becomes a destination port of 5002.
        /// </summary>
        private const int PORT_OFFSET = 2;

        /// <summary>
        /// Each entry pairs the complete message with the part actually put on the wire. Send fills
        /// the queue and the worker thread takes one entry at a time, only when nothing is awaiting
        /// an ack.
        /// </summary>
        private readonly ConcurrentQueue<OutgoingMsg> _toSendList = new ConcurrentQueue<OutgoingMsg>();
        /// <summary>
        /// Fully received and reassembled messages wait here until the worker thread raises
        /// OnMsgReceived for them.
        /// </summary>
        private readonly ConcurrentQueue<Msg> _receiveList = new ConcurrentQueue<Msg>();
        /// <summary>
        /// Complete outgoing messages whose last part was acknowledged wait here until the worker
        /// thread raises OnMsgDelivered.
        /// </summary>
        private readonly ConcurrentQueue<Msg> _deliveredList = new ConcurrentQueue<Msg>();

        /// <summary>
        /// A received message whose attachment buffer is longer than its AttachmentSize; segments
        /// are copied in after the filled bytes and AttachmentSize grows until the buffer is full.
        /// </summary>
        private Msg _incompleteInMessage;
        /// <summary>
        /// Segment number the next MsgAtt must carry; set to 0 whenever a new incomplete message is
        /// started.
        /// </summary>
        private int _expectedSegmentNum;
      
        /// <summary>
        /// Serializes receiver callbacks, the worker thread and public callers over _lastSent,
        /// _lastReceived, the statistics, the timeout settings and reassembly state.
        /// </summary>
        private readonly object _locker = new object();

        private UdpReceiver _receiverMain;
        private UdpReceiver _receiverReserve;
        private UdpSender _senderMain;
        private UdpSender _senderReserve;

        /// <summary>
        /// The single part in flight; while it is valid the worker resends it on timeout instead of
        /// dequeuing the next entry.
        /// </summary>
        private OutgoingMsg _lastSent;
        /// <summary>
        /// Last accepted incoming message; a packet with the same MsgId is acknowledged again but
        /// not processed a second time.
        /// </summary>
        private Msg _lastReceived;
        /// <summary>
        /// Started in the constructor and never reset, so ElapsedTicks serves as a monotonic time
        /// base for send times and ack latency.
        /// </summary>
        private readonly Stopwatch _hrt = new Stopwatch();
        private long _lastSentTicks = 0;
        /// <summary>
        /// Stored in Stopwatch ticks, not milliseconds; the default equals ten seconds. A value of
        /// zero or less disables resending, so an unacknowledged part then waits forever.
        /// </summary>
        private long _msgTimeout = 10 * Stopwatch.Frequency;
        /// <summary>
        /// Total number of sends per part. The first send sets the worker's counter to 1 and each
        /// resend adds one, so with 5 the part goes out 5 times before the next timeout throws.
        /// </summary>
        private int _msgRetries = 5;
        /// <summary>
        /// Largest attachment sent in one datagram; bigger attachments are split by Send.
        /// InitTransport(InitConnectionParams) may replace it.
        /// </summary>
        private int _msgMaxAttachmentBytes = 1300; 
        /// <summary>
        /// Passed straight to Msg.Deserialize for every packet; may be null.
        /// </summary>
        private readonly Dictionary<string, Type> _auxiliaryMessageDictionary;

        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
        /// <summary>
        /// Starts signaled so the worker's first wait returns at once. Set on every new piece of
        /// work (queued send, ack, received message) to cut the worker's sleep short.
        /// </summary>
        private readonly AutoResetEvent _waitEvent = new AutoResetEvent(true);
        private readonly Thread _thread = null;

        public event EventHandler<Msg> OnMsgReceived;
        public event EventHandler<Msg> OnMsgDelivered;
        public event EventHandler<System.Exception> OnError;

        private readonly IDebugLogStream _dbgLogStream;
        private DebugLogOption _protocolDbgOption;
        private DebugLogOption _dataDbgOption;
        private DebugLogOption _attachDbgOption;
        private DebugLogOption _screenDbgOption;
        private DebugLogOption _ackDbgOption;

        public int MaxAttachmentBytes => _msgMaxAttachmentBytes;

        /// <summary>
        /// Converts between milliseconds and ticks. With a 10,000,000 Hz Stopwatch, setting 500
        /// stores 5,000,000 ticks and reading returns 500 again; integer division drops any
        /// remainder.
        /// </summary>
        public int MsgTimeout
        {
            get
            {
                int res;
                using (new DbgLock(_locker))
                {
                    res = (int)(_msgTimeout*1000/Stopwatch.Frequency);
                }
                return res;
            }
            set
            {

                using (new DbgLock(_locker))
                {
                    _msgTimeout = value*Stopwatch.Frequency/1000;
                }
            }
        }

        public int MsgRetries
        {
            get
            {
                int res;
                using (new DbgLock(_locker))
                {
                    res = _msgRetries;
                }
                return res;
            }
            set
            {
                using (new DbgLock(_locker))
                {
                    _msgRetries = value;
                }
            }
        }

        private ConectionStatistic _stat = new ConectionStatistic();
        private tr_stat _deviceStatistics;
        /// <summary>
        /// Counters are updated under _locker by the receive path and the worker thread.
        /// </summary>
        public ConectionStatistic Statistic
        {
            get
            {
                ConectionStatistic res;
                using (new DbgLock(_locker))
                {
                    res = _stat;
                }
                return res;
            }
        }

        public tr_stat DeviceStatistics
        {
            get
            {
                tr_stat res;
                using (new DbgLock(_locker))
                {
                    res = _deviceStatistics;
                }
                return res;
            }
            set
            {
                using (new DbgLock(_locker))
                {
                    _deviceStatistics = value;
                }
            }
        }


        /// <summary>
        /// Starts the clock and the worker thread at once; the thread only idles until a sender is
        /// started and messages are queued. Also registers the instance with the shared instance
        /// counter.
        /// </summary>
        public Connection(IDebugLog dbg_log, string uid_client, Dictionary<string, Type> aux_voc = null)
        {
            _auxiliaryMessageDictionary = aux_voc;

            // UID is used only to tag trace lines.
            UID = uid_client;

            _dbgLogStream = dbg_log.GetStream(GetType().Name);

            _protocolDbgOption = dbg_log.GetOption("IntercomProtocol");
            _dataDbgOption = dbg_log.GetOption("IntercomProtocolData");
            _screenDbgOption = dbg_log.GetOption("IntercomScreen");
            _ackDbgOption = dbg_log.GetOption("IntercomAcknowledgement");
            _attachDbgOption = dbg_log.GetOption("IntercomAttachment");

            _hrt.Start();
            _thread = new Thread(ThreadHandler) { Priority = ThreadPriority.AboveNormal };
            _thread.Start();

            CurrentCounter.OnCreate();
        }

        /// <summary>
        /// Lock for the lazy creation of the shared instance counter in CurrentCounter.
        /// </summary>
        static object _syncObject = new object();
        /// <summary>
        /// One counter shared by all Connection instances, created on first use.
        /// </summary>
        static volatile InstanceCounter _innerCounter;
        public string UID { get; private set; }

        public UdpReceiver ReceiverMain => _receiverMain;

        public UdpSender SenderMain => _senderMain;

        private void OnUdpError(object sender, Exception e)
        {
            SetError(e);
        }

        /// <summary>
        /// Runs on a receiver's thread for every datagram. The whole handling happens under
        /// _locker: deserialize, match acks against the part in flight, configure senders from a
        /// MsgInit, acknowledge everything else, then either count a duplicate or pass it on to
        /// reassembly. Any exception, including a failed deserialize, is reported through SetError.
        /// </summary>
        private void OnPacketReceived(object sender, UdpPacket udp_packet)
        {
            byte[] receive_bytes = udp_packet.Packet;

            try
            {
                Msg received_msg;
                UdpReceiver receiver;
                using (new DbgLock(_locker))
                {
                    // Packets that arrive during or after Dispose are dropped silently.
                    if (_isDisposed)
                        return;

                    received_msg = Msg.Deserialize(receive_bytes, udp_packet.PacketLength, _auxiliaryMessageDictionary);

                    receiver = (UdpReceiver) sender;
                    TraceInMsg(receiver, received_msg);

                    if (received_msg is MsgAck ack)
                    {
            
                        // An ack counts only when it matches the outstanding part. A late ack for
                        // a part already cleared, for example one sent again after a timeout,
                        // lands in the duplicate branch.
                        if (_lastSent.IsValid() && _lastSent.MsgPart.MsgId == ack.AckMsgId)
                        {
                            // Delivery is reported once per complete message, when the part that
                            // is last in its sequence is acknowledged.
                            if (_lastSent.IsLastInSequence())
                                _deliveredList.Enqueue(_lastSent.MsgComplete);
                            
                
                            // Clearing the outstanding part lets the worker dequeue the next entry
                            // on its next pass.
                            _lastSent.Clear();

                            _stat.MsgSent++;
                            // Keeps the largest gap between the last send of this part and its
                            // ack, as the tick difference divided by 10000.
                            _stat.MaxAckMs = Math.Max(_stat.MaxAckMs, (_hrt.ElapsedTicks - _lastSentTicks) / 10000);
                        }
                        else
                        {
                            _stat.DupAckReceived++;
                            if (_ackDbgOption.IsActive)
                                _dbgLogStream.Write(LogLevelEnum.Error, $"Duplicated ack received. statistic: {_stat}");

                        }
                        
                        // acknowledge received. nothing else to do
                        _waitEvent.Set();
                        return;
                    }

                    if (received_msg is MsgInit msg_init)
                    {
                        // Senders are set up from MsgInit only while neither sender is started;
                        // later MsgInit messages are acknowledged like any other message.
                        if (!CheckMain() && !CheckReserve() )
                        {
                            // set controller`s ip if it`s not set yet
                            
                            var controller_end_point = receiver.SenderIPEndPoint.Address;
                            UdpParser.TryParseHostString(msg_init.IpS1A, out var addr_s1a);
                            UdpParser.TryParseHostString(msg_init.IpS2A, out var addr_s2a);
                            // The datagram's source address chooses the server pair. A match with
                            // IpS1A or IpS2A uses the A pair, a match with the B pair uses that
                            // pair, and anything else falls back to the A pair.
                            if (controller_end_point.Equals(addr_s1a?.Address)  || controller_end_point.Equals(addr_s2a?.Address))
                            {
                                InitSenderWithReserve(msg_init.IpS1A, IPEndPointExt.Any,
                                                      msg_init.IpS2A, IPEndPointExt.Any);
                            }
                            else
                            {
                                UdpParser.TryParseHostString(msg_init.IpS1B, out var addr_s1b);
                                UdpParser.TryParseHostString(msg_init.IpS2B, out var addr_s2b);
                                if (controller_end_point.Equals(addr_s1b.Address) || controller_end_point.Equals(addr_s2b.Address))
                                {
                                    InitSenderWithReserve(msg_init.IpS1B, IPEndPointExt.Any,
                                                          msg_init.IpS2B, IPEndPointExt.Any);
                                }
                                else
                                {
                                    InitSenderWithReserve(msg_init.IpS1A, IPEndPointExt.Any,
                                                          msg_init.IpS2A, IPEndPointExt.Any);
                                }
                            }
                        }
                    }

                    // send ack
                    var resp = new MsgAck(received_msg.MsgId);
                    // Every non-ack message is acknowledged, duplicates included, so the peer
                    // stops resending even when an earlier ack was lost.
                    byte[] bytes = resp.Serialize();

                    UdpSender primary_server_sender = null;
                    // With no started sender there is nowhere to send the ack, so the message is
                    // dropped without being processed.
                    if (CheckMain() || CheckReserve())
                    {
                        if (!CheckReserve())
                        {
                            primary_server_sender = SenderMain;
                        }
                        else
                        {
                            // Replies on the path whose server address matches the datagram's
                            // source. SelectSender returns null when both servers share the
                            // address, and the ack then goes to both.
                            primary_server_sender = SelectSender(receiver, SenderMain, _senderReserve);
                            if (primary_server_sender == null)
                            {
                                if (_ackDbgOption.IsActive)
                                    _dbgLogStream.Write(LogLevelEnum.Info, $"Send MsgAck to both server {SenderMain.SenderIPEndPoint} and {_senderReserve.SenderIPEndPoint}");
                                primary_server_sender = SenderMain;
                                _senderReserve.Send(bytes, bytes.Length);
                                TraceOutMsg(_senderReserve, resp);
                            }
                        }
                        primary_server_sender.Send(bytes, bytes.Length);
                        TraceOutMsg(primary_server_sender, resp);
                    }else
                        return;

                    // Only the immediately previous message id is remembered, so a repeat of an
                    // older message would be processed again.
                    if (_lastReceived != null && _lastReceived.MsgId == received_msg.MsgId)
                    {
                        _stat.DupMsgReceived++;
                        _stat.RepeatAckSent++;
                        _dbgLogStream.Write(LogLevelEnum.Error, $"Duplicated msg received. statistic: {_stat}");
                    }
                    else
                    {
                        _lastReceived = received_msg;
                        HandleIncomingMessage(received_msg);
                        _stat.MsgReceived++;
                    }
                    // Wakes the worker so a message that completed here is handed to OnMsgReceived
                    // without waiting out the sleep.
                    _waitEvent.Set();
                }
            }
            catch (Exception e)
            {
                SetError(e);
            }
        }

        /// <summary>
        /// Queued through Send like any other message, so the main sender must already be started.
        /// </summary>
        public void RequestDeviceStatistics()
        {
            MsgGetStat msg = new MsgGetStat();
            Send(msg);
        }

        /// <summary>
        /// Creates and starts the main receiver; a second call throws from CreateReceiverMain.
        /// </summary>
        public void StartReceiver(IPEndPoint receive_end_point)
        {
            if (_protocolDbgOption.IsActive)
                UdpLogger.TraceUdpSenderEvent(_dbgLogStream, $"[UID: {UID}] Control protocol Connection created with {receive_end_point}");

            CreateReceiverMain();
            _receiverMain.Start(receive_end_point);
        }

        /// <summary>
        /// Both receivers feed the same OnPacketReceived handler, and acks go back through the
        /// sender chosen by the packet's source address.
        /// </summary>
        public void StartReceiver(IPEndPoint receive_end_point_1, IPEndPoint receive_end_point_2)
        {
            if (_protocolDbgOption.IsActive)
            {
                UdpLogger.TraceUdpSenderEvent(_dbgLogStream, $"[UID: {UID}] Control protocol Connection created with {receive_end_point_1}");
                UdpLogger.TraceUdpSenderEvent(_dbgLogStream, $"[UID: {UID}] Control protocol Connection created with {receive_end_point_2}");
            }

            CreateReceiverMain();
            CreateReceiverReserve();
            _receiverMain.Start(receive_end_point_1);
            _receiverReserve.Start(receive_end_point_2);
        }

        /// <summary>
        /// Only starts receivers that must already exist through CreateReceiverMain.
        /// </summary>
        public void StartReceivers(IPEndPoint receive_end_point)
        {
            if (_protocolDbgOption.IsActive)
                UdpLogger.TraceUdpSenderEvent(_dbgLogStream, $"[UID: {UID}] Control protocol Connection created with {receive_end_point}");

            _receiverMain.Start(receive_end_point);
        }

        /// <summary>
        /// Both receivers must already exist through CreateReceiverMain and CreateReceiverReserve.
        /// </summary>
        public void StartReceivers(IPEndPoint receive_end_point_1, IPEndPoint receive_end_point_2)
        {
            if (_protocolDbgOption.IsActive)
            {
                UdpLogger.TraceUdpSenderEvent(_dbgLogStream, $"[UID: {UID}] Control protocol Connection created with {receive_end_point_1}");
                UdpLogger.TraceUdpSenderEvent(_dbgLogStream, $"[UID: {UID}] Control protocol Connection created with {receive_end_point_2}");
            }

            _receiverMain.Start(receive_end_point_1);
            _receiverReserve.Start(receive_end_point_2);
        }

        /// <summary>
        /// Each receiver can be created only once per connection; a second call throws
        /// OutOfMemoryException.
        /// </summary>
        public void CreateReceiverMain()
        {
            if (_receiverMain != null)
                throw new OutOfMemoryException();
            _receiverMain = new UdpReceiver(_dbgLogStream.Parent);
            _receiverMain.OnError += OnUdpError;
            _receiverMain.OnPacketReceived += OnPacketReceived;
        }

        public void CreateReceiverReserve()
        {
            if (_receiverReserve != null)
                throw new OutOfMemoryException();

            _receiverReserve = new UdpReceiver(_dbgLogStream.Parent);
            _receiverReserve.OnError += OnUdpError;
            _receiverReserve.OnPacketReceived += OnPacketReceived;
        }

        /// <summary>
        /// Worker loop. It polls every millisecond while a part awaits its ack and timeouts are on,
        /// and otherwise sleeps up to 100 ms or until _waitEvent is set. Each pass resends or sends
        /// at most one part under the lock, then raises at most one delivered event and one
        /// received event outside it.
        /// </summary>
        private void ThreadHandler()
        {
            int mainSendRetries = 0;

            var token = _cts.Token;
            while (!token.IsCancellationRequested)
            {
                int sleep_time = 100;
                using (new DbgLock(_locker))
                {
                    if (_msgTimeout > 0 && _lastSent.IsValid())
                    {
                        // wait for incoming ack
                        sleep_time = 1;
                    }
                }
                // Waits outside the lock so the receive path and Send can take _locker meanwhile.
                _waitEvent.WaitOne(sleep_time);
                if (token.IsCancellationRequested)
                {
                    // requested to stop
                    break;
                }

                try
                {


                    using (new DbgLock(_locker))
                    {
                        if (CheckMain() || CheckReserve())
                        {
                            Msg msg_send = null;
                            // While a part is outstanding nothing new is dequeued, which keeps
                            // exactly one part in flight.
                            if (_lastSent.IsValid())
                            {
                                if (_msgTimeout > 0)
                                {
                                    // check if no ack received from last time 
                                    var now = _hrt.ElapsedTicks;
                                    if (now - _lastSentTicks > _msgTimeout)
                                    {
                                        // Retries are used up, so the part is abandoned and the
                                        // connection is reported as disconnected.
                                        if (mainSendRetries == _msgRetries)
                                        {
                                            Msg msg = _lastSent.MsgPart;
                                            _lastSent.Clear();

                                            MsgAtt ma = msg as MsgAtt;
                                            // For a segment the chain is identified by its
                                            // LeaderId and for any other message by its own id.
                                            // Queued segments of the same chain are then dropped,
                                            // since the peer's reassembly would reject them
                                            // without the failed part.
                                            int leader_id = (null == ma) ? msg.MsgId : ma.LeaderId;

                                            while(_toSendList.TryPeek(out OutgoingMsg om) && ((ma = om.MsgPart as MsgAtt) != null) && ma.LeaderId == leader_id)
                                                _toSendList.TryDequeue(out om);

                                            // Thrown inside the try, so it reaches SetError and
                                            // OnError while the loop goes on with the next queued
                                            // message.
                                            throw new DisconnectedException($"Protocol error. No ack received{Environment.NewLine}{msg}");
                                        }
                                        ++mainSendRetries;
                                        // Restarting the timer here gives each resend a full
                                        // timeout before the next check.
                                        _lastSentTicks = now;
                                        msg_send = _lastSent.MsgPart;
                                        _stat.RepeatMsgSent++;
                                        _dbgLogStream.Write(LogLevelEnum.Error, $"Repeat msg. {mainSendRetries}({_msgRetries}) statistic: {_stat}");
                                    }
                                }
                            }
                            else if (_toSendList.TryDequeue(out var om))
                            {
                                _lastSent = om;
                                msg_send = om.MsgPart;
                                _lastSentTicks = _hrt.ElapsedTicks;
                                // Counts the first send, so the comparison with _msgRetries covers
                                // all sends of the part.
                                mainSendRetries = 1;
                            }

                            if (msg_send != null)
                            {
                                byte[] bytes = msg_send.Serialize();
                                // Every part goes to the main sender and a copy goes to the
                                // reserve when it is started; an ack from either path clears it.
                                _senderMain.Send(bytes, bytes.Length);
                                TraceOutMsg(_senderMain, msg_send);

                                // send copy to reserve
                                if (CheckReserve())
                                {
                                    _senderReserve.Send(bytes, bytes.Length);
                                    TraceOutMsg(_senderReserve, msg_send);
                                }
                            }
                        }
                    }
                    // check whether something is sent-received, both callbacks must be called from this interlocked context
                    if (_deliveredList.TryDequeue(out var msg_delivered))
                    {
                        OnMsgDelivered?.Invoke(this, msg_delivered);
                        _waitEvent.Set();
                    }
                    if (_receiveList.TryDequeue(out var msg_received))
                    {
                        OnMsgReceived?.Invoke(this, msg_received);
                        _waitEvent.Set();
                    }
                    
                }
                catch (Exception e)
                {
                    SetError(e);
                }
            }
        }
        /// <summary>
        /// Creates and starts the main sender; a second call throws from CreateSenderMain.
        /// </summary>
        public void InitSender(IPEndPoint send_end_point, IPEndPoint send_local_end_point)
        {
            CreateSenderMain();
            _senderMain.Start(send_end_point, send_local_end_point);
        }

        private void InitSenderReserve(IPEndPoint send_end_point, IPEndPoint send_local_end_point)
        {
            CreateSenderReserve();
            _senderReserve.Start(send_end_point, send_local_end_point);
        }

        /// <summary>
        /// Adopts an existing sender without subscribing to its OnError. Dispose still unsubscribes
        /// and disposes it.
        /// </summary>
        public void InitSender(UdpSender sender)
        {
            _senderMain = sender;
        }

        public void StartSender(IPEndPoint send_end_point, IPEndPoint send_local_end_point)
        {
            _senderMain.Start(send_end_point, send_local_end_point);
        }

        /// <summary>
        /// Both senders must already exist through CreateSenderMain and CreateSenderReserve.
        /// </summary>
        public void StartSenders(IPEndPoint send_end_point, IPEndPoint send_local_end_point_1, IPEndPoint s2_send_end_point, IPEndPoint send_local_end_point_2)
        {
            _senderMain.Start(send_end_point, send_local_end_point_1);
            _senderReserve.Start(s2_send_end_point, send_local_end_point_2);
        }

        /// <summary>
        /// Parses each server host string, adds PORT_OFFSET to its port and starts a sender with
        /// it, all under _locker. Any parse failure throws ArgumentException.
        /// </summary>
        private void InitSenderWithReserve(string s1_ip, IPEndPoint send_local_end_point_1, string s2_ip, IPEndPoint send_local_end_point_2)
        {
            using (new DbgLock(_locker))
            {

                if (!UdpParser.TryParseHostString(s1_ip, out var addr_s1, out int port_s1))
                    throw new ArgumentException($"Couldn't parse {s1_ip} to end point");

                IPEndPoint s1_send_end_point = IPEndPointExt.Create(addr_s1, port_s1 + PORT_OFFSET);
                if (s1_send_end_point == null)
                    throw new ArgumentException();

                InitSender(s1_send_end_point, send_local_end_point_1);

                // set reserve end point
                if (s2_ip == null || s2_ip == "")
                {
                    return;
                }

                if (!UdpParser.TryParseHostString(s2_ip, out var addr_s2, out int port_s2))
                    throw new ArgumentException($"Couldn't parse {s2_ip} to end point");

                IPEndPoint s2_send_end_point = IPEndPointExt.Create(addr_s2, port_s2 + PORT_OFFSET);
                if (s2_send_end_point == null)
                    throw new ArgumentException();

                InitSenderReserve(s2_send_end_point, send_local_end_point_2);

            }
        }

        public void CreateSenderMain()
        {
            if (_senderMain != null)
                throw new OutOfMemoryException();
            _senderMain = new UdpSender(_dbgLogStream.Parent);
            _senderMain.OnError += OnUdpError;
        }

        public void CreateSenderReserve()
        {
            if (_senderReserve != null)
                throw new OutOfMemoryException();

            _senderReserve = new UdpSender(_dbgLogStream.Parent);
            _senderReserve.OnError += OnUdpError;
        }

        /// <summary>
        /// True only when the main sender exists and reports itself started.
        /// </summary>
        private bool CheckMain()
        {
            return (_senderMain != null && _senderMain.IsStarted());
            
        }

        private bool CheckReserve()
        {
            return (_senderReserve != null && _senderReserve.IsStarted());
        }

        /// <summary>
        /// Compares the datagram's source address with each sender's destination address. It
        /// returns null when the source matches both, meaning the ack goes to both.
        /// </summary>
        private UdpSender SelectSender(UdpReceiver receiver, UdpSender first, UdpSender second)
        {
            var receivers_address = receiver.SenderIPEndPoint.Address;
            var first_address = first.SenderIPEndPoint.Address;
            var second_address = second.SenderIPEndPoint.Address;
            if (receivers_address.Equals(first_address) && receivers_address.Equals(second_address))
                return null;

            if (receivers_address.Equals(first_address))
                return _senderMain;
            if (receivers_address.Equals(second_address))
                return _senderReserve;

            // Reached when the source matches neither server. OnPacketReceived catches this and
            // reports it through OnError, so the message is neither acknowledged nor processed.
            throw new IdentityNotMappedException($"Can not select a sender from s1:{_senderMain.SenderIPEndPoint} and s2:{_senderReserve.SenderIPEndPoint} for the recipient:{receiver.ReceiverIPEndPoint}");
        }

        /// <summary>
        /// Takes the timeout in milliseconds and stores it in Stopwatch ticks, like the MsgTimeout
        /// setter.
        /// </summary>
        public void InitTransport(int msg_timeout, int msg_retry)
        {
            using (new DbgLock(_locker))
            {
                _msgTimeout = msg_timeout*Stopwatch.Frequency/1000;
                _msgRetries = msg_retry;
            }
        }

        public void InitTransport(InitConnectionParams param)
        {
            using (new DbgLock(_locker))
            {
                _msgTimeout = param.MsgTimeout*Stopwatch.Frequency/1000;
                _msgRetries = param.MsgRetries;
                _msgMaxAttachmentBytes = param.MsgSegmentSizeProp;
                // A segment size of zero or less falls back to the 1300-byte default.
                if (_msgMaxAttachmentBytes <= 0)
                {
                    _msgMaxAttachmentBytes = 1300;
                }
            }
        }

        /// <summary>
        /// Stops all sockets and discards queued and outstanding sends. The worker thread keeps
        /// running, and reassembly state and the last received id are kept.
        /// </summary>
        public void Stop()
        {

            using (new DbgLock(_locker))
            {
                _senderMain?.Stop();
                _senderReserve?.Stop();
                _receiverMain?.Stop();
                _receiverReserve?.Stop();

                ClearSendQueue();
            }
        }

        /// <summary>
        /// Validates, splits and queues a message, then wakes the worker. With a 3000-byte
        /// attachment and a 1300-byte limit, messageCount = (3000+1299)/1300 = 3. The segments are
        /// 1300, 1300 and 400 bytes, and the message itself is queued with AttachmentSize 3000 and
        /// its attachment removed, followed by the three MsgAtt parts.
        /// </summary>
        public void Send(Msg msg)
        {
            if (!_senderMain.IsStarted())
                throw new ArgumentException("Sender was not initialized");

            Msg[] splittedMessageArray = null;
            
            // split if necessary
            if (msg.Attachment == null || msg.Attachment.Length == 0)
            {
                // A screen message without attachment is dropped with a warning and never queued.
                if (msg is MsgScreen)
                {
                    _dbgLogStream.Write(LogLevelEnum.Warning, $"Message must have attachment: {msg}");
                    return;
                }
                // An empty array is normalized to null with size 0.
                msg.AttachmentSize = 0;
                msg.Attachment = null;
            }
            else
            {
                msg.AttachmentSize = msg.Attachment.Length;
                if (msg.Attachment.Length > _msgMaxAttachmentBytes)
                {
                    // split
                    int done = 0;
                    int messageCount = (msg.Attachment.Length + _msgMaxAttachmentBytes - 1)/_msgMaxAttachmentBytes;
                    splittedMessageArray = new Msg[messageCount];
                    for (var i = 0; i < messageCount; i++)
                    {
                        // build array
                
                        var withAttachmentRemained = msg.Attachment.Length - done;
                        if (withAttachmentRemained > _msgMaxAttachmentBytes)
                            withAttachmentRemained = _msgMaxAttachmentBytes;
                        var segment = new byte[withAttachmentRemained];

                        Buffer.BlockCopy(msg.Attachment, done, segment, 0, withAttachmentRemained);
                        // Each segment carries the original message id, the total count and its
                        // index i.
                        splittedMessageArray[i] = new MsgAtt(msg.MsgId, segment, messageCount, i);
                        done += withAttachmentRemained;
                    }

                    msg.Attachment = null;
                }
            }

            // The whole chain is queued under the lock, so a concurrent Send cannot interleave its
            // parts between this header and its segments.
            using (new DbgLock(_locker))
            {
                _toSendList.Enqueue(new OutgoingMsg(msg, msg));
                if (splittedMessageArray != null)
                {
                    for(int q = 0; q < splittedMessageArray.Length; q++)
                        _toSendList.Enqueue(new OutgoingMsg(msg, splittedMessageArray[q]));
                }
            }
            _waitEvent.Set();
        }

        /// <summary>
        /// Also clears the outstanding part, so a late ack for it will count as a duplicate.
        /// </summary>
        public void ClearSendQueue()
        {
            using (new DbgLock(_locker))
            {
                while (_toSendList.TryDequeue(out var _)) { }
                _lastSent.Clear();
            }
        }

        /// <summary>
        /// Chooses the trace option by message type, and every unlisted type falls under the data
        /// option.
        /// </summary>
        private bool CanWriteDebugMessage(Msg msg)
        {
            if (msg is MsgScreen)
                return _screenDbgOption.IsActive;
            if(msg is MsgAck)
                return _ackDbgOption.IsActive;
            if (msg is MsgAtt)
                return _attachDbgOption.IsActive;
            return _dataDbgOption.IsActive;
        }

        private void TraceInMsg(UdpReceiver receiver, Msg msg)
        {
            if (!CanWriteDebugMessage(msg))
                return;
                
            UdpLogger.TraceIntercomMessage(_dbgLogStream, $"[UID: {UID}] Intercom message rcvd [from {receiver.SenderIPEndPoint} to {receiver.ReceiverIPEndPoint}]: {msg}");
        }

        private void TraceOutMsg(UdpSender sender, Msg msg)
        {
            if (!CanWriteDebugMessage(msg))
                return;
            UdpLogger.TraceIntercomMessage(_dbgLogStream, $"[UID: {UID}] Intercom message sent [from {sender.LocalEndPoint} to {sender.SenderIPEndPoint}]: {msg}");
        }

        /// <summary>
        /// Reassembly state machine, called under _locker from OnPacketReceived. With no chain in
        /// progress, a segment is rejected, a complete message is queued and a message with an
        /// unfilled buffer starts a chain. With a chain in progress, segments are checked and
        /// appended, and any other message aborts the chain.
        /// </summary>
        private void HandleIncomingMessage(Msg msg)
        {
            if (_incompleteInMessage == null)
            {
                //No incomplete in progress
                if (msg is MsgAtt)
                {
                    //Invalid message (started by attachment instead of first part)
                    _dbgLogStream.Write(LogLevelEnum.Warning, $"Misplaced \"{msg.MsgType}\" message id = {msg.MsgId}");
                } else {
                    if (msg.Attachment == null)
                    {
                        _receiveList.Enqueue(msg);
                    } else {
                        // The message counts as complete when AttachmentSize already covers the
                        // whole buffer; otherwise its remaining bytes must come in segments.
                        if (msg.AttachmentSize >= msg.Attachment.Length)
                        {
                            _receiveList.Enqueue(msg);
                        }
                        else
                        {
                            _incompleteInMessage = msg;
                            _expectedSegmentNum = 0;
                        }
                    }
                }
            } else {
                //There is an incomplete message
                if (msg is MsgAtt)
                {
                    //Next attachment
                    //Check message chain now just use check segment
                    var mAtt = (MsgAtt)msg;
                    // Bytes of the buffer still unfilled; for example a 3000-byte buffer with 1300
                    // filled leaves 1700.
                    int remainingBytes = _incompleteInMessage.Attachment.Length - _incompleteInMessage.AttachmentSize;
                    // The chain is rejected for an out-of-order segment number, a segment whose
                    // declared size differs from its byte count, or a segment longer than the
                    // unfilled rest. Later segments of a rejected chain are then logged as
                    // misplaced.
                    if (_expectedSegmentNum != mAtt.SegmentNumber 
                        || mAtt.AttachmentSize != mAtt.Attachment.Length
                        || remainingBytes < mAtt.Attachment.Length)
                    {
                        //One of the segments was from a different chain, or not sequential
                        _dbgLogStream.Write(LogLevelEnum.Warning, $"Segment error \"{msg.MsgType}\" message id = {msg.MsgId} segno = {mAtt.SegmentNumber} nsegs = {mAtt.TotalSegments} attsize = {mAtt.AttachmentSize} attbytes = {mAtt.Attachment.Length} ");
                        _incompleteInMessage = null;
                        return;
                    }
      
                    // The segment is OK - copy part to incompleted message
                    Buffer.BlockCopy(mAtt.Attachment, 0, _incompleteInMessage.Attachment, _incompleteInMessage.AttachmentSize, mAtt.Attachment.Length);

                    _incompleteInMessage.AttachmentSize += mAtt.Attachment.Length;
                    _expectedSegmentNum++;
                    remainingBytes -= mAtt.Attachment.Length;

                    // Check if complete
                    if (_expectedSegmentNum < mAtt.TotalSegments)
                    {
                        return;
                    }

                    // Complete message chain received 
                    
                    // Executive assert - should never be logged
                    if (remainingBytes != 0)
                    {
                        _dbgLogStream.Write(LogLevelEnum.Warning, $"Assembly error \"{msg.MsgType}\" message id = {msg.MsgId} segno = {mAtt.SegmentNumber} nsegs = {mAtt.TotalSegments} attsize = {mAtt.AttachmentSize} attbytes = {mAtt.Attachment.Length} ");
                        _incompleteInMessage = null;
                        return;
                    }
                    _receiveList.Enqueue(_incompleteInMessage);
                    _incompleteInMessage = null;
                }
                else
                {
                    //A new message arrived instead of the expected attachment
                    _dbgLogStream.Write(LogLevelEnum.Warning, $"Misplaced \"{msg.MsgType}\" message id = {msg.MsgId}");
                    _incompleteInMessage = null;
                    // The chain was cleared first, so this recursive call takes the no-chain
                    // branch and goes at most one level deep.
                    HandleIncomingMessage(msg);
                }
            }
        }

        /// <summary>
        /// Errors are not reported after Dispose has started, so handlers are not called on a
        /// torn-down connection.
        /// </summary>
        private void SetError(Exception e)
        {
            if (_isDisposed)
                return;

            _dbgLogStream.Write(LogLevelEnum.Error, $"Exception='{_dbgLogStream.ExpandException(e)}'\r\n statistic: {_stat}");
            OnError?.Invoke(this, e);
        }

        private bool _isDisposed = false;
        /// <summary>
        /// Runs only once. The flag is set first so receiver callbacks and SetError return early.
        /// The worker is cancelled and woken, then given up to one second to finish, and afterwards
        /// the sockets are unhooked and disposed under _locker.
        /// </summary>
        public virtual void Dispose()
        {
            if (_isDisposed)
                return;

            _isDisposed = true;

            try
            {            
                if (_thread != null)
                {
                    _cts.Cancel();
                    _waitEvent.Set();
                    // The wait is capped at one second, and the socket teardown that follows runs
                    // even if the worker has not finished.
                    _thread.Join(1000);
                }
            }
            catch {}

            if (_protocolDbgOption.IsActive && _receiverMain != null)
            {
                UdpLogger.TraceUdpSenderEvent(_dbgLogStream, $"[UID: {UID}] Control protocol Connection disposed {_receiverMain.ReceiverIPEndPoint}");
            }

            using (new DbgLock(_locker))
            {
                if (_receiverMain != null)
                {
                    _receiverMain.OnError -= OnUdpError;
                    _receiverMain.OnPacketReceived -= OnPacketReceived;
                    _receiverMain.Dispose();
                }

                if (_receiverReserve != null)
                {
                    _receiverReserve.OnError -= OnUdpError;
                    _receiverReserve.OnPacketReceived -= OnPacketReceived;
                    _receiverReserve.Dispose();
                }

                if (_senderMain != null)
                {
                    _senderMain.OnError -= OnUdpError;
                    _senderMain.Dispose();
                }

                if (_senderReserve != null)
                {
                    _senderReserve.OnError -= OnUdpError;
                    _senderReserve.Dispose();
                }
            }

            CurrentCounter.OnDispose();
        }

        /// <summary>
        /// Double-checked lazy creation: the volatile read skips the lock once the counter exists,
        /// and the second check under _syncObject stops two threads from each creating one.
        /// </summary>
        private InstanceCounter CurrentCounter
        {
            get
            {
                if (_innerCounter != null)
                {
                    return _innerCounter;
                }

                using (new DbgLock(_syncObject))
                {
                    if (_innerCounter != null)
                    {
                        return _innerCounter;
                    }

                    _innerCounter = new InstanceCounter(_dbgLogStream, 100, "Connection Instances");
                }

                return _innerCounter;
            }
        }
    }
}
