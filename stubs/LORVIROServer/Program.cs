// Stand-in for the LORVIRO server (see LORVIROServer.cs): the console program that runs it.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace LORVIROServer
{
    internal static class Program
    {
        /// <summary>
        /// LORVIROServer.exe [settings]: settings is a lorviro_srv.xml (default SYSTEM/lorviro_srv.xml beside the
        /// program) whose LORVIRO_SERVER element gives the URL, the KEEP_ALIVE seconds and the ACCOUNTs.
        /// </summary>
        private static int Main(string[] args)
        {
            var path = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "lorviro_srv.xml");
            XElement settings = XElement.Load(path);
            var accounts = settings.Elements("ACCOUNT").ToDictionary(a => (string)a.Attribute("LOGIN"), a => (string)a.Attribute("PASSWORD"));
            var url = (string)settings.Attribute("URL");
            using (var server = new LORVIROServer(url, accounts, TimeSpan.FromSeconds((int?)settings.Attribute("KEEP_ALIVE") ?? 300)))
            {
                server.Start();
                Console.WriteLine("LORVIRO server listens on {0}; Enter stops it.", url);
                // Without a console (started in the background) it runs until it is killed.
                if (Console.ReadLine() == null)
                    Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
