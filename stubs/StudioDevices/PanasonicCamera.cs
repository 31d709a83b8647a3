// Part of the studio device stand-ins (see Program.cs): a Panasonic PTZ camera's HTTP control, as
// 067's PanasonicCameraDriver calls it: GET /cgi-bin/aw_ptz?cmd=#...&res=1 for the pan-tilt head and
// lens, /cgi-bin/aw_cam?cmd=...&res=1 for the camera. It keeps what the commands set and answers in
// the camera's reply forms (#APC -> aPC, #AXZ -> axz, #GZ -> gz, #Z50 -> zS50, QSF -> OSF:...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;

namespace StudioDevices
{
    public class PanasonicCamera : HttpDevice
    {
        readonly object _lock = new object();
        readonly List<string> _commands = new List<string>();
        readonly Dictionary<string, string> _camera = new Dictionary<string, string>();

        public PanasonicCamera(int port) : base(port)
        {
            Pan = Tilt = 0x8000;
            Zoom = Focus = Iris = 0x555;
            FocusAuto = IrisAuto = true;
        }

        public int Pan { get; private set; }
        public int Tilt { get; private set; }
        public int Zoom { get; private set; }
        public int Focus { get; private set; }
        public int Iris { get; private set; }
        public bool FocusAuto { get; private set; }
        public bool IrisAuto { get; private set; }

        /// <summary>The commands received, as sent ("#APC80008000").</summary>
        public string[] Commands
        {
            get { lock (_lock) return _commands.ToArray(); }
        }

        protected override string Answer(HttpListenerRequest request, HttpListenerResponse response, string body)
        {
            string cmd = request.QueryString["cmd"] ?? "";
            lock (_lock)
            {
                _commands.Add(cmd);
                if (request.Url.AbsolutePath.EndsWith("/aw_ptz", StringComparison.Ordinal) && cmd.StartsWith("#", StringComparison.Ordinal))
                    return Head(cmd.Substring(1));
                if (request.Url.AbsolutePath.EndsWith("/aw_cam", StringComparison.Ordinal))
                    return Camera(cmd);
            }
            response.StatusCode = 404;
            return "";
        }

        static int Hex(string text)
        {
            int value;
            return int.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        string Head(string cmd)
        {
            if (cmd.StartsWith("APC", StringComparison.Ordinal) && cmd.Length >= 11)
            {
                Pan = Hex(cmd.Substring(3, 4));
                Tilt = Hex(cmd.Substring(7, 4));
                return "aPC" + cmd.Substring(3);
            }
            if (cmd == "APC")
                return string.Format("aPC{0:X4}{1:X4}", Pan, Tilt);
            if (cmd.StartsWith("AXZ", StringComparison.Ordinal)) { Zoom = Hex(cmd.Substring(3)); return "axz" + cmd.Substring(3); }
            if (cmd.StartsWith("AXF", StringComparison.Ordinal)) { Focus = Hex(cmd.Substring(3)); return "axf" + cmd.Substring(3); }
            if (cmd.StartsWith("AXI", StringComparison.Ordinal)) { Iris = Hex(cmd.Substring(3)); return "axi" + cmd.Substring(3); }
            if (cmd == "GZ") return string.Format("gz{0:X3}", Zoom);
            if (cmd == "GF") return string.Format("gf{0:X3}", Focus);
            if (cmd == "GI") return string.Format("gi{0:X3}0", Iris);
            if (cmd == "D1") return FocusAuto ? "d11" : "d10";
            if (cmd == "D3") return IrisAuto ? "d31" : "d30";
            if (cmd.StartsWith("D1", StringComparison.Ordinal)) { FocusAuto = cmd.EndsWith("1", StringComparison.Ordinal); return "d1" + cmd.Substring(2); }
            if (cmd.StartsWith("D3", StringComparison.Ordinal)) { IrisAuto = cmd.EndsWith("1", StringComparison.Ordinal); return "d3" + cmd.Substring(2); }
            if (cmd.StartsWith("PTS", StringComparison.Ordinal)) return "pTS" + cmd.Substring(3);
            if (cmd.Length >= 1 && "PTZF".IndexOf(cmd[0]) >= 0) return char.ToLowerInvariant(cmd[0]) + "S" + cmd.Substring(1);
            if (cmd.StartsWith("O", StringComparison.Ordinal)) return "p" + cmd.Substring(1);
            return cmd.ToLowerInvariant();
        }

        string Camera(string cmd)
        {
            // Qxx asks a setting, Oxx:value sets it; both are answered with Oxx:value.
            if (cmd.StartsWith("Q", StringComparison.Ordinal) && cmd.Length >= 3)
            {
                string key = cmd.Substring(1, 2);
                string value;
                return "O" + key + ":" + (_camera.TryGetValue(key, out value) ? value : "0");
            }
            int colon = cmd.IndexOf(':');
            if (cmd.StartsWith("O", StringComparison.Ordinal) && colon > 1)
            {
                _camera[cmd.Substring(1, colon - 1)] = cmd.Substring(colon + 1);
                return cmd;
            }
            return "ER1:" + cmd;
        }
    }
}
