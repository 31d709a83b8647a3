// Stand-in for an Omnia audio processor (a device, not in the tree): the TCP port that takes the
// now-playing document which ProStream (007) pushes, one connection per document:
// <nowplaying><ARTIST>..</ARTIST><TITLE>..</TITLE></nowplaying>. It keeps what it was sent.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Omnia
{
    public class Omnia : IDisposable
    {
        readonly TcpListener _listener;

        /// <summary>Artist and title of each document received, in order.</summary>
        public readonly BlockingCollection<Tuple<string, string>> NowPlaying = new BlockingCollection<Tuple<string, string>>();

        public Omnia(IPAddress ip, int port)
        {
            _listener = new TcpListener(ip, port);
        }

        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        public void Start()
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "Omnia" }.Start();
        }

        void Accept()
        {
            try
            {
                while (true)
                    using (TcpClient client = _listener.AcceptTcpClient())
                    {
                        string text = new StreamReader(client.GetStream(), Encoding.UTF8).ReadToEnd();
                        try
                        {
                            XElement doc = XElement.Parse(text);
                            NowPlaying.Add(Tuple.Create((string)doc.Element("ARTIST"), (string)doc.Element("TITLE")));
                        }
                        catch (System.Xml.XmlException) { }
                    }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            // Stopped between two connections.
            catch (InvalidOperationException) { }
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        /// <summary>Omnia.exe [port] (default 9100): prints each now-playing pair it is sent.</summary>
        static void Main(string[] args)
        {
            var omnia = new Omnia(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : 9100);
            omnia.Start();
            Console.WriteLine("Omnia stand-in on 127.0.0.1:{0}", omnia.Port);
            foreach (var pair in omnia.NowPlaying.GetConsumingEnumerable())
                Console.WriteLine("{0} - {1}", pair.Item1, pair.Item2);
        }
    }
}
