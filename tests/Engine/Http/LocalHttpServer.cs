using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests.Engine.Http
{
    /// <summary>
    /// A small HTTP server on 127.0.0.1 for the tests: each request is answered by the handler,
    /// which returns the status, the body and the content type.
    /// </summary>
    public sealed class LocalHttpServer : IDisposable
    {
        public delegate Tuple<int, string> Handler(HttpListenerRequest request, string body);

        private readonly HttpListener _listener = new HttpListener();
        private readonly Thread _thread;
        private readonly Handler _handler;

        public LocalHttpServer(Handler handler)
        {
            _handler = handler;
            // Binding port 0 lets the OS pick a free port; the probe is stopped so the
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + Port;
            // HttpListener prefixes must end with '/'.
            _listener.Prefixes.Add(BaseUrl + "/");
            _listener.Start();
            // A background thread does not keep the test process alive.
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public int Port { get; }
        public string BaseUrl { get; }
        /// <summary>
        /// Every request as "VERB path?query", in arrival order.
        /// </summary>
        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                // GetContext throws once the listener is stopped, which ends the loop.
                try { ctx = _listener.GetContext(); }
                catch { return; }
                try
                {
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    // Logged before the handler runs, so a request whose handler throws is still
                    // recorded.
                    Requests.Enqueue(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery);
                    var reply = _handler(ctx.Request, body);
                    // A null body is sent as an empty reply.
                    byte[] bytes = Encoding.UTF8.GetBytes(reply.Item2 ?? "");
                    ctx.Response.StatusCode = reply.Item1;
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.ContentLength64 = bytes.Length;
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                catch { ctx.Response.StatusCode = 500; }
                finally { ctx.Response.Close(); }
            }
        }

        public void Dispose()
        {
            _listener.Stop();
            _listener.Close();
        }

        public static Tuple<int, string> Reply(int status, string body) => Tuple.Create(status, body);
    }
}
