/*
 * Carries events between this process and one peer over TCP. D3EventManager opens a client or a
 * listener from the event_srv settings. It wraps each outgoing event in a root container with
 * routing values, and TcpPackager frames that container as head, header, payload and tail between
 * the BTRA and etra tags. Received bytes are appended to the packager, cut into frames, turned
 * into events and queued. A dispatcher thread then hands them to subscribers, to blocked SendEvent
 * callers or to the host-name handshake. Until a HOST handshake arrives, State stays false:
 * FireEvent returns false, SUBSCRIBE sends block, and endpoints are told of the connection only
 * once the handshake completes.
 */
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Solrovan.Events;
using BELTEZO;
using D23API.driver;
using TORBEVIA.Core;
using D23Common;
using D3API.Common.ValueContainer;
using NetHelpers;
using NetHelpers.Serialization;
using IEvent = Solrovan.Events.IEvent;
using ThreadState = System.Diagnostics.ThreadState;
using Debug = TORBEVIA.Diagnostics.Debug;
using System.ComponentModel.Composition;


namespace EventSystem
{
    /// <summary>
    /// Pairs a parsed event with the connection it arrived on, so a handshake can be answered on
    /// that same connection.
    /// </summary>
    class SenderEvent
    {
        public IEventDrivenTcp Sender;
        public Solrovan.Events.IEvent DataEvent;
    }
    /// <summary>
    /// Frames outgoing containers and cuts incoming byte streams back into events. All buffer and
    /// tag-position state is guarded by SyncLock, because AddData runs in the transport callback
    /// while parsing may run on the translator thread.
    /// </summary>
    class TcpPackager
    {
        /// <summary>
        /// Packed to 9 bytes: the start tag, the size of header plus payload, and a mode byte that
        /// PrepareEventToPost writes as 0.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct TCPBinHead
        {
            public uint Bid;
            public uint Sz;
            public byte Mode;
        }

        /// <summary>
        /// A 4-byte header between head and payload; PrepareEventToPost writes TCPHeadType.MESSAGE
        /// here.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct TCPBinHeadSingleUncompressed
        {
            public uint Type;
        }

        /// <summary>
        /// An 8-byte tail: the CRC of header plus payload, then the end tag.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct TCPBinTail
        {
            public uint Crc;
            public uint Eid;
        }

        private const string Btra = "BTRA";
        private const string Etra = "etra";

        /// <summary>
        /// Byte forms of the tags that CutBufferByTags searches for in the received stream.
        /// </summary>
        private byte[] BtraBytes = Encoding.Default.GetBytes(Btra);
        private byte[] EtraBytes = Encoding.Default.GetBytes(Etra);

        /// <summary>
        /// With sequential layout and Pack = 1 these come to 9, 8 and 4 bytes.
        /// ConvertBinaryToValueContainer uses the same sizes to find where the payload starts and
        /// ends.
        /// </summary>
        private readonly int _HeadSize = Marshal.SizeOf(typeof(TCPBinHead));
        private readonly int _TailSize = Marshal.SizeOf(typeof(TCPBinTail));
        private readonly int _HeaderSize = Marshal.SizeOf(typeof(TCPBinHeadSingleUncompressed));

        private byte[] DataBuffer { get { return _DataBuffer; } set { _DataBuffer = value; } }
        private int HeadSize { get { return _HeadSize; } }
        private int TailSize { get { return _TailSize; } }
        private int HeaderSize { get { return _HeaderSize; } }

        private readonly object SyncLock = new object();

        /// <summary>
        /// Received bytes not yet cut into frames. The array is replaced rather than trimmed in
        /// place whenever a frame is removed.
        /// </summary>
        private byte[] _DataBuffer = new byte[0];
        /// <summary>
        /// A tag position of zero or more is a found offset. A negative n means the tag is not
        /// found yet and the next search starts at -n-1, so -1 means searching from offset 0.
        /// </summary>
        private int _BeginTagPos = -1;
        private int _EndTagPos = -1;

        #region Event Preparateion for post functions
        /// <summary>
        /// Serializes the container and lays out head, header, payload and tail in one exactly
        /// sized array. Example: a 100-byte payload gives Sz = 104 and a 121-byte array (9 + 4 +
        /// 100 + 8).
        /// </summary>
        public byte[] PrepareEventToPost(IValueContainer evt)
        {
            TCPBinHeadSingleUncompressed tcpG2BinHead = new TCPBinHeadSingleUncompressed
            {
                Type = (uint)TCPHeadType.MESSAGE,
            };

            var evBin = ChunkStorage.ConvertValueContainerToBinary(evt);
            var to_send = (uint)(evBin.Length);

            TCPBinHead tcpBinHead = new TCPBinHead
            {
                Bid = FCCHelper.ToFourCC(Btra),
                Sz = to_send + (uint)(HeaderSize),
                Mode = 0
            };

            //BEGIN of HEAD - 9 bytes
            byte[] tcpBinHeadBytes = tcpBinHead.StructToByte();
            var log_buf = new Byte[HeadSize + TailSize + to_send + HeaderSize];
            var log_buf_offset = 0;
            log_buf.AppendBuffers(ref log_buf_offset,
                tcpBinHeadBytes,
                tcpG2BinHead.StructToByte(),
                evBin
                );
            //END OF HEAD


            //BEGIN of TAIL - 8 bytes
            TCPBinTail tcpBinTail = new TCPBinTail
            {
                Crc = CRC.CalcCrc(srcBuf: log_buf, offset: tcpBinHeadBytes.Length, tosend: (int)(HeaderSize + to_send), oldCrc: 0xFFFFFFFF),
                Eid = FCCHelper.ToFourCC(Etra)
            };
            // By this point the CRC has been computed over the header and payload already copied
            // into log_buf from offset 9, seeded with 0xFFFFFFFF. The tail now fills the last 8
            // bytes of the array.
            byte[] tcpBinTailBytes = tcpBinTail.StructToByte();
            log_buf.AppendBuffers(ref log_buf_offset, tcpBinTailBytes);
            //END of TAIL


            return log_buf;
        }

        #endregion Event Preparateion for post functions

        #region Binary -> Event Functions
        /// <summary>
        /// Main function for parsing received byte array from driver to event.
        /// </summary>
        /// <param name="data">Framed binary event data</param>

        private IValueContainer ConvertBinaryToValueContainer(byte[] data)
        {
            // The frame runs from the start tag through the end tag, so the payload lies between
            // the 13 bytes of head and header and the 8-byte tail. Example: a 34-byte frame yields
            // a 13-byte payload.
            var binSize = data.Length - HeadSize - HeaderSize - TailSize;
            var binArray = new byte[binSize];

            Buffer.BlockCopy(data, HeadSize + HeaderSize, binArray, 0, binSize);

            var vc = ChunkStorage.ConvertBinaryToValueContainer(binArray);

            return vc;
        }
        /// <summary>
        /// Returns the next complete event in the buffer, or null when no whole frame is buffered
        /// yet or when cutting or converting failed; failures go to Debug.Fail. Callers loop until
        /// null to drain every frame received so far.
        /// </summary>
        public IEvent EventFromByteArray()
        {
            var watch = Stopwatch.StartNew();
            IEvent evt = null;
            try
            {
                var ba = CutBufferByTags();
                evt = ba != null ? ConvertEvent(ba) : null;
            }
            catch (Exception ex)
            {
                Debug.Fail(ex.Message);
                return null;
            }
            finally
            {
                watch.Stop();
                Debug.WriteLine(string.Format("EventFromByteArray size {0} {1} {2}", this.DataBuffer.Length, evt == null ? "OK" : "dummy", watch.Elapsed.ToString("c")));
            }


            return evt;
        }
        /// <summary>
        /// Removes the first frame from the buffer and returns it, or returns null while a tag is
        /// still missing. Each search resumes where the previous call stopped, so repeated calls on
        /// a growing buffer do not rescan bytes already checked.
        /// </summary>
        private byte[] CutBufferByTags()
        {
            byte[] srcData;
            try
            {
                lock (SyncLock)
                {
                    if (DataBuffer.Length == 0)
                        return null;

                    // find position of BTRA
                    if (_BeginTagPos < 0)
                    {
                        // Decodes the resume offset; the initial -1 decodes to 0.
                        var prev = -_BeginTagPos - 1;
                        _BeginTagPos = ArraysIndexer.SearchBytes(DataBuffer, BtraBytes, prev);
                        // Example: 10 bytes with no start tag store -8, so the next search starts
                        // at offset 7, where a tag cut after three bytes could begin.
                        if (_BeginTagPos < 0)
                        {
                            // A negative search result is decoded the same way. If it points at
                            // least one tag length in, the exception below is caught at the end of
                            // this method, logged, and null is returned.
                            var minus = -_BeginTagPos - 1;
                            if (minus >= BtraBytes.Length)
                            {
                                throw new Exception("Event TCP protocol FAIL - no start tag in data");
                            }
                            // The next search starts where a tag cut by the end of the data may begin.
                            _BeginTagPos = -Math.Max(DataBuffer.Length - BtraBytes.Length + 1, prev) - 1;
                        }
                    }

                    // Still no start tag: keep the resume point and wait for more data.
                    if (_BeginTagPos < 0)
                    {
                        return null;
                    }


                    // -1 means the end tag has not been searched for yet, so the search begins
                    // just past the start tag; otherwise it resumes from the stored point.
                    var start = _EndTagPos == -1 ? _BeginTagPos + BtraBytes.Length : -_EndTagPos - 1;

                    // find position of etra
                    if (_EndTagPos < 0)
                    {
                        _EndTagPos = ArraysIndexer.SearchBytes(DataBuffer, EtraBytes, start);
                        if (_EndTagPos < 0)
                        {
                            // Uses the same resume rule as the start tag. Because start is at
                            // least 4, the stored value is at most -5 and never collides with the
                            // fresh value -1.
                            _EndTagPos = -Math.Max(DataBuffer.Length - EtraBytes.Length + 1, start) - 1;
                        }
                    }


                    if (_EndTagPos < 0)
                    {
                        return null;
                    }


                    // The frame length runs from the start tag to the end of the end tag. Both
                    // tags are 4 bytes, so BtraBytes.Length also serves as the end tag's length.
                    // Example: BTRA at 0 and etra at 30 give 34 bytes.
                    var eventSize = _EndTagPos - _BeginTagPos + BtraBytes.Length;

                    if (eventSize < 0)
                    {
                        TORBEVIA.Diagnostics.Debug.Fail("Impossible situation - tail before head");
                        return null;
                    }

                    // copy event from buffer and return
                    srcData = DataBuffer.SubArray(_BeginTagPos, eventSize);

                    // Bytes after the end tag begin the next frame and are kept. An empty
                    // remainder resets the buffer and both positions instead.
                    var next = _EndTagPos + EtraBytes.Length;
                    if (DataBuffer.Length - next > 0)
                    {
                        DataBuffer = DataBuffer.SubArray(next, DataBuffer.Length - next);
                    }
                    else
                    {
                        ResetBuffer();
                    }

                    // Both positions go back to fresh, so the next call searches the trimmed
                    // buffer from its start.
                    _EndTagPos = _BeginTagPos = -1;

                    return srcData;
                }
            }
            catch (Exception ex)
            {
                // Any failure here is logged and the method returns null; the buffer keeps its
                // bytes.
                Debug.Fail(ex);
            }

            return null;

        }
        /// <summary>
        /// Builds an event from a received root container. Cmd, Src and Dst become type, sender and
        /// receiver, and every other top-level value, such as Type or Id, is copied as a value. The
        /// ARGS sub-container written by TransferEvent is then copied into the event. A container
        /// whose Type is ASK is rejected with NotImplementedException.
        /// </summary>
        private IEvent ConvertEvent(byte[] buf)
        {
            var vc = ConvertBinaryToValueContainer(buf);
            if (vc == null) throw new ArgumentNullException("IValueContainer cs");
            var typeValue = vc.GetValue("Type");
            if (typeValue != null)
            {
                if (typeValue.ToString() == "ASK")
                {
                    throw new NotImplementedException(string.Format("Type == ASK \r\n{0}", ValueContainerTracer.Trace(vc)));
                }
            }

            var evt = EventManager.CreateFentetorEvent();

            evt.Type = vc.GetValue<string>("Cmd");
            evt.Sender = vc.GetValue<string>("Src");
            evt.Receiver = vc.GetValue<string>("Dst");

            foreach (var par in vc.Values.Where(value => value.Name != "Cmd" &&
                                                         value.Name != "Src" &&
                                                         value.Name != "Dst"))
            {
                evt.SetValue(par.Name, par.Value);
            }

            var eventArgsVc = vc.GetContainer("ARGS");
            if (eventArgsVc != null)
            {
                D2ValueContainer.CopyContainer(eventArgsVc, evt);
            }


            return evt;
        }
        #endregion

        /// <summary>
        /// Appends the first bytes_count bytes of data under the lock. The field is resized
        /// directly because a property cannot be passed by ref. Stored tag positions stay valid
        /// because bytes are only ever added at the end.
        /// </summary>
        public void AddData(byte[] data, int bytes_count)
        {
            int initial_pos;
            lock (SyncLock)
            {
                // account already received data
                initial_pos = DataBuffer.Length;

                Array.Resize(ref _DataBuffer, bytes_count + initial_pos);
                // append new data
                Buffer.BlockCopy(data, 0, DataBuffer, initial_pos, bytes_count);
            }
        }

        /// <summary>
        /// Drops every buffered byte, including a partly received frame, and clears both search
        /// positions.
        /// </summary>
        public void ResetBuffer()
        {
            lock (SyncLock)
            {
                _BeginTagPos = -1;
                _EndTagPos = -1;
                DataBuffer = new byte[0];
            }
        }
    }

    static class TcpBuffer
    {
        /// <summary>
        /// Copies each source array in turn into dst_buffer and advances dst_offset past it, so
        /// successive calls continue where the last one stopped. Buffer.BlockCopy throws if an
        /// array does not fit.
        /// </summary>
        public static void AppendBuffers(this byte[] dst_buffer, ref int dst_offset, params byte[][] src_arrays)
        {
            foreach (var array in src_arrays)
            {
                Buffer.BlockCopy(array, 0, dst_buffer, dst_offset, array.Length);
                dst_offset += array.Length;
            }
        }
        /// <summary>
        /// Returns a new array holding length elements starting at index; Array.Copy throws when
        /// that range lies outside data.
        /// </summary>
        public static T[] SubArray<T>(this T[] data, int index, int length)
        {
            T[] result = new T[length];
            Array.Copy(data, index, result, 0, length);
            return result;
        }
    }

    /// <summary>
    /// The event is itself a value container named ARGS. TransferEvent adds it under that name to
    /// the outgoing root container, and ConvertEvent copies an ARGS container back into a new
    /// event.
    /// </summary>
    internal class EventImpl : D2ValueContainer, IEvent
    {
        bool IsDisposed = false;

        public EventImpl()
            : base("ARGS")
        {
        }

        #region IEvent Members

        /// <summary>
        /// Backing field for Type; the event type travels as the Cmd value of the root container.
        /// </summary>
        public string Cmd;

        public string Type
        {
            get { return Cmd; }
            set { Cmd = value; }
        }

        public EvtAddress Src;
        public EvtAddress Dst;

        /// <summary>
        /// Sender and Receiver are stored as EvtAddress and read back as its string form; each is
        /// null until set.
        /// </summary>
        public string Receiver
        {
            get
            {
                if (Dst != null)
                    return Dst.ToString();
                return null;
            }
            set
            {
                Dst = new EvtAddress(value);
            }
        }
        public string Sender
        {
            get
            {
                if (Src != null)
                    return Src.ToString();
                return null;
            }
            set
            {
                Src = new EvtAddress(value);
            }
        }

        #endregion

        /// <summary>
        /// Finalization only reaches Dispose, which sets a flag and suppresses further
        /// finalization.
        /// </summary>
        ~EventImpl()
        {
            Dispose();
        }

        /// <summary>
        /// Clone().
        /// </summary>
        public Object Clone()
        {
            // MemberwiseClone is a shallow copy: every reference field, including those the base
            // container holds, points to the same objects as in the original.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Dispose().
        /// </summary>
        public void Dispose()
        {
            // Only marks the object; repeat calls return at once.
            if (IsDisposed)
                return;

            IsDisposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The event as XML: an element named as its container, the event type as its TYPE
        /// attribute, an element with the text of each value and one for each sub container.
        /// </summary>
        public string SaveToXmlStr()
        {
            System.Xml.Linq.XElement root = ToXml(this);
            root.SetAttributeValue("TYPE", Type);
            return root.ToString();
        }

        static System.Xml.Linq.XElement ToXml(TORBEVIA.Core.IValueContainer container)
        {
            // EncodeLocalName escapes characters that are not allowed in XML names, so any
            // container or value name can become an element name.
            var element = new System.Xml.Linq.XElement(System.Xml.XmlConvert.EncodeLocalName(container.Name));
            foreach (IValue value in container.Values)
                element.Add(new System.Xml.Linq.XElement(System.Xml.XmlConvert.EncodeLocalName(value.Name), value.Value));
            foreach (TORBEVIA.Core.IValueContainer child in container.Containers)
                element.Add(ToXml(child));
            return element;
        }

        /// <summary>
        /// Takes the values of the XML form of a value container (as D3API's VCXmlLoader reads it):
        /// each element of the root is a value typed by its "dt" attribute (i8, i4, f, d, else text),
        /// or a node when it holds elements. False when the text is no XML.
        /// </summary>
        public bool LoadFromXmlStr(string str)
        {
            System.Xml.Linq.XElement root;
            try { root = System.Xml.Linq.XElement.Parse(str); }
            catch (System.Xml.XmlException) { return false; }
            // Values are added to this event without removing earlier ones. A number that fails to
            // parse throws instead of returning false.
            LoadValues(this, root);
            return true;
        }

        /// <summary>
        /// Elements that have child elements become nodes filled recursively. A missing dt
        /// attribute casts to null and falls to the text case. Numbers are parsed with the
        /// invariant culture, so the decimal separator does not depend on the machine's locale.
        /// </summary>
        static void LoadValues(Solrovan.IValueContainer node, System.Xml.Linq.XElement element)
        {
            var invariant = System.Globalization.CultureInfo.InvariantCulture;
            foreach (System.Xml.Linq.XElement x in element.Elements())
            {
                string name = x.Name.LocalName;
                if (x.HasElements) { LoadValues(node.CreateNode(name, ""), x); continue; }
                switch ((string)x.Attribute("dt"))
                {
                    case "i8": node.SetValue(name, long.Parse(x.Value, invariant)); break;
                    case "i4": node.SetValue(name, int.Parse(x.Value, invariant)); break;
                    case "f": node.SetValue(name, float.Parse(x.Value, invariant)); break;
                    case "d": node.SetValue(name, double.Parse(x.Value, invariant)); break;
                    default: node.SetValue(name, x.Value); break;
                }
            }
        }
    }

    /// <summary>
    /// One shared instance exported through MEF. It holds a single transport, created on the first
    /// Connect, plus a translator thread and a dispatcher thread started alongside it.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IEventManager))]
    public class D3EventManager : IEventManager, IDisposable
    {
        /// <summary>
        /// Defaults used when the settings file yields no entry: a listener on all interfaces at
        /// port 7601.
        /// </summary>
        private string IPServer = "0.0.0.0";
        private int Port = 7601;
        private string SocketType = "SERVER";

        /// <summary>
        /// Overwritten in the constructor by XMLReader.ReadXml; sent as the HOST value of every
        /// handshake.
        /// </summary>
        private string _hostName = "D3_Host";
        public string HostName
        {
            get
            {
                return _hostName;
            }
            set
            {
                _hostName = value;
            }
        }
        private const string EHost = "HOST";
        private const string EType = "Type";


        private readonly object _lock = new object();

        /// <summary>
        /// Cancelled by Dispose. This ends both worker threads and any notification task that has
        /// not started yet.
        /// </summary>
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();

        private IEventDrivenTcp EventDrivenTcp;

        private Subscribers MySubscribers;

        private TcpPackager Packager;

        /// <summary>
        /// Opened when a handshake completes and closed on disconnect; SUBSCRIBE sends and
        /// resubscription wait on it.
        /// </summary>
        private ManualResetEvent ResultHandShake = new ManualResetEvent(false);

        /// <summary>
        /// EventInQueue wakes the dispatcher when events are queued; DataEvent wakes the translator
        /// when the main transport delivers bytes. As auto-reset events, several signals can
        /// collapse into one, so each wake drains everything pending.
        /// </summary>
        private AutoResetEvent EventInQueue = new AutoResetEvent(false);
        private AutoResetEvent DataEvent = new AutoResetEvent(false);

        /// <summary>
        /// Pending SendEvent calls, keyed by reply id.
        /// </summary>
        private WaitersDictionary Waiters = new WaitersDictionary();

        private Thread WrThread;
        private Thread TrThread;

        /// <summary>
        /// Shared by all instances and incremented atomically, so each SendEvent gets a distinct id
        /// starting at 1.
        /// </summary>
        private static int replayMsgId;

        /// <summary>
        /// True after a handshake and false after a disconnect. Setting it to the value it already
        /// has does nothing, so endpoints are not notified twice.
        /// </summary>
        private bool _State;
        private bool State
        {
            get
            {
                return _State;
            }
            set
            {
                if (value == _State)
                {
                    return;
                }
                _State = value;
                OnStateChanged();

                // update connection state in notification service
                // Each endpoint is told on its own thread: one that waits for its first
                // subscription does not hold up the others.
                var handlers = OnConnected;
                if (handlers != null)
                    foreach (OnSetConnected handler in handlers.GetInvocationList())
                        Task.Factory.StartNew(() => handler(value), _cts.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            }
        }
        /// <summary>
        /// Set when the host drops the connection, so the next Connected status triggers
        /// resubscription.
        /// </summary>
        private bool DisconectedByHost = false;
        private bool IsDisposed = false;

        /// <summary>
        /// Name from the last accepted handshake; a client refuses a different name after
        /// reconnecting.
        /// </summary>
        private string HandShakeHostName;

        /// <summary>
        /// OnSubscribe is raised by ReSubscribeAll after a reconnect; OnConnected is raised by the
        /// State setter.
        /// </summary>
        public delegate void OnReSubscribe();
        public event OnReSubscribe OnSubscribe;
        public delegate void OnSetConnected(bool state);
        public event OnSetConnected OnConnected;

        private void OnStateChanged()
        {
        }

        #region Constructors
        /// <summary>
        /// Reads the transport settings, and the host name, from SYSTEM\event_srv.xml under the
        /// application base directory, using only the first entry. A non-numeric port makes
        /// Int32.Parse throw here.
        /// </summary>
        public D3EventManager()
        {
            MySubscribers = new Subscribers();
            Packager = new TcpPackager();

            string systemPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM");
            var eventSystemSettingsPath = System.IO.Path.Combine(systemPath ,string.Format("{0}.xml", "event_srv"));
            Debug.WriteLine("Full file path of settings event system: "+ eventSystemSettingsPath);
            var configVal = XMLReader.ReadXml(eventSystemSettingsPath, out _hostName);
            var config = configVal.FirstOrDefault();
            if (config != null)
            {
                this.IPServer = config.IP;
                this.Port = Int32.Parse(config.Port);
                this.SocketType = config.Type;
                Debug.WriteLine(string.Format("IPServer: {0} , Port: {1}, SocketType {2}", this.IPServer, this.Port, this.SocketType));
            }
            else
            {
                Debug.WriteLine("XMLReader.ReadXml event system setting return empty collection");
            }
        }
        #endregion
        #region Сommunication functions
        /// <summary>
        /// Creates and starts the transport on the first call only, under _lock: a client when
        /// SocketType is CLIENT, a listener otherwise. It then registers the endpoint as a
        /// subscriber and returns a connection hooked to resubscription and connection-state
        /// notifications. A failed registration is only logged, and the connection is still
        /// returned.
        /// </summary>
        public IEventServerConnection Connect(IEventEndPoint target, string notification_thread_name)
        {
            lock(_lock)
            {
                if (EventDrivenTcp == null)
                {
                    Debug.WriteLine(SocketType);
                    switch (SocketType)
                    {
                        case "CLIENT":
                            StartTCPConnection(IPServer, Port);
                            break;
                        case "SERVER":
                        default:
                            StartTCPServer(IPServer, Port);
                            break;
                    }
                }
            }

            if(!MySubscribers.TryAdd(target, notification_thread_name))
            {
                Debug.Fail("MySubscribers not added ", target.EventEndPointName);
            }

            var eventServerConnection = new EventServerConnection() { EventEndPointName = target.EventEndPointName };

            OnSubscribe += eventServerConnection.ReSubscribe;
            OnConnected += eventServerConnection.ConnectedSet;
            // An endpoint that connects after the handshake gets its subscription sent now.
            if (State)
                Task.Factory.StartNew(() => eventServerConnection.ConnectedSet(true), _cts.Token);
            return eventServerConnection;
        }

        #region Events translation

        public IEvent CreateFentetorEvent()
        {
            return new EventImpl();
        }

        /// <summary>
        /// Reply id 0 marks a one-way event, with no waiter and Type EVT. Returns false when no
        /// handshake is in effect or sending failed.
        /// </summary>
        public bool FireEvent(IEvent evt)
        {
            IEvent r_evt = null;
            return TransferEvent(evt, 0, ref r_evt);
        }

        /// <summary>
        /// Sends a shallow clone of evt inside a root container holding Type (EVT, or ASK when a
        /// reply is wanted), Src, Dst (SYS_THR when there is no receiver), Cmd and, for replies,
        /// Id. With a non-zero reply id the call blocks until the dispatcher completes the waiter,
        /// and the reply comes back through replay_evt.
        /// </summary>
        private bool TransferEvent(IEvent evt, int replay_id, ref IEvent replay_evt)
        {
            var clone = (IEvent)evt.Clone();

            // An UnSubscribe from an unknown sender succeeds without sending anything; a known
            // sender is marked unsigned before the message goes out.
            if(clone.Type == "UnSubscribe" && clone.Sender != null)
            {
                Subscriber subscribedClient;
                MySubscribers.TryGetValue(clone.Sender, out subscribedClient);
                if(subscribedClient == null)
                {
                    return true;
                }
                subscribedClient.Signed = false;
            }
            else if (clone.Type == "SUBSCRIBE")
            {
                // A SUBSCRIBE waits on the handshake gate before State is checked; Dispose also
                // opens the gate.
                ResultHandShake.WaitOne();
            }

            if (!State)
            {
                return false;
            }

            IValueContainer vc = new TORBEVIA.Core.ValueContainer("root");
            vc.AddContainer((IValueContainer)clone);
            var no_replay = replay_id == 0;
            vc.SetValue(EType, no_replay ? "EVT" : "ASK");
            if (clone.Sender != null)
            {
                vc.SetValue("Src", clone.Sender);
            }
            vc.SetValue("Dst", clone.Receiver ?? "SYS_THR");
            vc.SetValue("Cmd", clone.Type);

            Waiter waiter = null;

            if (!no_replay)
            {
                // Replies are completed on the dispatcher thread, so blocking that thread here
                // would leave the wait without anyone to end it.
                if (Thread.CurrentThread.ManagedThreadId == WrThread.ManagedThreadId)
                {
                    throw new Exception("Do not use event notify thread for blocking call.");
                }

                vc.SetValue("Id", replay_id);
                waiter = new Waiter(replay_id, evt.Type);
                // WaitersDictionary.Add throws on a repeated id. Because this runs before the try,
                // that exception reaches the caller.
                Waiters.Add(replay_id, waiter);
            }


            try
            {
                var data = Packager.PrepareEventToPost(vc);

                EventDrivenTcp.Send(data);
                Debug.WriteLine(ValueContainerTracer.Trace(vc));
                if (waiter != null)
                {
                    // Waits in 60-second slices, logging each overrun, with no overall limit. The
                    // handle is set by a REP or ERR reply, or by cancelWaiters on shutdown.
                    while (!waiter.WaitHandle.WaitOne(60 * 1000))
                        Debug.WriteLine("Too long wait:" + waiter.ToString());
                    // Replay stays null after an ERR reply or on shutdown. The exception is caught
                    // below, the waiter is removed and false is returned.
                    if (waiter.Replay == null)
                    {
                        throw new Exception("No replay on event:" + waiter.ToString());
                    }
                    replay_evt = waiter.Replay;
                }
                return true;
            }
            catch (Exception e)
            {
                if (replay_id != 0)
                {
                    Waiters.Remove(replay_id);
                }

                Debug.Fail(e);
            }

            return false;
        }

        /// <summary>
        /// Returns the reply event, or null when the transfer failed, the peer answered ERR or no
        /// handshake is in effect.
        /// </summary>
        public IEvent SendEvent(IEvent evt)
        {
            var rid = Interlocked.Increment(ref replayMsgId);
            IEvent replay = null;
            TransferEvent(evt, rid, ref replay);


            return replay;
        }

        /// <summary>
        /// Accepted for the interface; does nothing.
        /// </summary>
        public void DisableLog(string evt_type, string sender, string receiver)
        {
            return;
        }

        #endregion


        /// <summary>
        /// Sends a bare HOST container, not wrapped like other events, holding Type = HOST and this
        /// HostName. A ReconnectableTcpClient2 sender is answered directly; any other sender is
        /// answered through the manager's transport. Returns true or rethrows after logging.
        /// </summary>
        private bool Handshake(IEventDrivenTcp sender)
        {
            try
            {
                var evt = CreateFentetorEvent();
                evt.SetValue(EType, EHost);
                evt.SetValue(EHost, HostName);

                var tcpClient = sender as ReconnectableTcpClient2;
                if (tcpClient != null)
                {
                    ReconnectableTcpClient2 client = (ReconnectableTcpClient2)(sender);
                    client.Send(Packager.PrepareEventToPost((IValueContainer)evt));
                }
                else
                {
                    EventDrivenTcp.Send(Packager.PrepareEventToPost((IValueContainer)evt));
                }
                Debug.WriteLine("Handshake sent to " + HandShakeHostName);
                return true;
            }
            catch (Exception e)
            {
                Debug.Fail(e.Message);
                throw;
            }
        }

        /// <summary>
        /// Builds the reconnecting client, then starts threads and connects through Initialize.
        /// </summary>
        private void StartTCPConnection(string ip_address, int event_end_point_port)
        {
            EventDrivenTcp = new ReconnectableTcpClient2(IPAddress.Parse(ip_address), event_end_point_port, autoreconnect: true);

            Initialize();
        }

        /// <summary>
        /// Builds the listener, then starts threads and connects through Initialize.
        /// </summary>
        private void StartTCPServer(string ip_address, int event_end_point_port)
        {
            EventDrivenTcp = new EventDrivenTcpListener(IPAddress.Parse(ip_address), event_end_point_port);

            Initialize();
        }

        /// <summary>
        /// Starts the translator and dispatcher threads before hooking transport events and
        /// connecting, so both are already waiting when data or status changes arrive.
        /// </summary>
        private void Initialize()
        {
            if (EventDrivenTcp == null)
                return;

            TrThread = new Thread(EventTranslate)
            {
                IsBackground = true,
                Priority = ThreadPriority.BelowNormal
            };
            TrThread.Start();

            WrThread = new Thread(EventDispatcher)
            {
                IsBackground = true,
                Priority = ThreadPriority.BelowNormal
            };
            WrThread.Start();

            EventDrivenTcp.DataReceived += EventTCP_DataReceived;
            EventDrivenTcp.ConnectionStatusChanged += EventTCP_ConnectionStatusChanged;

            EventDrivenTcp.Connect();
        }

        /// <summary>
        /// Acts only after a drop by the host. A task waits for the next handshake, then raises
        /// OnSubscribe so each connection resends its subscriptions. The flag is cleared at once,
        /// before the task runs, so a later Connected status does not start a second task.
        /// </summary>
        private void ReSubscribeAll()
        {
            if (!DisconectedByHost)
                return;

            Task.Factory.StartNew(() =>
            {
                ResultHandShake.WaitOne();
                if (OnSubscribe == null) return;
                OnSubscribe();
            }, 
            _cts.Token);

            DisconectedByHost = false;
        }

        private void EventTCP_ConnectionStatusChanged(IEventDrivenTcp sender_driven_tcp, ConnectionStatus status)
        {
            Debug.WriteLine("EventTCP_ConnectionStatusChanged: " + status);

            // A host drop keeps buffered bytes and flags resubscription; a drop by the user also
            // discards any partial frame. Both close the handshake gate, so new SUBSCRIBE sends
            // wait.
            switch (status)
            {
                case ConnectionStatus.Connected:
                    ReSubscribeAll();
                    break;

                case ConnectionStatus.DisconnectedByHost:
                    State = false;
                    ResultHandShake.Reset();
                    DisconectedByHost = true;
                    break;

                case ConnectionStatus.DisconnectedByUser:
                    State = false;
                    ResultHandShake.Reset();
                    Packager.ResetBuffer();
                    break;
                case ConnectionStatus.AutoReconnecting:
                case ConnectionStatus.Disconnected:
                default:
                    break;
            }

        }

        /// <summary>
        /// Appends the bytes to the single packager. Data from a connection other than the
        /// manager's own transport is parsed right here and queued with that connection as sender.
        /// Data from the transport itself is left to the translator thread.
        /// </summary>
        private void EventTCP_DataReceived(IEventDrivenTcp sender, byte[] data, int bytes_count)
        {
            if (data == null) return;

            Packager.AddData(data, bytes_count);

            if (!ReferenceEquals(sender, EventDrivenTcp))
            {
                IEvent evt;
                while ((evt = Packager.EventFromByteArray()) != null)
                {
                    var senderEvent = new SenderEvent { DataEvent = evt, Sender = sender };
                    RecievedEvents.Enqueue(senderEvent);
                    EventInQueue.Set();
                }
                return;
            }
            else
            {
                DataEvent.Set();
            }
        }

        System.Collections.Concurrent.ConcurrentQueue<SenderEvent> RecievedEvents = new System.Collections.Concurrent.ConcurrentQueue<SenderEvent>();

        /// <summary>
        /// Wakes every pending SendEvent without a reply, so each ends with the no-reply exception
        /// and returns null.
        /// </summary>
        void cancelWaiters()
        {
            foreach (var waiter in Waiters)
                waiter.Value.WaitHandle.Set();
        }

        /// <summary>
        /// Runs until cancellation: WaitAny returns 0 for the token and 1 for DataEvent. Each wake
        /// drains all complete frames and queues them with the transport as sender.
        /// </summary>
        private void EventTranslate()
        {
            IEvent evt = null;
            while (WaitHandle.WaitAny(new WaitHandle[] { _cts.Token.WaitHandle, DataEvent }) != 0)
            {
                evt = null;
                while((evt = Packager.EventFromByteArray()) != null)
                {
                    var senderEvent = new SenderEvent { DataEvent = evt, Sender = EventDrivenTcp };
                    RecievedEvents.Enqueue(senderEvent);
                    EventInQueue.Set();
                }
            }
        }

        /// <summary>
        /// The first while runs at most once: cancellation before any event arrives releases the
        /// waiters and ends the thread. After that, each wake dispatches every queued event by its
        /// Type value, sending HOST to the handshake and EVT, REP and ERR to DispatchEvent; other
        /// types are only asserted. Cancellation ends the loop after releasing the waiters.
        /// </summary>
        private void EventDispatcher()
        {
            while(WaitHandle.WaitAny(new WaitHandle[] { _cts.Token.WaitHandle, EventInQueue }) == 0)
            {
                cancelWaiters();
                return;
            }
            while (true)
            {
                SenderEvent result_event;
                while (RecievedEvents.TryDequeue(out result_event))
                {
                    var etObj = result_event.DataEvent.GetValue(EType);
                    // A missing Type becomes an empty string and lands in the default case.
                    var evt_type = etObj == null ? string.Empty : etObj.ToString();
                    switch (evt_type)
                    {
                        case EHost:
                            try
                            {
                                DispatchHandshake(result_event);
                            }
                            catch (Exception e)
                            {
                                Debug.Fail(e, "Handshake dispatch failed");
                            }
                            break;


                        case "EVT":
                        case "REP":
                        case "ERR":
                            DispatchEvent(result_event.DataEvent, evt_type);
                            break;
                        case "ASK":
                            Debug.Assert(false, "Events of type ASK are not supported");
                            break;

                        default:
                            Debug.Assert(false, "Unknown event type:" + evt_type);
                            break;
                    }
                }

                if (WaitHandle.WaitAny(new WaitHandle[] { _cts.Token.WaitHandle, EventInQueue }) != 0)
                    continue;
                cancelWaiters();
                break;
            }
        }

        /// <summary>
        /// Accepts the peer's host name when this side listens, when no name is known yet, or when
        /// the name matches the last one; otherwise it throws, and the dispatcher logs the
        /// exception. Under _lock, shared with Connect, it answers with its own HOST frame, sets
        /// State (which notifies the endpoints) and opens the gate.
        /// </summary>
        private void DispatchHandshake(SenderEvent evt)
        {
            var hostObj = evt.DataEvent.GetValue(EHost);
            if (hostObj == null) return;

            if (EventDrivenTcp is EventDrivenTcpListener || string.IsNullOrEmpty(HandShakeHostName) || HandShakeHostName == hostObj.ToString())
            {
                HandShakeHostName = hostObj.ToString();

                Debug.WriteLine("Handshake received from " + HandShakeHostName);
                lock (_lock)
                {
                    if (!Handshake(evt.Sender))
                    {
                        throw new Exception("Handshake failed");
                    }

                    State = true;
                    ResultHandShake.Set();
                }
            }
            else
            {
                throw new ConfigurationErrorsException("After reconnecting host_name changed");
            }
        }

        private void DispatchEvent(IEvent evt, string type)
        {
            try
            {
                _dispatchEvent(evt, type);
            }
            catch (Exception e)
            {
                Debug.Fail(e, "Event dipatch failed");
            }
        }

        /// <summary>
        /// REP and ERR carry the Id of the waiting SendEvent. Example: a REP with Id 5 removes
        /// waiter 5, stores the event as its Replay and wakes it, while an ERR with Id 5 wakes it
        /// with a null Replay. An ERR with Id 0 only logs its ERR_STR; a REP with Id 0 throws, and
        /// DispatchEvent logs it.
        /// </summary>
        private void _dispatchEvent(IEvent evt, string type)
        {
            switch (type)
            {
                case "ERR":
                case "REP":
                    var replayId = evt.Load("Id", 0);
                    if (replayId == 0)
                    {
                        if (type == "REP")
                            throw new Exception("Zero replay ID");
                    }
                    else
                    {
                        Waiter waiter = null;
                        if (Waiters.TryRemove(replayId, out waiter))
                        {
                            waiter.Replay = type == "REP" ? evt : null;
                            waiter.WaitHandle.Set();
                        }
                        else
                        {
                            Debug.Fail("No waiter with id:" + replayId);
                        }
                    }
                    if (type == "ERR")
                    {
                        var errMsg = evt.Load("ERR_STR", "");
                        Debug.Fail("Error message:"+errMsg);
                        break;
                    }

                    break;

                // One-way events go to every registered subscriber.
                case "EVT":
                    MySubscribers.RaiseOnEventOnSubscribers(evt);
                    break;
            }
        }

        #endregion

        #region Dispose function
        /// <summary>
        /// Repeat calls return at once. Cancels the token so both threads leave their waits, and
        /// opens the handshake gate so blocked SUBSCRIBE sends and resubscription tasks continue.
        /// Then it joins each thread for up to 15 seconds. Each wait handle is disposed only after
        /// the thread that waits on it has been joined, and cancelWaiters releases any SendEvent
        /// still blocked.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            IsDisposed = true;

            _cts.Cancel();

            ResultHandShake.Set();
            ResultHandShake.Dispose();

            Packager.ResetBuffer();

            if (EventDrivenTcp != null)
            {
                EventDrivenTcp.DataReceived -= EventTCP_DataReceived;
            }

            if (TrThread != null)
            {
                try
                {
                    TrThread.Join(15 * 1000);
                }
                catch (ThreadInterruptedException e)
                {
                    Debug.Fail(e, TrThread.Name);
                }
            }

            DataEvent.Dispose();

            if (WrThread != null)
            {
                try
                {
                    WrThread.Join(15 * 1000);
                }
                catch (ThreadInterruptedException e)
                {
                    Debug.Fail(e, WrThread.Name);
                }
            }
            cancelWaiters();

            EventInQueue.Dispose();

            _cts.Dispose();
        }
        #endregion
        /// <summary>
        /// One pending SendEvent: the reply slot, the handle the dispatcher sets, and a stopwatch
        /// used only to report the wait time in ToString.
        /// </summary>
        private class Waiter
        {
            public IEvent Replay;
            public int Number;
            public string Title;
            private System.Diagnostics.Stopwatch spentTime = new System.Diagnostics.Stopwatch();
            
            public ManualResetEvent WaitHandle = new ManualResetEvent(false);

            public Waiter(int number, string title)
            {
                spentTime.Start();
                Number = number;
                Title = title;
            }

            public override string ToString()
            {
                var ret = "Id:" + Number.ToString();
                if (Title != null)
                {
                    ret += " " + Title;
                }

                ret += ", wait time:" + spentTime.Elapsed.ToString();
                return ret;
            }
        }

        /// <summary>
        /// Add throws when the id is already present, through the update delegate of AddOrUpdate.
        /// Remove ignores a missing id and reports it by returning false.
        /// </summary>
        private class WaitersDictionary : ConcurrentDictionary<int, Waiter>
        {
            public bool Remove(int id)
            {
                Waiter val = null;
                return TryRemove(id, out val);
            }

            public void Add(int key, Waiter w)
            {
                AddOrUpdate(key, w, (k, v) => { throw new Exception("Duplicated waiter id:" + k.ToString()); });
            }
        }
    }
}
