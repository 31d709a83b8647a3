// Stand-in for an Axia Livewire node (a device, not in the tree): the text control port that the
// GPI node switcher (018) and the node meter client (049 through 039's TCP connect) speak to. Lines
// end with CR LF. "LOGIN" is taken; "DST" lists the destinations; "DST n ADDR:"a.b.c.d"" sets the
// stream of destination n and tells it back to every client; "MTR" lists the input meters in tenths
// of a dB ("MTR ICH n PEEK:l:r RMS:l:r").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace AxiaNode
{
    public class AxiaNode : IDisposable
    {
        static readonly Regex SetDst = new Regex("^DST ([0-9]+) ADDR:\"([^\"]*)\"");

        readonly TcpListener _listener;
        readonly List<TcpClient> _clients = new List<TcpClient>();

        /// <summary>The stream address of each destination, by number.</summary>
        public readonly SortedDictionary<int, string> Destinations = new SortedDictionary<int, string>();

        /// <summary>The levels of each input meter (peak l, peak r, rms l, rms r), by number.</summary>
        public readonly SortedDictionary<int, int[]> Meters = new SortedDictionary<int, int[]>();

        /// <summary>Every command line received, in order.</summary>
        public readonly List<string> Commands = new List<string>();

        public AxiaNode(IPAddress ip, int port)
        {
            _listener = new TcpListener(ip, port);
        }

        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        public void Start()
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "AxiaNode" }.Start();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    lock (_clients) _clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        void Serve(TcpClient client)
        {
            try
            {
                var reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0) continue;
                    lock (Commands) Commands.Add(line);
                    Match set = SetDst.Match(line);
                    if (set.Success)
                    {
                        int num = int.Parse(set.Groups[1].Value);
                        lock (Destinations) Destinations[num] = set.Groups[2].Value;
                        string told = DstLine(num);
                        lock (_clients)
                            foreach (TcpClient c in _clients.ToArray())
                                Send(c, told);
                    }
                    else if (line == "DST")
                        lock (Destinations) Send(client, string.Concat(Destinations.Keys.Select(DstLine)));
                    else if (line == "MTR")
                        lock (Meters) Send(client, string.Concat(Meters.Select(m => string.Format("MTR ICH {0} PEEK:{1}:{2} RMS:{3}:{4}\r\n", m.Key, m.Value[0], m.Value[1], m.Value[2], m.Value[3]))));
                    else if (line != "LOGIN")
                        Send(client, "ERROR unknown command\r\n");
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            lock (_clients) _clients.Remove(client);
        }

        string DstLine(int num)
        {
            return string.Format("DST {0} NAME:\"Out {0}\" ADDR:\"{1}\"\r\n", num, Destinations[num]);
        }

        static void Send(TcpClient client, string text)
        {
            if (text.Length == 0) return;
            try
            {
                byte[] bytes = Encoding.ASCII.GetBytes(text);
                client.GetStream().Write(bytes, 0, bytes.Length);
            }
            catch (IOException) { }
            catch (InvalidOperationException) { }
        }

        public void Dispose()
        {
            _listener.Stop();
            lock (_clients)
                foreach (TcpClient c in _clients)
                    c.Close();
        }

        /// <summary>
        /// AxiaNode.exe [port] (default 9393): destinations 1 and 2 on the streams 239.192.0.1 and
        /// 239.192.0.2, two silent inputs; runs until Enter or until it is killed.
        /// </summary>
        static void Main(string[] args)
        {
            var node = new AxiaNode(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : 9393);
            node.Destinations[1] = "239.192.0.1";
            node.Destinations[2] = "239.192.0.2";
            node.Meters[1] = new[] { -600, -600, -600, -600 };
            node.Meters[2] = new[] { -600, -600, -600, -600 };
            node.Start();
            Console.WriteLine("Axia node stand-in on 127.0.0.1:{0}; Enter stops it.", node.Port);
            if (Console.ReadLine() == null)
                Thread.Sleep(Timeout.Infinite);
        }
    }
}
