// Part of the studio device stand-ins (see Program.cs): a JVC PTZ camera's web API (KY-PZ100), as
// 067's ViscaJvcHttpClient calls it: GET /api.php hands out the SESSIONID cookie, POST
// /cgi-bin/api.cgi takes {"Request":{"Command":..,"SessionID":..,"Params":{..}}} and answers
// {"Response":{"Requested":..,"Result":"Success"|"SessionError"|"Error","Data":{..}}}. It keeps the
// pan, tilt and zoom positions, the PTZ preset memories and what the web remote's buttons set (exposure mode, iris,
// shutter, gain, focus, white balance), and answers "Error" to a command or button it does not have.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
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
        static readonly string[] IrisValues = { "F1.6", "F2.0", "F2.8", "F4.0", "F5.6", "F8.0", "F11" };
        static readonly string[] ShutterValues = { "1/25", "1/50", "1/100", "1/250", "1/500", "1/1000", "1/2000" };
        string _exposure = "Auto", _focus = "Auto", _whb = "Awb";
        int _focusValue, _iris = 2, _shutter = 1, _gainDb, _paintR;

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
                    // A move in a direction goes one step of its speed.
                    Pan += (string)pars["PanDirection"] == "Right" ? (int)pars["PanSpeed"] : (string)pars["PanDirection"] == "Left" ? -(int)pars["PanSpeed"] : 0;
                    Tilt += (string)pars["TiltDirection"] == "Up" ? (int)pars["TiltSpeed"] : (string)pars["TiltDirection"] == "Down" ? -(int)pars["TiltSpeed"] : 0;
                    return "Success";
                case "SetZoomCtrl":
                    Zoom = (int)pars["Position"];
                    return "Success";
                case "ZoomSwitchOperation":
                    string direction = (string)pars["Direction"];
                    if (direction != "Tele" && direction != "Wide" && direction != "Stop")
                        return "Error";
                    Zoom += direction == "Tele" ? (int)pars["Speed"] : direction == "Wide" ? -(int)pars["Speed"] : 0;
                    return "Success";
                case "SetWebButtonEvent":
                    return Button((string)pars["Kind"], (string)pars["Button"]) ? "Success" : "Error";
                case "GetCamStatus":
                case "GetCamStatusMinimum":
                    // The camera's status groups, values as text; the recorder (no call changes it) stands by, and no
                    // button changes the blue paint.
                    data.Add("Camera", new JObject { { "Status", "Standby" } });
                    data.Add("PanTilt", new JObject { { "Pan", Pan.ToString() }, { "Tilt", Tilt.ToString() } });
                    data.Add("Zoom", new JObject { { "Position", Zoom.ToString() } });
                    data.Add("Focus", new JObject { { "Status", _focus }, { "Value", _focusValue.ToString() } });
                    data.Add("Iris", new JObject { { "Value", IrisValues[_iris] } });
                    data.Add("Shutter", new JObject { { "Value", ShutterValues[_shutter] } });
                    data.Add("Gain", new JObject { { "Value", _gainDb + "dB" } });
                    data.Add("Exposure", new JObject { { "Status", _exposure } });
                    data.Add("Whb", new JObject { { "Status", _whb }, { "WhPRValue", _paintR.ToString() }, { "WhPBValue", "0" } });
                    return "Success";
                default:
                    return "Error";
            }
        }

        /// <summary>A button of the camera's web remote: it sets the state; false for a button the camera does not have.</summary>
        bool Button(string kind, string button)
        {
            switch (kind + " " + button)
            {
                case "Exposure Auto": case "Exposure Manual": case "Exposure IrisPriority": case "Exposure ShutterPriority":
                    _exposure = button; return true;
                case "Iris Open1": _iris = Math.Max(0, _iris - 1); return true;
                case "Iris Close1": _iris = Math.Min(IrisValues.Length - 1, _iris + 1); return true;
                case "Shutter Faster": _shutter = Math.Min(ShutterValues.Length - 1, _shutter + 1); return true;
                case "Shutter Slower": _shutter = Math.Max(0, _shutter - 1); return true;
                case "Gain Up1": _gainDb = Math.Min(24, _gainDb + 3); return true;
                case "Gain Down1": _gainDb = Math.Max(0, _gainDb - 3); return true;
                case "Focus Auto": case "Focus Manual":
                    _focus = button; return true;
                case "Focus Stop": case "Whb Adjust":
                    return true;
                case "Whb Awb": case "Whb 3200K": case "Whb 5600K": case "Whb Manual":
                    _whb = button; return true;
                case "Whb WhPaintRP": _paintR++; return true;
                case "Whb WhPaintRM": _paintR--; return true;
            }
            // Focus far or near at a speed of 1 to 3 moves the focus by that speed.
            Match move = Regex.Match(kind == "Focus" ? button : "", "^(Far|Near)([1-3])$");
            if (!move.Success)
                return false;
            _focusValue += (move.Groups[1].Value == "Far" ? 1 : -1) * int.Parse(move.Groups[2].Value);
            return true;
        }
    }
}
