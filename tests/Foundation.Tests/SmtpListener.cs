using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Foundation.Tests
{
    /// <summary> A minimal SMTP server on the loopback address: it accepts every mail and keeps its text. </summary>
    public sealed class SmtpListener
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

        public readonly BlockingCollection<string> Mails = new BlockingCollection<string>();

        public SmtpListener()
        {
            _listener.Start();
            Task.Run(() => Serve());
        }

        public string Host { get { return IPAddress.Loopback.ToString(); } }
        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        private void Serve()
        {
            while (true)
            {
                using (var client = _listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                using (var reader = new StreamReader(stream, Encoding.ASCII))
                using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
                {
                    writer.WriteLine("220 localhost ready");
                    var mail = new StringBuilder();
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        var command = line.ToUpperInvariant();
                        mail.AppendLine(line);
                        if (command.StartsWith("DATA"))
                        {
                            writer.WriteLine("354 end with .");
                            while ((line = reader.ReadLine()) != null && line != ".")
                                mail.AppendLine(line);
                            writer.WriteLine("250 queued");
                        }
                        else if (command.StartsWith("QUIT"))
                        {
                            writer.WriteLine("221 bye");
                            break;
                        }
                        else
                            writer.WriteLine("250 OK");
                    }
                    Mails.Add(mail.ToString());
                }
            }
        }
    }
}
