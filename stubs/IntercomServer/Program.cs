// Stand-in for the intercom server (not in the tree): the console program around IntercomServer.
using System;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using TORBEVIA.Core;

namespace IntercomServer
{
    internal static class Program
    {
        /// <summary>
        /// IntercomServer.exe [settings]: settings is an intercom_srv.xml (default SYSTEM/intercom_srv.xml beside the
        /// program). Runs until Ctrl+C.
        /// </summary>
        private static int Main(string[] args)
        {
            var path = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "intercom_srv.xml");
            var settings = XElement.Load(path);
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            using (var server = new IntercomServer(new DebugLog(), (string)settings.Attribute("IP"),
                       (int)settings.Attribute("HANDSHAKE_PORT"), (int)settings.Attribute("PORT"),
                       (int)settings.Attribute("MSG_TIMEOUT"), (int)settings.Attribute("MSG_RETRIES")))
            {
                server.Log += Console.WriteLine;
                server.Start();
                Console.WriteLine("Intercom server on {0}, handshakes on port {1}", settings.Attribute("IP").Value,
                    settings.Attribute("HANDSHAKE_PORT").Value);
                stop.WaitOne();
            }
            return 0;
        }
    }
}
