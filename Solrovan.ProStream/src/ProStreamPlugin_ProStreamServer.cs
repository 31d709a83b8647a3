using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Solrovan.Sys;

namespace Solrovan
{
    public class ProStreamServer : DataStream, IDisposable
    {
        private HttpListener Listener;
        private Thread ServerThread;
        /// <summary>
        /// Cancelled only in Dispose; the request loop checks it between requests.
        /// </summary>
        private CancellationTokenSource Cts = new CancellationTokenSource();

        // Регистратор обработчиков запросов по пути
        List<Handler> Handlers = new List<Handler>();

        public ProStreamServer(string host, int port)
        {
            Listener = new HttpListener();

            // HttpListener prefixes must end in '/'. The listener starts inside the constructor,
            // so a bad prefix or a busy port throws from new ProStreamServer.
            Listener.Prefixes.Add($"http://{host}:{port}/");
            Listener.Start();

            RegisterHandlers();

            ServerThread = new Thread(DoRequestHandler);
            ServerThread.Start();
        }

        /// <summary>
        /// Регистрируем пути запросов
        /// </summary>
        private void RegisterHandlers()
        {
            // Отправляю данные на Icecast2
            // http://<ipv4>:<port>/metadata
            AddHandler("GET", "/metadata", async (ctx) =>
           {
               var response = ctx.Response;

               byte[] buffer = Encoding.UTF8.GetBytes(GetMetadata().ToString());

               // Get a response stream and write the response to it.
               response.ContentType = "text/xml";
               response.ContentEncoding = Encoding.UTF8;
               // The length is the UTF-8 byte count, not the character count, so non-ASCII names
               // still match the body.
               response.ContentLength64 = buffer.LongLength;
               await response.OutputStream.WriteAsync(buffer, 0, buffer.Length);
               response.Close();
           });
        }

        /// <summary>
        /// Регистратор обработчиков запросов по пути
        /// </summary>
        /// <param name="method">Тип запроса</param>
        /// <param name="path">Адрес запроса</param>
        /// <param name="action">Обработчик запроса</param>
        private void AddHandler(string method, string path, Func<HttpListenerContext, Task> action)
        {
            Handlers.Add(new Handler()
            {
                Method = method,
                Path = path, 
                HttpHandler = action
            });
        }

        private void DoRequestHandler()
        {
            var token = Cts.Token;
            while (!token.IsCancellationRequested)
            {
                try
                {
                    var t = HandleIncomingConnections();
                    // Blocking on the task keeps requests handled one after another on this
                    // thread. Exceptions, including those from a stopped listener, are logged and
                    // the loop continues until cancellation.
                    t.GetAwaiter().GetResult();
                }
                catch (Exception ex)
                {
                    DebugLog.DoDbgLog("ProStreamPlugin", "DoRequestHandler", ex.Message, EVT_LOG_TYPE.DL_ERROR);
                }
            }
        }

        /// <summary>
        /// Обрабатывает запрос от Icecast2 https://habrahabr.ru/post/167373/
        /// </summary>
        public async Task HandleIncomingConnections()
        {
            // не зависая, ожидаем очередной запрос
            HttpListenerContext ctx = await Listener.GetContextAsync();

            HttpListenerRequest req = ctx.Request;

            for (int i = 0; i < Handlers.Count; i++)
            {
                Handler hr = Handlers[i];

                // Тип запроса и путь есть среди обработчиков, 
                // выполняем обработчик
                if (hr.Method == req.HttpMethod && hr.Path == req.Url.AbsolutePath)
                {
                    await hr.HttpHandler(ctx);
                }
            }
        }

        #region IDisposable

        public void Dispose()
        {
            Cts.Cancel();
            Listener.Stop();
            // Stopping the listener ends the pending wait for a request; Join gives the thread at
            // most 1000 ms to see the cancelled token and exit.
            ServerThread.Join(1000);
        }

        #endregion
    }

    /// <summary>
    /// Pairs an HTTP method and an absolute path with the async handler that writes the response.
    /// </summary>
    public class Handler
    {
        public string Method { get; set; }
        public string Path { get; set; }
        public Func<HttpListenerContext, Task> HttpHandler { get; set; }
    }
}
