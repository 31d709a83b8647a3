// Part of the studio device stand-ins (see Program.cs): a JVC PTZ camera's web API (KY-PZ100), as
// 067's ViscaJvcHttpClient calls it: GET /api.php hands out the SESSIONID cookie, POST
// /cgi-bin/api.cgi takes {"Request":{"Command":..,"SessionID":..,"Params":{..}}} and answers
// {"Response":{"Requested":..,"Result":"Success"|"SessionError"|"Error","Data":{..}}}. It keeps the
// pan, tilt and zoom positions and the PTZ preset memories.
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StudioDevices
{
    public class JvcCamera : HttpDevice
    {
        readonly object _lock = new object();
        readonly List<string> _commands = new List<string>();
        readonly Dictionary<int, int[]> _presets = new Dictionary<int, int[]>();
        string _session;
        int _sessions;

        public JvcCamera(int port) : base(port)
        {
        }

        public int Pan { get; private set; }
        public int Tilt { get; private set; }
        public int Zoom { get; private set; }

        /// <summary>The commands received, with their parameters ("SetPTZPreset {"No":2,...}").</summary>
        public string[] Commands
        {
            get { lock (_lock) return _commands.ToArray(); }
        }

        /// <summary>Stores a PTZ preset memory, as an operator does on the camera.</summary>
        public void StorePreset(int number, int pan, int tilt, int zoom)
        {
            lock (_lock)
                _presets[number] = new[] { pan, tilt, zoom };
        }

        protected override string Answer(HttpListenerRequest request, HttpListenerResponse response, string body)
        {
            lock (_lock)
            {
                if (request.Url.AbsolutePath == "/api.php")
                {
                    _session = "jvc" + (++_sessions);
                    response.Headers.Add("Set-Cookie", "SESSIONID=" + _session);
                    return "<html><body>KY-PZ100</body></html>";
                }
                if (request.Url.AbsolutePath != "/cgi-bin/api.cgi")
                {
                    response.StatusCode = 404;
                    return "";
                }
                JObject req = JObject.Parse(body)["Request"] as JObject;
                string command = (string)req["Command"];
                JObject pars = req["Params"] as JObject;
                _commands.Add(command + (pars == null ? "" : " " + pars.ToString(Formatting.None)));
                var data = new JObject();
                string result = (string)req["SessionID"] != _session || _session == null ? "SessionError" : Do(command, pars, data);
                return new JObject
                {
                    { "Response", new JObject { { "Requested", command }, { "Result", result }, { "Data", data } } }
                }.ToString(Formatting.None);
            }
        }

        string Do(string command, JObject pars, JObject data)
        {
            switch (command)
            {
                case "SetPTZPreset":
                    int number = (int)pars["No"];
                    if ((string)pars["Operation"] == "Set")
                    {
                        _presets[number] = new[] { Pan, Tilt, Zoom };
                        return "Success";
                    }
                    int[] memory;
                    if (!_presets.TryGetValue(number, out memory))
                        return "Error";
                    Pan = memory[0];
                    Tilt = memory[1];
                    Zoom = memory[2];
                    return "Success";
                case "SetPTCtrl":
                    if ((string)pars["PanDirection"] == "Position") Pan = (int)pars["PanPosition"];
                    if ((string)pars["TiltDirection"] == "Position") Tilt = (int)pars["TiltPosition"];
                    if ((string)pars["PanDirection"] == "Home") Pan = Tilt = 0;
                    return "Success";
                case "SetZoomCtrl":
                    Zoom = (int)pars["Position"];
                    return "Success";
                case "GetCamStatus":
                case "GetCamStatusMinimum":
                    // The camera's status groups, values as text.
                    data.Add("Camera", new JObject { { "Status", "Standby" } });
                    data.Add("PanTilt", new JObject { { "Pan", Pan.ToString() }, { "Tilt", Tilt.ToString() } });
                    data.Add("Zoom", new JObject { { "Position", Zoom.ToString() } });
                    data.Add("Focus", new JObject { { "Status", "Auto" }, { "Value", "0" } });
                    data.Add("Iris", new JObject { { "Value", "F2.8" } });
                    data.Add("Shutter", new JObject { { "Value", "1/50" } });
                    data.Add("Gain", new JObject { { "Value", "0dB" } });
                    data.Add("Exposure", new JObject { { "Status", "Auto" } });
                    data.Add("Whb", new JObject { { "Status", "Awb" }, { "WhPRValue", "0" }, { "WhPBValue", "0" } });
                    return "Success";
                default:
                    return "Success";
            }
        }
    }
}
