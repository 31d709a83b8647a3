// Stand-in for an RDS encoder host: the outside program (not in the tree) that drives an RDS encoder
// for the station's event bus. It answers 014's RDS direct control: RDS_HOST_PING with RDS_HOST_PONG,
// RDS_GET_DIRECTOWNER and RDS_SET_DIRECTOWNER with RDS_INFO_DIRECTOWNER (the owner it keeps), and it
// takes the PS and radio texts and the clear requests, writing on the console what the encoder sends.
using System;
using System.Threading;
using EventSystem;
using Solrovan;
using Solrovan.Events;

namespace RDSHost
{
    public class RdsHost : IEventEndPoint
    {
        private string _ownerHost = "", _ownerSender = "";
        private readonly IEventServerConnection _connection;

        /// <summary>
        /// Its endpoint has the host's name, to which the RDS control sends its ping; the other
        /// requests have no receiver (SYS_THR on the bus), and it subscribes to all such events.
        /// </summary>
        public RdsHost()
        {
            EventEndPointName = EventManager.HostName;
            _connection = EventManager.Connect(this, "RDS");
            _connection.Subscribe(null, "SYS_THR", null);
        }

        public string EventEndPointName { get; private set; }

        public bool OnAcceptEvent(IEvent evt) { return true; }

        public IEvent OnEvent(IEvent evt)
        {
            var args = (IValueContainer)evt;
            switch (evt.Type)
            {
                case "RDS_HOST_PING":
                    Console.WriteLine("Ping from " + evt.Sender);
                    Answer("RDS_HOST_PONG", evt.Sender, "HOST_NAME", EventManager.HostName);
                    break;
                case "RDS_SET_DIRECTOWNER":
                    _ownerHost = (string)args.GetValue("HOST_NAME") ?? "";
                    _ownerSender = (string)args.GetValue("SENDER_NAME") ?? "";
                    Console.WriteLine("Direct owner: " + (_ownerHost + "." + _ownerSender).Trim('.'));
                    goto case "RDS_GET_DIRECTOWNER";
                case "RDS_GET_DIRECTOWNER":
                    Answer("RDS_INFO_DIRECTOWNER", evt.Sender, "HOST_NAME", _ownerHost, "SENDER_NAME", _ownerSender);
                    break;
                case "RDS_STR":
                    Console.WriteLine("PS: {0} ({1} ms, {2} times)", args.GetValue("TXT"), args.GetValue("LEN"), args.GetValue("COUNT"));
                    break;
                case "RDS_RT":
                    Console.WriteLine("RT: {0} ({1} ms)", args.GetValue("TXT"), args.GetValue("DUR"));
                    break;
                case "RDS_CLEAR_ALL":
                case "RDS_CLEAR_PS":
                case "RDS_CLEAR_RT":
                    Console.WriteLine(evt.Type.Substring(4));
                    break;
            }
            return null;
        }

        /// <summary>The answer goes to the sender of the request.</summary>
        private void Answer(string type, string receiver, params object[] values)
        {
            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Type = type;
            evt.Sender = EventEndPointName;
            evt.Receiver = receiver;
            for (int i = 0; i < values.Length; i += 2)
                ((IValueContainer)evt).SetValue((string)values[i], values[i + 1]);
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// RDSHost.exe [host name]: its host name on the event bus (default RDS_Host); the event
        /// server's address is in SYSTEM/event_srv.xml beside the program. It runs until it is killed.
        /// </summary>
        public static void Main(string[] args)
        {
            EventManager.Implementation = new D3EventManager { HostName = args.Length > 0 ? args[0] : "RDS_Host" };
            new RdsHost();
            Console.WriteLine("RDS host {0} is on the event bus", EventManager.HostName);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
