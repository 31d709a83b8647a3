// Stand-in for the BPM'online CRM (not in the tree), for the calls of 040's BPMOnlineClient: the login that
// hands out the BPMCSRF token, the clients (covenantees) it holds, and the users, media plans, plans to delete
// and report files that the media planner sends. Every call but the login must carry the token. What it is sent
// is kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BPMOnlineServer
{
    public class BPMOnlineServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly string _user;
        readonly string _password;
        readonly string _token = Guid.NewGuid().ToString("N");
        readonly JArray _covenantees = new JArray();
        readonly Dictionary<int, JObject> _mediaplans = new Dictionary<int, JObject>();
        readonly List<JObject> _users = new List<JObject>();
        readonly List<JObject> _files = new List<JObject>();
        Thread _thread;

        public BPMOnlineServer(string url, string user, string password)
        {
            _listener.Prefixes.Add(url);
            _user = user;
            _password = password;
        }

        public void AddCovenantee(string id, string name, int responsibleManagerId, params string[] legalPersons)
        {
            lock (_covenantees)
                _covenantees.Add(new JObject
                {
                    ["Id"] = id,
                    ["Name"] = name,
                    ["ResponsibleManagerId"] = responsibleManagerId,
                    ["LegalPersons"] = new JArray(legalPersons.Select(p => new JObject { ["Name"] = p, ["LastSync"] = DateTime.Now }))
                });
        }

        /// <summary>The media plans it holds, by their MdbId (the planner's id).</summary>
        public Dictionary<int, JObject> MediaPlans { get { lock (_mediaplans) return new Dictionary<int, JObject>(_mediaplans); } }

        public List<JObject> Users { get { lock (_users) return _users.ToList(); } }

        public List<JObject> Files { get { lock (_files) return _files.ToList(); } }

        public void Start()
        {
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true, Name = "BPM'online stand-in" };
            _thread.Start();
        }

        void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                try { Answer(context); }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    Reply(context.Response, 500, JsonConvert.SerializeObject(ex.Message));
                }
                context.Response.Close();
            }
        }

        void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath.Trim('/');
            JObject body = null;
            if (request.HasEntityBody)
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    body = JObject.Parse(reader.ReadToEnd());

            if (path.EndsWith("ServiceModel/AuthService.svc/Login", StringComparison.OrdinalIgnoreCase))
            {
                bool ok = body != null && (string)body["UserName"] == _user && (string)body["UserPassword"] == _password;
                if (ok)
                    context.Response.Headers.Add("Set-Cookie", "BPMCSRF=" + _token + "; path=/");
                Reply(context.Response, ok ? 200 : 401, JsonConvert.SerializeObject(new { Code = ok ? 0 : 1 }));
                return;
            }
            if (request.Headers["BPMCSRF"] != _token)
            {
                Reply(context.Response, 401, JsonConvert.SerializeObject("Not authorized"));
                return;
            }
            if (path.EndsWith("TractMPCovenanteeService/GetCovenanties", StringComparison.OrdinalIgnoreCase))
            {
                lock (_covenantees)
                    Reply(context.Response, 200, new JObject { ["GetCovenantiesResult"] = _covenantees.DeepClone() }.ToString());
                return;
            }
            if (body != null && path.EndsWith("TractMPService/SendMediaPlans", StringComparison.OrdinalIgnoreCase))
            {
                lock (_mediaplans)
                    foreach (JObject plan in body["MediaPlans"])
                        _mediaplans[(int)plan["MdbId"]] = plan;
            }
            else if (body != null && path.EndsWith("TractMPService/DeleteMediaPlans", StringComparison.OrdinalIgnoreCase))
            {
                lock (_mediaplans)
                    foreach (JObject plan in body["MediaPlans"])
                        _mediaplans.Remove((int)plan["MdbId"]);
            }
            else if (body != null && path.EndsWith("TractMPUserService/SendUsers", StringComparison.OrdinalIgnoreCase))
            {
                lock (_users)
                    _users.AddRange(body["users"].Cast<JObject>());
            }
            else if (body != null && path.EndsWith("TractMPService/SendFiles", StringComparison.OrdinalIgnoreCase))
            {
                lock (_files)
                    _files.Add((JObject)body["file_data"]);
            }
            else
            {
                Reply(context.Response, 404, JsonConvert.SerializeObject("No such service: " + path));
                return;
            }
            Reply(context.Response, 200, "{}");
        }

        static void Reply(HttpListenerResponse response, int status, string json)
        {
            response.StatusCode = status;
            response.ContentType = "application/json";
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            if (_listener.IsListening)
                _listener.Stop();
            _listener.Close();
        }
    }
}
