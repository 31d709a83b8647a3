// Stand-in for the vendor's ticket service (a Redmine-like REST API), which is not here: the part of the
// API that 025's RemoteIssueManager calls — users/current.json (basic authentication), issues.json
// (the open issues of the signed-in author; a new issue), issues/{id}.json (a comment, "notes") and
// uploads.json (an attachment, answered with a token) — on an HttpListener, with the issues in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace TicketServer
{
    public class Issue
    {
        public int Id;
        public string Author;
        public string Subject;
        public string Description;
        public bool Open = true;
        public readonly List<string> Notes = new List<string>();
        public readonly List<string> Attachments = new List<string>();
    }

    public class TicketServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly Dictionary<string, string> _users;
        readonly Dictionary<string, byte[]> _uploads = new Dictionary<string, byte[]>();
        public readonly List<Issue> Issues = new List<Issue>();

        public TicketServer(string address, Dictionary<string, string> users)
        {
            _users = users;
            _listener.Prefixes.Add(address);
            _listener.Start();
            _listener.BeginGetContext(OnRequest, null);
        }

        public void Dispose() { _listener.Close(); }

        void OnRequest(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(ar);
                _listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return;
            }
            using (HttpListenerResponse response = context.Response)
            {
                JObject answer = null;
                int status = 200;
                string user = User(context.Request);
                lock (Issues)
                    if (user == null)
                        status = 401;
                    else
                        answer = Answer(context.Request, user, ref status);
                response.StatusCode = status;
                byte[] body = Encoding.UTF8.GetBytes(answer == null ? "" : answer.ToString());
                response.ContentType = "application/json";
                response.OutputStream.Write(body, 0, body.Length);
            }
        }

        /// <summary>The login of the basic authentication, when the password is the user's.</summary>
        string User(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Basic "))
                return null;
            string[] pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6))).Split(new[] { ':' }, 2);
            string password;
            return pair.Length == 2 && _users.TryGetValue(pair[0], out password) && password == pair[1] ? pair[0] : null;
        }

        JObject Answer(HttpListenerRequest request, string user, ref int status)
        {
            string path = request.Url.AbsolutePath.TrimStart('/');
            byte[] body;
            using (var memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                body = memory.ToArray();
            }
            Match issue = Regex.Match(path, @"^issues/(\d+)\.json$");
            if (request.HttpMethod == "GET" && path == "users/current.json")
                return new JObject { ["user"] = new JObject { ["login"] = user } };
            if (request.HttpMethod == "GET" && path == "issues.json")
                return new JObject
                {
                    ["issues"] = new JArray(Issues.Where(i => i.Author == user && i.Open).Select(i => new JObject
                    {
                        ["id"] = i.Id, ["subject"] = i.Subject, ["status"] = new JObject { ["name"] = "New" }, ["updated_on"] = DateTime.UtcNow.ToString("s") + "Z",
                    }))
                };
            if (request.HttpMethod == "POST" && path == "uploads.json")
            {
                string token = Guid.NewGuid().ToString("N");
                _uploads[token] = body;
                status = 201;
                return new JObject { ["upload"] = new JObject { ["token"] = token } };
            }
            if (request.HttpMethod == "POST" && path == "issues.json")
            {
                JObject data = (JObject)JObject.Parse(Encoding.UTF8.GetString(body))["issue"];
                var created = new Issue { Id = Issues.Count + 1, Author = user, Subject = (string)data["subject"], Description = (string)data["description"] };
                Attach(created, data);
                Issues.Add(created);
                status = 201;
                return new JObject { ["issue"] = new JObject { ["id"] = created.Id } };
            }
            if (request.HttpMethod == "PUT" && issue.Success)
            {
                Issue found = Issues.FirstOrDefault(i => i.Id == int.Parse(issue.Groups[1].Value));
                if (found == null)
                {
                    status = 404;
                    return null;
                }
                JObject data = (JObject)JObject.Parse(Encoding.UTF8.GetString(body))["issue"];
                found.Notes.Add((string)data["notes"]);
                Attach(found, data);
                return null;
            }
            status = 404;
            return null;
        }

        void Attach(Issue issue, JObject data)
        {
            foreach (JToken upload in data["uploads"] ?? new JArray())
                if (_uploads.ContainsKey((string)upload["token"]))
                    issue.Attachments.Add((string)upload["filename"]);
        }
    }
}
