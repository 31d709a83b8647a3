// Stand-in for the SAYMON monitoring server (see SaymonServer.cs): the console program that runs it.
using System;
using System.IO;
using System.Threading;
using System.Xml.Linq;

namespace SaymonServer
{
    internal static class Program
    {
        /// <summary>
        /// SaymonServer.exe [settings]: settings is a saymon_srv.xml (default SYSTEM/saymon_srv.xml
        /// beside the program) whose SAYMON_SERVER element gives the URL and AUTH_TOKEN.
        /// </summary>
        private static int Main(string[] args)
        {
            var path = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "saymon_srv.xml");
            XElement settings = XElement.Load(path);
            using (var server = new SaymonServer((string)settings.Attribute("URL"), (string)settings.Attribute("AUTH_TOKEN")))
            {
                server.Start();
                Console.WriteLine("SAYMON server listens on {0}; Enter stops it.", (string)settings.Attribute("URL"));
                // Without a console (started in the background) it runs until it is killed.
                if (Console.ReadLine() == null)
                    Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
