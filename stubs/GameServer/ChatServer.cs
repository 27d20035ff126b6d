// Part of the game server stand-in: the chat server the game's ClientSocket talks to (the TCP part).
// It listens on 127.0.0.1 (a free port, given by chat/getServerInfo), reads and writes packets in
// the game's own framing (Package: a 4-byte length of the whole packet, a 1-byte type, JSON text)
// and relays chat to the logged-in clients: login {chnl, gid} (answered loginReply), logout, ping,
// talk and broadcast (to the sender's channel; acknowledged talk / broadcastReply) and guildMsg (to
// the sender's guild). A relayed message is {cmd, body {name, msg, uid, chnl}} with name and msg
// in Base64 of their UTF-8 text, as ChatMrg reads them. chat/broadcast, chat/guildMsg over HTTP and
// clientMsg pushes (opJoinGuild) come in through Server.Chat.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
    public sealed partial class Server
    {
        readonly object chatGate = new object();
        ChatServer chat;

        /// <summary>The chat server, started on first use; null once the server stops or when it cannot listen.</summary>
        public ChatServer Chat
        {
            get
            {
                lock (chatGate)
                {
                    if (chat == null && !stopping)
                    {
                        try { chat = ChatServer.Start(this); }
                        catch (SocketException e) { WriteLog("chat server cannot listen: " + e.Message); }
                    }
                    return chat;
                }
            }
        }

        void StopChat()
        {
            ChatServer c;
            lock (chatGate) { c = chat; chat = null; }
            if (c != null) c.Stop();
        }

        /// <summary>Whether the player is logged in to the chat server.</summary>
        public bool ChatOnline(int uid)
        {
            ChatServer c = chat;
            return c != null && c.IsOnline(uid);
        }

        /// <summary>Pushes a clientMsg with the body to the player's chat connections (nothing when offline).</summary>
        public void ChatClientMsg(int uid, JsonData body)
        {
            ChatServer c = chat;
            if (c != null) c.ClientMsg(uid, body);
        }
    }

    public sealed class ChatServer
    {
        sealed class Client
        {
            public TcpClient Tcp;
            public NetworkStream Stream;
            public bool LoggedIn;
            public int Uid;
            public string Name = string.Empty;
            public int Chnl;
            public int Gid;
        }

        public const string Addr = "127.0.0.1";
        readonly Server server;
        readonly TcpListener listener;
        readonly List<Client> clients = new List<Client>();
        volatile bool stopping;

        public int Port { get; private set; }

        ChatServer(Server server)
        {
            this.server = server;
            listener = new TcpListener(IPAddress.Loopback, 0);
        }

        public static ChatServer Start(Server server)
        {
            var c = new ChatServer(server);
            c.listener.Start();
            c.Port = ((IPEndPoint)c.listener.LocalEndpoint).Port;
            new Thread(c.Accept) { IsBackground = true, Name = "ChatServer" }.Start();
            server.WriteLog("chat server on " + Addr + ":" + c.Port);
            return c;
        }

        public void Stop()
        {
            stopping = true;
            try { listener.Stop(); } catch (Exception) { }
            foreach (Client c in Clients()) Drop(c);
        }

        List<Client> Clients() { lock (clients) return new List<Client>(clients); }

        public bool IsOnline(int uid)
        {
            return Clients().Exists(c => c.LoggedIn && c.Uid == uid);
        }

        void Accept()
        {
            while (!stopping)
            {
                TcpClient tcp;
                try { tcp = listener.AcceptTcpClient(); }
                catch (Exception) { if (stopping) return; continue; }
                var c = new Client { Tcp = tcp, Stream = tcp.GetStream() };
                lock (clients) clients.Add(c);
                new Thread(() => Serve(c)) { IsBackground = true, Name = "ChatClient" }.Start();
            }
        }

        // Reads whole packets until the client goes.
        void Serve(Client c)
        {
            try
            {
                var head = new byte[Package.m_headLen];
                while (!stopping && ReadFully(c.Stream, head, 0, head.Length))
                {
                    int len = BitConverter.ToInt32(head, 0);
                    if (len < Package.m_headLen + Package.m_typeLen || len > 1 << 20) break;
                    var pack = new byte[len];
                    Array.Copy(head, pack, head.Length);
                    if (!ReadFully(c.Stream, pack, head.Length, len - head.Length)) break;
                    JsonData m = Package.UnPackage(pack);
                    if (m != null && m.IsObject) Handle(c, m);
                }
            }
            catch (Exception) { }
            Drop(c);
        }

        static bool ReadFully(NetworkStream s, byte[] buf, int offset, int count)
        {
            while (count > 0)
            {
                int n = s.Read(buf, offset, count);
                if (n <= 0) return false;
                offset += n;
                count -= n;
            }
            return true;
        }

        void Drop(Client c)
        {
            lock (clients) if (!clients.Remove(c)) return;
            c.LoggedIn = false;
            try { c.Tcp.Close(); } catch (Exception) { }
        }

        void Handle(Client c, JsonData m)
        {
            string cmd = Json.Str(m, "cmd");
            JsonData body = Json.Has(m, "body") && m["body"].IsObject ? m["body"] : Json.Obj();
            switch (cmd)
            {
                case "login":
                    c.Uid = Json.Int(m, "uid");
                    c.Name = Json.Str(body, "name") ?? string.Empty;
                    c.Chnl = Json.Int(body, "chnl");
                    c.Gid = Json.Int(body, "gid");
                    c.LoggedIn = true;
                    server.WriteLog("chat: uid " + c.Uid + " logged in, channel " + c.Chnl + ", guild " + c.Gid);
                    Send(c, Message("loginReply", Json.Obj()));
                    break;
                case "logout":
                    c.LoggedIn = false;
                    break;
                case "ping":
                    break;
                case "talk":
                case "broadcast":
                    if (!c.LoggedIn) break;
                    Broadcast(c.Chnl, NameOf(c), Json.Str(body, "msg") ?? string.Empty, c.Uid);
                    Send(c, Message(cmd == "talk" ? "talk" : "broadcastReply", Json.Obj()));
                    break;
                case "guildMsg":
                    if (c.LoggedIn && GuildOf(c) != 0) GuildMsg(GuildOf(c), NameOf(c), Json.Str(body, "msg") ?? string.Empty, c.Uid);
                    break;
                default:
                    server.WriteLog("chat: unknown cmd " + cmd);
                    break;
            }
        }

        Account AccountOf(Client c) { return server.Accounts.ByUid(c.Uid); }
        string NameOf(Client c) { Account a = AccountOf(c); return a != null ? a.Name : c.Name; }
        // The guild as the record has it now (joined, quit or kicked since the login), else the login's.
        int GuildOf(Client c) { Account a = AccountOf(c); return a != null ? a.Guild : c.Gid; }

        static JsonData Message(string cmd, JsonData body)
        {
            JsonData m = Json.Obj();
            m["cmd"] = cmd;
            m["ret"] = 0;
            m["body"] = body;
            return m;
        }

        static JsonData Chat(string cmd, int chnl, string name, string msg, int uid)
        {
            JsonData body = Json.Obj();
            body["name"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(name ?? string.Empty));
            body["msg"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(msg ?? string.Empty));
            body["uid"] = uid;
            body["chnl"] = chnl;
            return Message(cmd, body);
        }

        /// <summary>A world message to the logged-in clients of the channel (every channel when chnl is 0).</summary>
        public void Broadcast(int chnl, string name, string msg, int uid)
        {
            server.WriteLog("chat: broadcast from uid " + uid + " on channel " + chnl);
            JsonData m = Chat("broadcast", chnl, name, msg, uid);
            foreach (Client c in Clients())
                if (c.LoggedIn && (chnl == 0 || c.Chnl == chnl)) Send(c, m);
        }

        /// <summary>A guild message to the logged-in members of the guild.</summary>
        public void GuildMsg(int gid, string name, string msg, int uid)
        {
            server.WriteLog("chat: guild message from uid " + uid + " to guild " + gid);
            JsonData m = Chat("guildMsg", 0, name, msg, uid);
            foreach (Client c in Clients())
                if (c.LoggedIn && GuildOf(c) == gid) Send(c, m);
        }

        /// <summary>A clientMsg (ClientMsgMgr: body {op, ...}) to the player's logged-in clients.</summary>
        public void ClientMsg(int uid, JsonData body)
        {
            JsonData m = Message("clientMsg", body);
            foreach (Client c in Clients())
                if (c.LoggedIn && c.Uid == uid) Send(c, m);
        }

        void Send(Client c, JsonData m)
        {
            byte[] bytes = new Package(Package.PackageType.TXT_NORMAL, m).m_data;
            try
            {
                lock (c) c.Stream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception) { Drop(c); }
        }
    }
}
