using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Configurator;
using TORBEVIA.Core;
using TORBEVIA.Media;

namespace Intercom.Tests
{
    /// <summary>
    /// A program folder with the media engine's assemblies (TORBEVIA.Media with 082's MediaSystem, 101's reader, the
    /// sound card stand-in), composed by AppComposer as 106 composes its Modules, and the intercom server stand-in of
    /// this machine on the handshake port (the panels' protocol fixes it), giving the panels free ports.
    /// </summary>
    public sealed class IntercomProgram : IDisposable
    {
        public const string Ip = "127.0.0.1";
        public const int HandshakePort = 15000;

        public readonly string Root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IntercomProgram");

        public readonly AppComposer Composer;

        public readonly IntercomServer.IntercomServer Server;

        public IntercomProgram()
        {
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
            Directory.CreateDirectory(Path.Combine(Root, "Modules"));
            foreach (var name in new[] { "NetHelpers", "TORBEVIA.Core", "CommonAttributes", "UDPHelper", "TORBEVIA.Media",
                         "TORBEVIA.Media.NAudioImpl", "NAudio", "SoundCard" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".dll"), Path.Combine(Root, name + ".dll"));
            Composer = new AppComposer(Root);
            Server = new IntercomServer.IntercomServer(DebugLog, Ip, HandshakePort, FreePorts(), 100, 5);
            Server.Start();
        }

        public IDebugLog DebugLog
        {
            get { return Composer.Container.GetExportedValue<IDebugLog>(); }
        }

        public IMediaSystem MediaSystem
        {
            get { return Composer.Container.GetExportedValue<IMediaSystem>(); }
        }

        /// <summary> A UDP port of this machine that is free, and free two above it too (a panel's data and control ports). </summary>
        public static int FreePorts()
        {
            while (true)
                using (var data = new UdpClient(new IPEndPoint(IPAddress.Parse(Ip), 0)))
                {
                    var port = ((IPEndPoint)data.Client.LocalEndPoint).Port;
                    try
                    {
                        using (new UdpClient(new IPEndPoint(IPAddress.Parse(Ip), port + 2)))
                            return port;
                    }
                    catch (SocketException)
                    {
                    }
                }
        }

        /// <summary> Waits until the condition holds, at most the given milliseconds. </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            var until = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.UtcNow > until)
                    return false;
                Thread.Sleep(20);
            }
            return true;
        }

        public void Dispose()
        {
            Server.Dispose();
            Composer.Dispose();
        }
    }
}
