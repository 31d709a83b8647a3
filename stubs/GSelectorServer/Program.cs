// Stand-in for the GSelector web service: starts GSelectorServer with the address and the databases, stations and
// categories of SYSTEM/gselector_srv.xml beside the program (or the file given), until Enter is pressed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace GSelectorServer
{
    static class Program
    {
        static Dictionary<string, List<KeyValuePair<string, string>>> Groups(XElement station, string name)
        {
            return station.Elements(name).ToDictionary(g => (string)g.Attribute("NAME"),
                g => g.Elements("CATEGORY").Select(c => new KeyValuePair<string, string>((string)c.Attribute("SHORT_NAME"), (string)c.Attribute("NAME"))).ToList());
        }

        static void Main(string[] args)
        {
            string file = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "gselector_srv.xml");
            XElement root = XDocument.Load(file).Root;
            string address = (string)root.Attribute("ADDRESS");
            var databases = root.Elements("DATABASE").Select(d => new GSDatabase
            {
                Name = (string)d.Attribute("NAME"),
                Stations = d.Elements("STATION").Select(s => new GSStation
                {
                    Id = (int)s.Attribute("ID"),
                    Name = (string)s.Attribute("NAME"),
                    SongCategories = Groups(s, "SONG_GROUP"),
                    LinkCategories = Groups(s, "LINK_GROUP"),
                }).ToList(),
            }).ToList();
            using (new GSelectorServer(address, databases))
            {
                Console.WriteLine("GSelector web service on " + address + "; Enter stops it.");
                // Without a console (started in the background) it runs until it is killed.
                if (Console.ReadLine() == null)
                    Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
