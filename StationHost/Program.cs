using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace StationHost
{
    static class Program
    {
        /// <summary>
        /// StationHost.exe [station configuration]; SYSTEM/station.cfg of the program folder by
        /// default.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var station = new Station(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "station.cfg"));
            station.Start();
            Application.Run(new MainForm(station));
        }
    }
}
