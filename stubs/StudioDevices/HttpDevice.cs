// Part of the studio device stand-ins (see Program.cs): a device that answers HTTP on a port of this
// machine.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace StudioDevices
{
    public abstract class HttpDevice : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();

        protected HttpDevice(int port)
        {
            Port = port;
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        }

        public int Port { get; private set; }

        public void Start()
        {
            _listener.Start();
            new Thread(Listen) { IsBackground = true, Name = GetType().Name }.Start();
        }

        void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (InvalidOperationException)
                {
                    return;
                }
                // A thread of its own: the callers may hold the pool's threads while they wait for the answer.
                new Thread(() => Serve(context)) { IsBackground = true, Name = GetType().Name + " request" }.Start();
            }
        }

        /// <summary>Answers one request; requests are answered side by side, as a camera's web server does.</summary>
        void Serve(HttpListenerContext context)
        {
            try
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                string answer = Answer(context.Request, context.Response, body);
                byte[] data = Encoding.UTF8.GetBytes(answer ?? "");
                context.Response.ContentLength64 = data.Length;
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                try
                {
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>The body of the answer to one request; the status and headers go on the response.</summary>
        protected abstract string Answer(HttpListenerRequest request, HttpListenerResponse response, string body);

        public void Dispose()
        {
            try
            {
                _listener.Stop();
                _listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
