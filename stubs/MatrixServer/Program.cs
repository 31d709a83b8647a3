// Stand-in for the router matrix server (see RouterMatrix.cs): the console program that runs it.
using System;
using System.IO;
using System.Threading;
using EventSystem;
using Solrovan;

namespace MatrixServer
{
    internal static class Program
    {
        /// <summary>
        /// MatrixServer.exe [matrix.xml]: the matrix of the settings file (default SYSTEM/matrix.xml
        /// beside the program) on the event server that SYSTEM/event_srv.xml names.
        /// </summary>
        private static int Main(string[] args)
        {
            string path = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "matrix.xml");
            D23Environment.EventManagerImpl = new D3EventManager();
            D23Environment.Init();
            using (RouterMatrix matrix = RouterMatrix.Load(path))
            {
                matrix.Start();
                Console.WriteLine("Matrix {0} ({1} pins) is on the event bus; Enter stops it.", matrix.EventEndPointName, matrix.Pins.Count);
                // Without a console (started in the background) it runs until it is killed.
                if (Console.ReadLine() == null)
                    Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
