// Stand-ins for the studio's devices that 067 (SolrovanManCamSystem) drives over the network: the
// PTZ cameras and the caption engines are hardware or outside programs, not part of the suite. This
// console program runs them all on this machine, on the ports that the sample settings name
// (StationHost/SYSTEM/engine.xml for the cameras, station.cfg for the caption engines).
using System;
using System.Collections.Generic;
using System.Threading;

namespace StudioDevices
{
    internal static class Program
    {
        public const int ViscaPort = 15101;
        public const int PanasonicPort = 15102;
        public const int JvcPort = 15103;
        public const int CgCommandPort = 15121;
        public const int CgResultPort = 15122;
        public const int OradPort = 15123;
        public const int SkylarkPort = 15124;

        private static int Main(string[] args)
        {
            var visca = new ViscaCamera(ViscaPort, 1);
            var panasonic = new PanasonicCamera(PanasonicPort);
            var jvc = new JvcCamera(JvcPort);
            var cg = new MagicSoftCg(CgCommandPort, CgResultPort);
            var orad = new Orad3DPlay(OradPort);
            var skylark = new Skylark(SkylarkPort);
            var all = new List<IDisposable> { visca, panasonic, jvc, cg, orad, skylark };
            visca.Start();
            panasonic.Start();
            jvc.Start();
            cg.Start();
            orad.Start();
            skylark.Start();
            Console.WriteLine("VISCA camera (address 1) on 127.0.0.1:{0}", ViscaPort);
            Console.WriteLine("Panasonic camera on http://127.0.0.1:{0}/cgi-bin/", PanasonicPort);
            Console.WriteLine("JVC camera on http://127.0.0.1:{0}/", JvcPort);
            Console.WriteLine("MagicSoft CG on 127.0.0.1:{0} (commands), {1} (results)", CgCommandPort, CgResultPort);
            Console.WriteLine("Orad 3DPlay on 127.0.0.1:{0}", OradPort);
            Console.WriteLine("Skylark on http://127.0.0.1:{0}/RPC2", SkylarkPort);
            Console.WriteLine("Enter stops them.");
            // Without a console (started in the background) they run until the program is killed.
            if (Console.ReadLine() == null)
                Thread.Sleep(Timeout.Infinite);
            all.ForEach(d => d.Dispose());
            return 0;
        }
    }
}
