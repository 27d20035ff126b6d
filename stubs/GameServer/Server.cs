// Stands in for the game's HTTP API server (the api.php that HttpHelper posts to). Listens on 127.0.0.1
// only, decodes the form field "req" with the game's own Encryptor, hands each {cmd, method, ...} to
// the handler registered for it (methods marked [Handler] in this assembly, one file per area) and
// answers plain JSON {"ret", "body", "cmd", "method"}. GET requests go to [Download] methods (the
// hot-update config zip).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
    public sealed partial class Server
    {
        public const int RetOk = 0;

        readonly HttpListener listener;
        readonly Thread loop;
        readonly object gate = new object();
        readonly Dictionary<string, HandlerEntry> handlers = new Dictionary<string, HandlerEntry>();
        readonly List<KeyValuePair<string, Func<Server, string, Download>>> downloads = new List<KeyValuePair<string, Func<Server, string, Download>>>();
        volatile bool stopping;

        /// <summary>The TCP port of the HTTP API.</summary>
        public int Port { get; private set; }
        /// <summary>http://127.0.0.1:PORT/ (downloads live under it).</summary>
        public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }
        /// <summary>The API address, the value of the game's GAME_SERVER_URL setting.</summary>
        public string Url { get { return BaseUrl + "api.php"; } }
        /// <summary>Every account record, by openid, uid and names.</summary>
        public Accounts Accounts { get; private set; }
        /// <summary>The config tables read from the Resources folder.</summary>
        public Tables Tables { get; private set; }
        /// <summary>What a new account starts with.</summary>
        public NewPlayer NewPlayer { get; private set; }
        /// <summary>The server's clock (local time); tests may replace it to move time on.</summary>
        public Func<DateTime> Clock = () => DateTime.Now;
        /// <summary>Where the log lines go.</summary>
        public TextWriter Log;

        Server(string resourcesFolder, TextWriter log)
        {
            Log = log ?? Console.Error;
            Tables = new Tables(resourcesFolder) { Log = WriteLog };
            Accounts = new Accounts();
            NewPlayer = new NewPlayer();
            listener = new HttpListener();
            loop = new Thread(Listen) { IsBackground = true, Name = "GameServer" };
            FindHandlers(typeof(Server).Assembly);
        }

        /// <summary>Starts a server on 127.0.0.1:port (0 = a free port), Resources found as the game finds them.</summary>
        public static Server Start(int port = 0)
        {
            return Start(port, null, null);
        }

        /// <summary>Starts a server; resourcesFolder null = GAME_RESOURCES or the nearest Resources folder above the program.</summary>
        public static Server Start(int port, string resourcesFolder, TextWriter log)
        {
            var server = new Server(resourcesFolder, log);
            server.Open(port);
            server.loop.Start();
            return server;
        }

        void Open(int port)
        {
            for (int attempt = 0; ; attempt++)
            {
                int p = port != 0 ? port : FreePort();
                listener.Prefixes.Clear();
                listener.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try
                {
                    listener.Start();
                    Port = p;
                    return;
                }
                catch (HttpListenerException)
                {
                    // A free port may be taken between the probe and the start; try another one.
                    if (port != 0 || attempt >= 20) throw;
                }
            }
        }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int p = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return p;
        }

        public void Stop()
        {
            if (stopping) return;
            stopping = true;
            try { listener.Stop(); listener.Close(); } catch (Exception) { }
            StopChat();
            if (Thread.CurrentThread != loop) loop.Join(2000);
        }

        // ---- handler registry ----

        sealed class HandlerEntry
        {
            public Func<Request, Reply> Run;
            public bool NeedsAccount;
        }

        /// <summary>Registers every static method marked [Handler] / [Download] in the assembly.</summary>
        public void FindHandlers(Assembly assembly)
        {
            foreach (Type t in assembly.GetTypes())
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    foreach (HandlerAttribute h in m.GetCustomAttributes<HandlerAttribute>())
                        Register(h.Cmd, h.Method, (Func<Request, Reply>)m.CreateDelegate(typeof(Func<Request, Reply>)), h.NeedsAccount);
                    foreach (DownloadAttribute d in m.GetCustomAttributes<DownloadAttribute>())
                        downloads.Add(new KeyValuePair<string, Func<Server, string, Download>>(d.PathPrefix,
                            (Func<Server, string, Download>)m.CreateDelegate(typeof(Func<Server, string, Download>))));
                }
        }

        /// <summary>Adds or replaces the handler of cmd/method (method null: a request with no method).</summary>
        public void Register(string cmd, string method, Func<Request, Reply> run, bool needsAccount = true)
        {
            lock (gate) handlers[Key(cmd, method)] = new HandlerEntry { Run = run, NeedsAccount = needsAccount };
        }

        static string Key(string cmd, string method)
        {
            return string.IsNullOrEmpty(method) ? cmd : cmd + "/" + method;
        }

        // ---- HTTP ----

        void Listen()
        {
            while (!stopping)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { if (stopping) return; continue; }
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            try
            {
                if (ctx.Request.HttpMethod == "POST")
                {
                    string form;
                    using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                        form = reader.ReadToEnd();
                    string answer = HandleForm(ParseForm(form));
                    Send(ctx, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(answer));
                }
                else
                {
                    Download d = HandleGet(ctx.Request.Url.AbsolutePath);
                    if (d == null) Send(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
                    else Send(ctx, 200, d.ContentType, d.Bytes);
                }
            }
            catch (Exception e)
            {
                WriteLog("error serving " + ctx.Request.Url + ": " + e);
                try { Send(ctx, 500, "text/plain", Encoding.UTF8.GetBytes("error")); } catch (Exception) { }
            }
        }

        static void Send(HttpListenerContext ctx, int status, string type, byte[] bytes)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.OutputStream.Close();
        }

        /// <summary>Splits an application/x-www-form-urlencoded body into its fields.</summary>
        public static Dictionary<string, string> ParseForm(string body)
        {
            var fields = new Dictionary<string, string>();
            foreach (string pair in body.Split('&'))
            {
                if (pair.Length == 0) continue;
                int eq = pair.IndexOf('=');
                string name = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                fields[Unescape(name)] = Unescape(value);
            }
            return fields;
        }

        static string Unescape(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }

        Download HandleGet(string path)
        {
            foreach (var d in downloads)
                if (path.StartsWith(d.Key, StringComparison.Ordinal))
                    return d.Value(this, path.Substring(d.Key.Length));
            return null;
        }

        // ---- the API ----

        /// <summary>Answers one posted form (fields ver, uid, openid, openkey, ..., req) with the reply text.</summary>
        public string HandleForm(Dictionary<string, string> form)
        {
            string packed;
            form.TryGetValue("req", out packed);
            JsonData list;
            try
            {
                // Base64 has no spaces: a '+' sent unescaped arrives as a space.
                string text = Encryptor.Decrypt((packed ?? string.Empty).Replace(' ', '+'));
                list = JsonMapper.ToObject(text);
            }
            catch (Exception e)
            {
                WriteLog("unreadable req field (" + e.GetType().Name + ")");
                return Finish(null, Reply.Error(1));
            }
            JsonData data = list;
            if (list.IsArray)
            {
                if (list.Count == 0)
                {
                    WriteLog("empty request list");
                    return Finish(null, Reply.Error(1));
                }
                if (list.Count > 1) WriteLog("request list of " + list.Count + ": only the first is answered");
                data = list[0];
            }
            if (!data.IsObject)
            {
                WriteLog("request is not an object: " + data.ToJson());
                return Finish(null, Reply.Error(1));
            }
            return Finish(data, Handle(data, form));
        }

        /// <summary>Runs the handler of one request object with the caller's form fields.</summary>
        public Reply Handle(JsonData data, Dictionary<string, string> form)
        {
            string cmd = Json.Str(data, "cmd");
            string method = Json.Str(data, "method");
            lock (gate)
            {
                HandlerEntry entry;
                if (cmd == null || !(handlers.TryGetValue(Key(cmd, method), out entry) || handlers.TryGetValue(cmd, out entry)))
                {
                    WriteLog("no handler for " + Key(cmd ?? "?", method) + ": " + data.ToJson());
                    return Reply.Error(1);
                }
                var req = new Request(this, data, form, cmd, method, Clock());
                if (entry.NeedsAccount && req.Account == null)
                {
                    WriteLog(Key(cmd, method) + ": unknown openid/openkey " + req.Field("openid"));
                    return Reply.Error(ErrorCodes.LoginExpired);
                }
                try
                {
                    int power = req.Account != null ? Tables.Power(req.Account) : 0;
                    Reply reply = entry.Run(req) ?? Reply.Error(1);
                    // HttpHelper takes body.power from any reply: each one after which the fire power changed carries it.
                    if (req.Account != null && reply.Body != null && reply.Body.IsObject)
                    {
                        int now = Tables.Power(req.Account);
                        if (now != power) reply.Body["power"] = now;
                    }
                    if (reply.Ret != RetOk) WriteLog(Key(cmd, method) + " -> ret " + reply.Ret + (reply.Note != null ? " (" + reply.Note + ")" : string.Empty));
                    return reply;
                }
                catch (Exception e)
                {
                    WriteLog(Key(cmd, method) + " failed: " + e);
                    return Reply.Error(1);
                }
            }
        }

        static string Finish(JsonData data, Reply reply)
        {
            var answer = Json.Obj();
            answer["ret"] = reply.Ret;
            answer["body"] = reply.Body ?? Json.Obj();
            if (data != null)
            {
                if (Json.Str(data, "cmd") != null) answer["cmd"] = Json.Str(data, "cmd");
                if (Json.Str(data, "method") != null) answer["method"] = Json.Str(data, "method");
            }
            if (reply.Achieve != null) answer["achieve"] = reply.Achieve;
            if (reply.Consumlist != null) answer["consumlist"] = reply.Consumlist;
            if (reply.Consum != null) answer["consum"] = reply.Consum;
            return answer.ToJson();
        }

        public void WriteLog(string line)
        {
            TextWriter log = Log;
            if (log == null) return;
            lock (log) log.WriteLine("[server] " + line);
        }
    }
}
