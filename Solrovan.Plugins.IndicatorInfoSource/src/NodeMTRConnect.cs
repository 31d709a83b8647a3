using System;
using System.Globalization;
using System.Text;
using GalroTor.Connection.AxiaNode;

namespace Solrovan.Plugins
{
    /// <summary>
    /// The meters of one Axia node, through the TCP connect module named by the address: it logs in
    /// when the link comes up, asks for the meters (SendQueryMTR) and tells each meter line
    /// ("MTR ICH 3 PEEK:-120:-131 RMS:-200:-210", levels in tenths of a dB) by its kind and number.
    /// </summary>
    public class NodeMTRConnect : AxiaNodeTcpConnectClient
    {
        public delegate void MetrDataHandler(string mtr, int num, int peekL, int peekR, int rmsL, int rmsR);
        public event MetrDataHandler Metr;

        public NodeMTRConnect(string uniqueID, string LogEventID, string address)
            : base(uniqueID, LogEventID, address)
        {
        }

        public bool SendQueryMTR()
        {
            return CmdMTR();
        }

        protected override void OnConnectedState(bool state)
        {
            base.OnConnectedState(state);
            if (state)
                CmdLogin();
        }

        protected override void OnReceiveLines(string[] items)
        {
            base.OnReceiveLines(items);
            foreach (string line in items)
                ParseMeter(line);
        }

        void ParseMeter(string line)
        {
            // MTR <kind> <number> PEEK:<l>:<r> RMS:<l>:<r>; other lines are no meter.
            string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int num;
            if (parts.Length < 5 || parts[0] != "MTR" || !int.TryParse(parts[2], out num))
                return;
            int[] peek = Levels(parts[3], "PEEK:");
            int[] rms = Levels(parts[4], "RMS:");
            if (peek == null || rms == null || Metr == null)
                return;
            Metr(parts[1], num, peek[0], peek[1], rms[0], rms[1]);
        }

        static int[] Levels(string part, string prefix)
        {
            if (!part.StartsWith(prefix))
                return null;
            string[] lr = part.Substring(prefix.Length).Split(':');
            int l, r;
            if (lr.Length != 2 || !int.TryParse(lr[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out l)
                || !int.TryParse(lr[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out r))
                return null;
            return new[] { l, r };
        }
    }
}
