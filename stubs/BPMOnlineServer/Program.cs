// Stand-in for the BPM'online CRM (see BPMOnlineServer.cs): the console program that runs it.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace BPMOnlineServer
{
    internal static class Program
    {
        /// <summary>
        /// BPMOnlineServer.exe [settings]: settings is a bpm_srv.xml (default SYSTEM/bpm_srv.xml beside the
        /// program) whose BPM_SERVER element gives the URL, the user and password, and the clients.
        /// </summary>
        private static int Main(string[] args)
        {
            var path = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "bpm_srv.xml");
            XElement settings = XElement.Load(path);
            using (var server = new BPMOnlineServer((string)settings.Attribute("URL"), (string)settings.Attribute("USER"), (string)settings.Attribute("PASSWORD")))
            {
                foreach (XElement c in settings.Elements("COVENANTEE"))
                    server.AddCovenantee((string)c.Attribute("ID"), (string)c.Attribute("NAME"), (int?)c.Attribute("MANAGER") ?? 0,
                        c.Elements("LEGAL_PERSON").Select(p => (string)p.Attribute("NAME")).ToArray());
                server.Start();
                Console.WriteLine("BPM'online stand-in listens on {0}; Enter stops it.", (string)settings.Attribute("URL"));
                // Without a console (started in the background) it runs until it is killed.
                if (Console.ReadLine() == null)
                    Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
