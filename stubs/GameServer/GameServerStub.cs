// Stand-in for the game's web server (the province-api game routes, the platform-api account
// routes and the resource file server): the real server is not rebuilt and not reachable here.
// A plain HTTP server on 127.0.0.1 (System.Net.HttpListener) that answers each route the client
// calls (ETHotfix.UriName under the prefixes of ETHotfix.PathUtility) with a JSON body of that
// route's response class, built from the request and from simple in-memory per-user state.
// Billing, orders and authentication never succeed here: they answer unpaid / not authorized.
// Unknown routes answer 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// The stand-in server. Start() it, point GAME_SERVER_URL at Url before the game's code first
    /// reads PathUtility, and Stop() it at the end.
    /// </summary>
    public class GameServerStub : IDisposable
    {
        /// <summary>Path prefix of the game routes (PathUtility.urlGamePrefix).</summary>
        public const string GamePrefix = "province-api/";
        /// <summary>Path prefix of the platform routes (PathUtility.urlPlatformPrefix).</summary>
        public const string PlatformPrefix = "platform-api/";
        /// <summary>Folders under the root whose files are served from ResourceFolder.</summary>
        public static readonly string[] FilePrefixes = { "res/", "unitImg/", "img/" };

        /// <summary>Code of an answer that is not a success (unpaid, not authorized, bad request).</summary>
        public const int CodeFailed = 1;

        private HttpListener listener;
        private Thread thread;
        private readonly object gate = new object();
        private readonly GameServerState state = new GameServerState();
        private readonly List<string> requestLog = new List<string>();

        /// <summary>Port the server listens on (after Start).</summary>
        public int Port { get; private set; }

        /// <summary>Root address, e.g. http://127.0.0.1:18080/ (after Start).</summary>
        public string Url { get; private set; }

        /// <summary>
        /// Folder the files under res/, unitImg/ and img/ are served from: a GET of
        /// Url + "res/a/b.png" answers the file ResourceFolder/res/a/b.png. Defaults to a "ServerFiles"
        /// folder next to the program.
        /// </summary>
        public string ResourceFolder { get; set; }

        public bool IsRunning { get { return listener != null && listener.IsListening; } }

        /// <summary>The per-user state the routes read and write.</summary>
        public GameServerState State { get { return state; } }

        public GameServerStub(string resourceFolder = null)
        {
            ResourceFolder = resourceFolder ?? Path.Combine(AppContext.BaseDirectory, "ServerFiles");
        }

        /// <summary>
        /// Starts listening on 127.0.0.1:port; port 0 picks a free port. Returns Url.
        /// </summary>
        public string Start(int port = 0)
        {
            if (IsRunning)
            {
                return Url;
            }
            int tries = port == 0 ? 5 : 1;
            for (int i = 0; ; i++)
            {
                int p = port == 0 ? FreePort() : port;
                var l = new HttpListener();
                l.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try
                {
                    l.Start();
                }
                catch (HttpListenerException)
                {
                    l.Close();
                    if (i + 1 >= tries)
                    {
                        throw;
                    }
                    continue;
                }
                listener = l;
                Port = p;
                Url = "http://127.0.0.1:" + p + "/";
                break;
            }
            thread = new Thread(Loop) { IsBackground = true, Name = "GameServerStub" };
            thread.Start();
            return Url;
        }

        public void Stop()
        {
            HttpListener l = listener;
            listener = null;
            if (l != null)
            {
                try { l.Stop(); } catch (ObjectDisposedException) { }
                l.Close();
            }
            if (thread != null && thread != Thread.CurrentThread)
            {
                thread.Join(2000);
            }
            thread = null;
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>Paths of the requests received so far, e.g. "POST /province-api/account/login".</summary>
        public List<string> RequestLog
        {
            get { lock (gate) { return new List<string>(requestLog); } }
        }

        private static int FreePort()
        {
            var t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            int p = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
            return p;
        }

        private void Loop()
        {
            HttpListener l = listener;
            while (l != null && l.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = l.GetContext();
                }
                catch (Exception)
                {
                    break;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        private void Serve(HttpListenerContext ctx)
        {
            try
            {
                string body = string.Empty;
                if (ctx.Request.HasEntityBody)
                {
                    using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    {
                        body = r.ReadToEnd();
                    }
                }
                string path = NormalizePath(ctx.Request.Url.AbsolutePath);
                lock (gate)
                {
                    requestLog.Add(ctx.Request.HttpMethod + " /" + path);
                }
                Reply reply = Handle(ctx.Request.HttpMethod, path, body);
                ctx.Response.StatusCode = reply.Status;
                ctx.Response.ContentType = reply.ContentType;
                ctx.Response.ContentLength64 = reply.Body.Length;
                ctx.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
            }
            catch (Exception e)
            {
                try
                {
                    byte[] b = Encoding.UTF8.GetBytes(e.Message);
                    ctx.Response.StatusCode = 500;
                    ctx.Response.OutputStream.Write(b, 0, b.Length);
                }
                catch (Exception) { }
            }
            finally
            {
                try { ctx.Response.Close(); } catch (Exception) { }
            }
        }

        /// <summary>
        /// "/platform-api//user/login" → "platform-api/user/login": the platform routes in UriName
        /// start with "/" and are appended to a prefix that ends with "/".
        /// </summary>
        public static string NormalizePath(string absolutePath)
        {
            string p = Uri.UnescapeDataString(absolutePath ?? string.Empty);
            while (p.Contains("//"))
            {
                p = p.Replace("//", "/");
            }
            return p.Trim('/');
        }

        /// <summary>One answer: status, content type, body.</summary>
        public class Reply
        {
            public int Status = 200;
            public string ContentType = "application/json;charset=utf-8";
            public byte[] Body = new byte[0];

            public static Reply Json(object o)
            {
                string s = o is JToken t ? t.ToString(Formatting.None) : JsonConvert.SerializeObject(o);
                return new Reply { Body = Encoding.UTF8.GetBytes(s) };
            }

            public static Reply Text(string s)
            {
                return new Reply { ContentType = "text/plain;charset=utf-8", Body = Encoding.UTF8.GetBytes(s) };
            }

            public static Reply NotFound(string path)
            {
                return new Reply { Status = 404, ContentType = "text/plain;charset=utf-8", Body = Encoding.UTF8.GetBytes("not found: /" + path) };
            }
        }

        /// <summary>
        /// Answers one request (also usable without HTTP, e.g. from a test). path has no leading
        /// slash, e.g. "province-api/account/login".
        /// </summary>
        public Reply Handle(string method, string path, string body)
        {
            path = NormalizePath(path);
            foreach (string fp in FilePrefixes)
            {
                if (path.StartsWith(fp, StringComparison.Ordinal))
                {
                    return ServeFile(path);
                }
            }
            JObject req;
            try
            {
                req = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
            }
            catch (JsonException)
            {
                return Reply.Json(GameRoutes.Fail("bad json"));
            }
            string route;
            Func<GameServerState, JObject, object> handler;
            if (path.StartsWith(GamePrefix, StringComparison.Ordinal))
            {
                route = path.Substring(GamePrefix.Length);
                if (!GameRoutes.Game.TryGetValue(route, out handler))
                {
                    return Reply.NotFound(path);
                }
            }
            else if (path.StartsWith(PlatformPrefix, StringComparison.Ordinal))
            {
                route = path.Substring(PlatformPrefix.Length);
                if (!GameRoutes.Platform.TryGetValue(route, out handler))
                {
                    return Reply.NotFound(path);
                }
            }
            else if (!GameRoutes.Other.TryGetValue(path, out handler))
            {
                return Reply.NotFound(path);
            }
            object answer;
            lock (state)
            {
                answer = handler(state, req);
            }
            if (answer is string s)
            {
                return Reply.Text(s);
            }
            return Reply.Json(answer);
        }

        private Reply ServeFile(string path)
        {
            if (string.IsNullOrEmpty(ResourceFolder))
            {
                return Reply.NotFound(path);
            }
            string root = Path.GetFullPath(ResourceFolder);
            string full = Path.GetFullPath(Path.Combine(root, path.Replace('/', Path.DirectorySeparatorChar)));
            if (!full.StartsWith(root, StringComparison.Ordinal) || !File.Exists(full))
            {
                return Reply.NotFound(path);
            }
            return new Reply { ContentType = ContentTypeOf(full), Body = File.ReadAllBytes(full) };
        }

        private static string ContentTypeOf(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png": return "image/png";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".json": return "application/json";
                case ".txt":
                case ".lua": return "text/plain;charset=utf-8";
                default: return "application/octet-stream";
            }
        }
    }
}
