// Part of the studio device stand-ins (see Program.cs): the caption/graphics engines that 067's
// caption drivers talk to.
// - MagicSoftCg: MagicSoft CG's automation ports: text lines come in on the command port
//   ("[project_variable]=value", "*PROJECT_PLAY*project", ...) and each is answered "OK" on the
//   result port.
// - Orad3DPlay: Orad 3DPlay's automation port: one <AutomationCommand> per line, each answered with a
//   <Reply>.
// - Skylark: the Skylark playout server's XML-RPC interface (POST /RPC2): it records each call and
//   answers 1 (is_list_running answers whether the list was started).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;

namespace StudioDevices
{
    /// <summary>A device that takes text lines (CR LF) and keeps them.</summary>
    public abstract class LineDevice : TcpDevice
    {
        readonly List<string> _lines = new List<string>();

        protected LineDevice(int port) : base(port)
        {
        }

        public string[] Lines
        {
            get { lock (_lines) return _lines.ToArray(); }
        }

        protected override void Talk(NetworkStream stream)
        {
            var reader = new StreamReader(stream, Encoding.UTF8);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                lock (_lines)
                    _lines.Add(line);
                Answer(stream, line);
            }
        }

        protected abstract void Answer(NetworkStream stream, string line);
    }

    public class MagicSoftCg : LineDevice
    {
        readonly ResultLine _results;

        public MagicSoftCg(int command_port, int result_port) : base(command_port)
        {
            _results = new ResultLine(result_port);
        }

        public int ResultPort { get { return _results.Port; } }

        /// <summary>The value last set for a variable ("project_variable").</summary>
        public string Variable(string name)
        {
            string prefix = "[" + name + "]=";
            string line = Lines.LastOrDefault(l => l.StartsWith(prefix, StringComparison.Ordinal));
            return line == null ? null : line.Substring(prefix.Length).Trim();
        }

        public override void Start()
        {
            base.Start();
            _results.Start();
        }

        protected override void Answer(NetworkStream stream, string line)
        {
            _results.Send("OK " + line + "\r\n");
        }

        public override void Dispose()
        {
            base.Dispose();
            _results.Dispose();
        }

        class ResultLine : TcpDevice
        {
            public ResultLine(int port) : base(port)
            {
            }

            public void Send(string text)
            {
                SendToAll(Encoding.UTF8.GetBytes(text));
            }

            protected override void Talk(NetworkStream stream)
            {
                var buffer = new byte[256];
                while (stream.Read(buffer, 0, buffer.Length) > 0)
                {
                }
            }
        }
    }

    public class Orad3DPlay : LineDevice
    {
        public Orad3DPlay(int port) : base(port)
        {
        }

        protected override void Answer(NetworkStream stream, string line)
        {
            string uid = "", name = "";
            try
            {
                XElement cmd = XElement.Parse(line);
                uid = (string)cmd.Element("Target").Element("UID");
                name = (string)cmd.Element("Command").Element("Name");
            }
            catch (Exception)
            {
                name = "?";
            }
            byte[] reply = Encoding.ASCII.GetBytes(new XElement("Reply", new XElement("UID", uid), new XElement("Command", name),
                new XElement("Result", name == "?" ? "Error" : "OK")).ToString(SaveOptions.DisableFormatting) + "\n");
            lock (stream)
                stream.Write(reply, 0, reply.Length);
        }
    }

    public class Skylark : HttpDevice
    {
        readonly List<string> _calls = new List<string>();
        bool _running;

        public Skylark(int port) : base(port)
        {
        }

        /// <summary>The calls received: the method and its parameters ("play_set_clip(Host)").</summary>
        public string[] Calls
        {
            get { lock (_calls) return _calls.ToArray(); }
        }

        static string Text(XElement value)
        {
            XElement content = value.Elements().FirstOrDefault();
            if (content == null) return value.Value;
            if (content.Name == "array")
                return "[" + string.Join(",", content.Elements("data").Elements("value").Select(Text)) + "]";
            if (content.Name == "struct")
                return "{" + string.Join(",", content.Elements("member").Select(m => (string)m.Element("name") + ":" + Text(m.Element("value")))) + "}";
            return content.Value;
        }

        protected override string Answer(HttpListenerRequest request, HttpListenerResponse response, string body)
        {
            if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/RPC2")
            {
                response.StatusCode = 404;
                return "";
            }
            XElement call = XElement.Parse(body);
            string method = (string)call.Element("methodName");
            string args = string.Join(",", call.Elements("params").Elements("param").Elements("value").Select(Text));
            int result = 1;
            lock (_calls)
            {
                _calls.Add(method + "(" + args + ")");
                if (method == "start") _running = true;
                if (method == "stop" || method == "stop_list" || method == "reset") _running = false;
                if (method == "is_list_running") result = _running ? 1 : 0;
            }
            response.ContentType = "text/xml";
            return new XDocument(new XElement("methodResponse", new XElement("params", new XElement("param",
                new XElement("value", new XElement("i4", result)))))).ToString();
        }
    }
}
