// Stand-in for the vendor web hosts that the manager and the engine name (the spec store's catalog,
// OAuth presets and specs; the download host's upgrade manifests; the licence registration
// functions), so a run or test calls this machine instead. It is a static file server: GET and
// HEAD serve the file under the site folder that matches the request path (for a folder, its
// index.json, so an API's base address answers too); every other method is
// refused with 403, so the registration calls (POST /api/...) never register or accept a key.
//
//   WebHost.exe --url http://127.0.0.1:9580/ [--site <folder>]     (site defaults to ./site beside the exe)
//
// Point the code at it with these appSettings keys or environment variables:
//   SpecStoreBaseUri / SPECSTORE_BASEURI         = http://127.0.0.1:9580/httpdefinitions
//   DownloadsBaseUri / DOWNLOADS_BASEURI         = http://127.0.0.1:9580/
//   RegistrationBaseUri / REGISTRATION_BASEURI   = http://127.0.0.1:9580/api/
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace WebHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string url = "http://127.0.0.1:9580/";
            string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site");
            for (int i = 0; i < args.Length; i++)
            {
                string v = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--url": url = v; i++; break;
                    case "--site": site = v; i++; break;
                    default:
                        Console.Error.WriteLine("usage: WebHost.exe --url http://127.0.0.1:9580/ [--site <folder>]");
                        return 2;
                }
            }
            if (!url.EndsWith("/")) url += "/";
            site = Path.GetFullPath(site);

            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Console.WriteLine("WebHost listening on " + url + ", serving " + site);
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); }
                    catch { break; }
                    Task.Run(() => Handle(ctx, site));
                }
            });

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            try { listener.Stop(); listener.Close(); } catch { }
            return 0;
        }

        static void Handle(HttpListenerContext ctx, string site)
        {
            var res = ctx.Response;
            try
            {
                string method = ctx.Request.HttpMethod;
                if (method != "GET" && method != "HEAD")
                {
                    Reply(res, 403, "text/plain", Encoding.UTF8.GetBytes("Refused: this stand-in accepts no registration or upload."), method);
                    return;
                }
                string relative = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/').Replace('/', Path.DirectorySeparatorChar);
                string file = Path.GetFullPath(Path.Combine(site, relative));
                if (Directory.Exists(file)) file = Path.Combine(file, "index.json");
                if (!file.StartsWith(site + Path.DirectorySeparatorChar) || !File.Exists(file))
                {
                    Reply(res, 404, "text/plain", Encoding.UTF8.GetBytes("Not found"), method);
                    return;
                }
                string type = file.EndsWith(".json") ? "application/json" : file.EndsWith(".yaml") ? "text/yaml" : "application/octet-stream";
                Reply(res, 200, type, File.ReadAllBytes(file), method);
            }
            catch (Exception ex)
            {
                try { Reply(res, 500, "text/plain", Encoding.UTF8.GetBytes(ex.Message), "GET"); } catch { }
            }
        }

        static void Reply(HttpListenerResponse res, int code, string type, byte[] body, string method)
        {
            res.StatusCode = code;
            res.ContentType = type;
            res.ContentLength64 = body.Length;
            if (method != "HEAD")
                res.OutputStream.Write(body, 0, body.Length);
            res.OutputStream.Close();
        }
    }
}
