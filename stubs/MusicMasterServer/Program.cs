// Stand-in for the MusicMaster Nexus server: starts MusicMasterServer with the address and the station schedules of
// SYSTEM/musicmaster_srv.xml beside the program (or the file given), until Enter is pressed.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace MusicMasterServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            string file = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "musicmaster_srv.xml");
            XElement root = XDocument.Load(file).Root;
            string address = (string)root.Attribute("ADDRESS");
            var schedules = root.Elements("STATION").ToDictionary(s => (string)s.Attribute("ID"), s => s.Elements("ELEMENT").Select(e => new ScheduledElement
            {
                HistoryId = (string)e.Attribute("HISTORY_ID"),
                SongId = (string)e.Attribute("SONG_ID"),
                Title = (string)e.Attribute("TITLE"),
                AirTime = DateTime.ParseExact((string)e.Attribute("AIR_TIME"), "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture),
                RunTime = TimeSpan.Parse((string)e.Attribute("RUN_TIME"), CultureInfo.InvariantCulture),
            }).ToList());
            using (new MusicMasterServer(address, schedules))
            {
                Console.WriteLine("MusicMaster Nexus server on " + address + "; Enter stops it.");
                // Without a console (started in the background) it runs until it is killed.
                if (Console.ReadLine() == null)
                    Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
