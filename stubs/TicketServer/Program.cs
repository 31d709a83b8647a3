// Stand-in for the vendor's ticket service: starts TicketServer with the address and users of
// SYSTEM/ticket_srv.xml beside the program (or the file given), until Enter is pressed.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace TicketServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            string file = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "ticket_srv.xml");
            XElement root = XDocument.Load(file).Root;
            string address = (string)root.Attribute("ADDRESS");
            using (new TicketServer(address, root.Elements("USER").ToDictionary(u => (string)u.Attribute("LOGIN"), u => (string)u.Attribute("PASSWORD"))))
            {
                Console.WriteLine("Ticket service on " + address + "; Enter stops it.");
                // Without a console (started in the background) it runs until it is killed.
                if (Console.ReadLine() == null)
                    Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
