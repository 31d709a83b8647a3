// Stand-in for the SAYMON monitoring server (not in the tree), for the calls of 056's SaymonApiProxy:
// the children of an object, a new object under a parent, and the data (stat) of an object. Objects and
// their latest data are kept in memory; every request must carry the server's access token.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SaymonServer
{
    public class SaymonObject
    {
        public string Id;
        public string Name;
        public string ParentId;
        public string ClassId;
        /// <summary>The data last posted for the object (JSON), null before any.</summary>
        public string Stat;
    }

    public class SaymonServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly string _token;
        readonly List<SaymonObject> _objects = new List<SaymonObject>();
        Thread _thread;

        public SaymonServer(string url, string auth_token)
        {
            _listener.Prefixes.Add(url);
            _token = auth_token;
        }

        /// <summary>A copy of the objects as they are now.</summary>
        public List<SaymonObject> Objects
        {
            get
            {
                lock (_objects)
                    return _objects.Select(o => new SaymonObject { Id = o.Id, Name = o.Name, ParentId = o.ParentId, ClassId = o.ClassId, Stat = o.Stat }).ToList();
            }
        }

        public void Start()
        {
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true, Name = "SAYMON server" };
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
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        /// <summary>
        /// GET /node/api/objects/{id}/children, POST /node/api/objects (name, parent_id, class_id),
        /// POST /node/api/objects/{id}/stat; each with auth-token in the query.
        /// </summary>
        void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            if (request.QueryString["auth-token"] != _token)
            {
                context.Response.StatusCode = 401;
                return;
            }
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            if (path.Length < 3 || path[0] != "node" || path[1] != "api" || path[2] != "objects")
            {
                context.Response.StatusCode = 404;
                return;
            }
            lock (_objects)
            {
                if (request.HttpMethod == "GET" && path.Length == 5 && path[4] == "children")
                    Reply(context, new JArray(_objects.Where(o => o.ParentId == path[3]).Select(o => new JObject(new JProperty("id", o.Id), new JProperty("name", o.Name)))));
                else if (request.HttpMethod == "POST" && path.Length == 3)
                {
                    JObject fields = JObject.Parse(body);
                    var created = new SaymonObject
                    {
                        Id = (_objects.Count + 1).ToString(), Name = (string)fields["name"], ParentId = (string)fields["parent_id"], ClassId = (string)fields["class_id"],
                    };
                    _objects.Add(created);
                    Console.WriteLine("Object {0} \"{1}\" under {2}", created.Id, created.Name, created.ParentId);
                    Reply(context, new JObject(new JProperty("id", created.Id), new JProperty("name", created.Name), new JProperty("parent_id", created.ParentId), new JProperty("class_id", created.ClassId)));
                }
                else if (request.HttpMethod == "POST" && path.Length == 5 && path[4] == "stat")
                {
                    SaymonObject target = _objects.FirstOrDefault(o => o.Id == path[3]);
                    if (target == null)
                    {
                        context.Response.StatusCode = 404;
                        return;
                    }
                    target.Stat = JToken.Parse(body).ToString(Formatting.None);
                    Console.WriteLine("Data of {0}: {1}", target.Id, target.Stat);
                    Reply(context, new JObject());
                }
                else
                    context.Response.StatusCode = 404;
            }
        }

        static void Reply(HttpListenerContext context, JToken content)
        {
            byte[] data = Encoding.UTF8.GetBytes(content.ToString(Formatting.None));
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(data, 0, data.Length);
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
