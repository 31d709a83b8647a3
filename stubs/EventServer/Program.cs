// Stand-in for the station's event server (see EventServer.cs): the console program that runs it.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using EventSystem;

namespace EventServer
{
    internal static class Program
    {
        /// <summary>
        /// EventServer.exe [settings]: settings is an event_srv.xml (default SYSTEM/event_srv.xml
        /// beside the program), read as D3EventManager reads it; the server takes the host name of
        /// EVENT_SERVER and listens on the IP and PORT of its first TCP element.
        /// </summary>
        private static int Main(string[] args)
        {
            var path = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "event_srv.xml");
            string host_name;
            var config = XMLReader.ReadXml(path, out host_name).FirstOrDefault();
            if (config == null)
            {
                Console.Error.WriteLine("No EVENT_SERVER/TCP setting in " + path);
                return 1;
            }

            Trace.Listeners.Add(new ConsoleTraceListener());
            using (var server = new EventServer(host_name, IPAddress.Parse(config.IP), int.Parse(config.Port)))
            {
                server.Start();
                Console.WriteLine("Event server {0} listens on {1}:{2}; Enter stops it.", host_name, config.IP, config.Port);
                // Without a console (started in the background) it runs until it is killed.
                if (Console.ReadLine() == null)
                    Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
