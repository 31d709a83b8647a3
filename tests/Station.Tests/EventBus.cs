using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using Solrovan;
using Solrovan.Events;
using Xunit;

namespace Station.Tests
{
    /// <summary>
    /// The event server stand-in on 127.0.0.1 and a free port, written into the sample setting
    /// SYSTEM/event_srv.xml of the test folder before the station's event manager reads it.
    /// </summary>
    static class EventBus
    {
        static EventServer.EventServer _server;

        public static int Port { get; private set; }

        public static void Start()
        {
            if (_server != null) return;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "event_srv.xml");
            XDocument doc = XDocument.Load(file);
            XElement tcp = doc.Root.Element("TCP");
            tcp.SetAttributeValue("PORT", Port);
            doc.Save(file);
            _server = new EventServer.EventServer(doc.Root.Attributes().First().Value, IPAddress.Parse(tcp.Attribute("IP").Value), Port);
            _server.Start();
        }

        /// <summary>Waits for a condition that other threads make true.</summary>
        public static void WaitFor(Func<bool> condition, string what)
        {
            DateTime deadline = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "Timed out: " + what);
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }
    }

    /// <summary>
    /// An endpoint of the test on the event bus: it keeps what reaches it and may answer it.
    /// </summary>
    class BusEndPoint : IEventEndPoint
    {
        public readonly BlockingCollection<IEvent> Received = new BlockingCollection<IEvent>();
        public Func<IEvent, bool> Answer = e => false;
        public readonly IEventServerConnection Connection;

        /// <summary>Connects with its first subscription and waits until it is on the server.</summary>
        public BusEndPoint(string name, string type)
        {
            EventEndPointName = name;
            Connection = EventManager.Connect(this, "test");
            Connection.Subscribe(type, null, null);
            EventBus.WaitFor(() => Connection.Connected, name + " connected");
        }

        public string EventEndPointName { get; private set; }

        public bool OnAcceptEvent(IEvent evt) { return true; }

        public IEvent OnEvent(IEvent incoming)
        {
            if (!Answer(incoming))
                Received.Add(incoming);
            return null;
        }

        /// <summary>The next event of the type, others before it are passed over.</summary>
        public IEvent Next(string type)
        {
            DateTime deadline = DateTime.Now.AddSeconds(20);
            IEvent evt;
            while (Received.TryTake(out evt, 100) || DateTime.Now < deadline)
            {
                if (evt != null && evt.Type == type) return evt;
                System.Windows.Forms.Application.DoEvents();
            }
            throw new Xunit.Sdk.XunitException(EventEndPointName + " got no " + type);
        }

        public void Fire(string type, string receiver, params object[] values)
        {
            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Type = type;
            evt.Sender = EventEndPointName;
            evt.Receiver = receiver;
            for (int i = 0; i < values.Length; i += 2)
                ((IValueContainer)evt).SetValue((string)values[i], values[i + 1]);
            EventManager.FireEvent(evt);
        }
    }
}
