// Stand-in for the game's web backend and the chain: a small HTTP server on loopback that answers
// the requests the scripts send, serving seed data from the JSON files in data/ and keeping what is
// posted for the run. Images are blank placeholder PNGs. "{api}" in seed data becomes this server's URL.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public sealed partial class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string dataDir;
        readonly Dictionary<string, JArray> collections = new Dictionary<string, JArray>();
        readonly object gate = new object();

        /// <summary>The base URL, ending with a slash, e.g. http://127.0.0.1:5123/.</summary>
        public string Url { get; }

        /// <summary>Starts the server on the given loopback port, or on a free one when port is 0.</summary>
        public Server(int port = 0, string dataDir = null)
        {
            this.dataDir = dataDir ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "backend-data");
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start(); port = ((IPEndPoint)probe.LocalEndpoint).Port; probe.Stop();
            }
            Url = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "backend" }.Start();
        }

        public void Dispose() { try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { } }

        /// <summary>A collection of seed records (data/NAME.json, a JSON array), loaded on first use and kept for the run.</summary>
        JArray Collection(string name)
        {
            if (!collections.TryGetValue(name, out var items))
            {
                var file = Path.Combine(dataDir, name + ".json");
                items = File.Exists(file) ? JArray.Parse(File.ReadAllText(file).Replace("{api}", Url)) : new JArray();
                collections[name] = items;
            }
            return items;
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                try { Handle(ctx); }
                catch (Exception e)
                {
                    // the answer may fail too when the caller is gone (the host stopping mid-request)
                    try { Reply(ctx, 500, new JObject { ["success"] = false, ["message"] = e.Message }); } catch (Exception) { }
                }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            var path = req.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            var query = req.QueryString;
            NameValueCollection form = new NameValueCollection();
            if (req.HttpMethod == "POST")
                using (var reader = new StreamReader(req.InputStream, Encoding.UTF8))
                    form = HttpUtility.ParseQueryString(reader.ReadToEnd());

            if (path[0] == "images") { var image = Path.Combine(dataDir, "images", Path.GetFileName(path.Last())); ReplyBytes(ctx, 200, "image/png", File.ReadAllBytes(File.Exists(image) ? image : Path.Combine(dataDir, "images", "blank.png"))); return; }
            JToken answer;
            lock (gate) answer = Route(req.HttpMethod, path, query, form);
            if (answer == null) Reply(ctx, 404, new JObject { ["success"] = false, ["message"] = "Not found" });
            else Reply(ctx, 200, answer);
        }

        /// <summary>The routes: every Route… method (one file per part of the game) answers a JSON body, or null when not its path.</summary>
        JToken Route(string method, string[] path, NameValueCollection query, NameValueCollection form)
        {
            foreach (var m in typeof(Server).GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
                if (m.Name.StartsWith("Route") && m.Name != nameof(Route)
                    && m.Invoke(this, new object[] { method, path, query, form }) is JToken answer) return answer;
            return null;
        }

        internal static bool Same(JToken token, string value) => string.Equals((string)token, value, StringComparison.OrdinalIgnoreCase);

        static void Reply(HttpListenerContext ctx, int status, JToken body)
            => ReplyBytes(ctx, status, "application/json", Encoding.UTF8.GetBytes(body.ToString(Newtonsoft.Json.Formatting.None)));

        static void ReplyBytes(HttpListenerContext ctx, int status, string type, byte[] bytes)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.OutputStream.Close();
        }
    }
}
