// Part of the game server stand-in: the guild area - every "guild" method GuildManager sends, over
// the server's guild store (guilds, members with their titles, join applications, the chest log).
// Titles as GuildManager.GUILD_TITLES: 0 member, 1 captain, others the offices of guild_config's
// "title" list. The captain alone appoints, kicks, accepts, edits the notice and emblem, disbands.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>Unix time of the last userLogin (a guild member's "last_login").</summary>
        public int LastLogin;
        /// <summary>The day (yyyyMMdd) the guild chest was last claimed, 0 = never.</summary>
        public int GuildBoxDay;
    }

    public sealed partial class Server
    {
        /// <summary>Every guild of this server.</summary>
        public readonly Guilds Guilds = new Guilds();
    }

    public sealed class GuildInfo
    {
        public int Gid;
        public string Name;
        /// <summary>The emblem: the id of the flag sprite, as text.</summary>
        public string Icon = "1";
        public string Notice = string.Empty;
        public string Desc = string.Empty;
        public int Creator;
        public int Owner;
        /// <summary>Unix time of the creation.</summary>
        public int Reg;
        public int Level = 1;
        public int Exp;
        public int Coins;
        /// <summary>The members (uid to title), in order of joining.</summary>
        public List<KeyValuePair<int, int>> Members = new List<KeyValuePair<int, int>>();
        /// <summary>The uids of the pending applications, oldest first.</summary>
        public List<int> Applicants = new List<int>();
        /// <summary>The chest claims, newest last.</summary>
        public List<BoxLog> BoxLog = new List<BoxLog>();

        public int TitleOf(int uid)
        {
            foreach (var m in Members) if (m.Key == uid) return m.Value;
            return -1;
        }

        public void SetTitle(int uid, int title)
        {
            int i = Members.FindIndex(m => m.Key == uid);
            if (i >= 0) Members[i] = new KeyValuePair<int, int>(uid, title);
        }
    }

    public sealed class BoxLog
    {
        public int Uid;
        public int Time;
        public List<KeyValuePair<int, int>> Goods = new List<KeyValuePair<int, int>>();
    }

    /// <summary>The guild store; membership is kept both here and in each member's Account.Guild.</summary>
    public sealed class Guilds
    {
        readonly List<GuildInfo> all = new List<GuildInfo>();
        int nextGid = 1;

        public List<GuildInfo> All { get { lock (all) return new List<GuildInfo>(all); } }

        public GuildInfo Find(int gid)
        {
            lock (all) return all.Find(g => g.Gid == gid);
        }

        public GuildInfo ByName(string name)
        {
            lock (all) return all.Find(g => g.Name == name);
        }

        /// <summary>A new guild whose creator and captain is the owner.</summary>
        public GuildInfo Create(Account owner, string name, string icon, string notice, int now)
        {
            var g = new GuildInfo { Name = name, Notice = notice ?? string.Empty, Creator = owner.Uid, Owner = owner.Uid, Reg = now };
            if (!string.IsNullOrEmpty(icon)) g.Icon = icon;
            lock (all)
            {
                g.Gid = nextGid++;
                all.Add(g);
            }
            Join(g, owner, 1);
            return g;
        }

        /// <summary>Puts the player into the guild with the title; their other applications lapse.</summary>
        public void Join(GuildInfo g, Account a, int title)
        {
            foreach (GuildInfo other in All) other.Applicants.Remove(a.Uid);
            g.Members.Add(new KeyValuePair<int, int>(a.Uid, title));
            a.Guild = g.Gid;
        }

        public void Leave(GuildInfo g, Account a)
        {
            g.Members.RemoveAll(m => m.Key == a.Uid);
            if (a.Guild == g.Gid) a.Guild = 0;
        }

        public void Remove(GuildInfo g)
        {
            lock (all) all.Remove(g);
        }
    }

    public static class Guild
    {
        // ---- guild_config ----

        /// <summary>guild_config: the office titles, the cost of a new guild, the member limit and the chest.</summary>
        sealed class Config
        {
            public List<int> Titles = new List<int>();
            public int Cash;
            public int Limit;
            public List<KeyValuePair<int, int>> Box = new List<KeyValuePair<int, int>>();
        }

        static Config ReadConfig(Request r)
        {
            var c = new Config();
            JsonData js = r.Server.Tables.Raw("guild_config");
            if (js == null) return c;
            foreach (JsonData t in js["title"]) c.Titles.Add(Json.Int(t, "id"));
            JsonData guild = js["guild"];
            foreach (JsonData cost in guild["create_consum"])
                if (Json.Str(cost, "type") == "cash") c.Cash = Json.Int(cost, "cost");
            c.Limit = Json.Int(guild, "apply_limit");
            if (Json.Has(guild, "box"))
                foreach (JsonData item in guild["box"]) c.Box.Add(new KeyValuePair<int, int>(Json.Int(item, "id"), Json.Int(item, "count")));
            return c;
        }

        // ---- reading the record ----

        static string NameOf(Request r, int uid)
        {
            Account a = r.Server.Accounts.ByUid(uid);
            return a != null ? a.Name : string.Empty;
        }

        static GuildInfo Mine(Request r)
        {
            return r.Account.Guild == 0 ? null : r.Server.Guilds.Find(r.Account.Guild);
        }

        static int Day(DateTime t) { return t.Year * 10000 + t.Month * 100 + t.Day; }

        static JsonData MemberJson(Request r, int uid, int title)
        {
            Account a = r.Server.Accounts.ByUid(uid);
            JsonData o = Json.Obj();
            o["uid"] = uid;
            o["name"] = a != null ? a.Name : string.Empty;
            o["title"] = title;
            o["last_login"] = a != null ? a.LastLogin : 0;
            o["online"] = r.Server.ChatOnline(uid) ? 1 : 0;
            return o;
        }

        static JsonData MembersJson(Request r, GuildInfo g)
        {
            JsonData list = Json.Arr();
            foreach (var m in g.Members) list.Add(MemberJson(r, m.Key, m.Value));
            return list;
        }

        /// <summary>getGuildInfo: the guild and its members; owner is the captain's uid, owner_name the name.</summary>
        static JsonData InfoJson(Request r, GuildInfo g)
        {
            JsonData o = Json.Obj();
            o["gid"] = g.Gid;
            o["name"] = g.Name;
            o["icon"] = g.Icon;
            o["creater"] = NameOf(r, g.Creator);
            o["owner"] = g.Owner;
            o["owner_name"] = NameOf(r, g.Owner);
            o["exp"] = g.Exp;
            o["coins"] = g.Coins;
            o["level"] = g.Level;
            o["mnum"] = g.Members.Count;
            o["reg"] = g.Reg;
            o["desc"] = g.Desc;
            o["notice"] = g.Notice;
            o["members"] = MembersJson(r, g);
            return o;
        }

        // ---- the guild list and one guild ----

        /// <summary>getGuildList: every guild; owner is the captain's uid, oname the name, applied 1 when the caller applied.</summary>
        [Handler("guild", "getGuildList")]
        static Reply GetGuildList(Request r)
        {
            JsonData list = Json.Arr();
            foreach (GuildInfo g in r.Server.Guilds.All)
            {
                JsonData o = Json.Obj();
                o["gid"] = g.Gid;
                o["level"] = g.Level;
                o["mnum"] = g.Members.Count;
                o["name"] = g.Name;
                o["owner"] = g.Owner;
                o["exp"] = g.Exp;
                o["oname"] = NameOf(r, g.Owner);
                o["applied"] = g.Applicants.Contains(r.Account.Uid) ? 1 : 0;
                o["icon"] = g.Icon;
                o["notice"] = g.Notice;
                list.Add(o);
            }
            return Reply.Ok(list);
        }

        /// <summary>getGuildInfo: the caller's guild, or with gid (a search) the guild of that id or name.</summary>
        [Handler("guild", "getGuildInfo")]
        static Reply GetGuildInfo(Request r)
        {
            GuildInfo g;
            if (r.Has("gid"))
            {
                string key = r.Str("gid");
                int gid;
                g = (int.TryParse(key, out gid) ? r.Server.Guilds.Find(gid) : null) ?? r.Server.Guilds.ByName(key);
                if (g == null) return Reply.Error(ErrorCodes.GuildNotFound, key);
            }
            else
            {
                g = Mine(r);
                if (g == null) return Reply.Error(ErrorCodes.GuildNone);
            }
            return Reply.Ok(InfoJson(r, g));
        }

        /// <summary>create {type, name, icon, notice}: costs guild_config's cash; the caller is creator and captain.</summary>
        [Handler("guild", "create")]
        static Reply Create(Request r)
        {
            Account a = r.Account;
            string name = (r.Str("name") ?? string.Empty).Trim();
            if (a.Guild != 0) return Reply.Error(ErrorCodes.GuildAlready);
            if (name.Length == 0) return Reply.Error(ErrorCodes.GuildNameEmpty);
            if (r.Server.Guilds.ByName(name) != null) return Reply.Error(ErrorCodes.GuildNameTaken, name);
            int cost = ReadConfig(r).Cash;
            if (a.Cash < cost) return Reply.Error(ErrorCodes.CashShort, "cash " + a.Cash + " < " + cost);
            a.Cash -= cost;
            GuildInfo g = r.Server.Guilds.Create(a, name, r.Str("icon"), r.Str("notice"), r.UnixNow);
            JsonData body = Json.Obj();
            body["gid"] = g.Gid;
            body["cash"] = a.Cash;
            return Reply.Ok(body);
        }

        // ---- applications ----

        /// <summary>apply {gid}: a player without a guild asks to join one that is not full.</summary>
        [Handler("guild", "apply")]
        static Reply Apply(Request r)
        {
            Account a = r.Account;
            GuildInfo g = r.Server.Guilds.Find(r.Int("gid"));
            if (g == null) return Reply.Error(ErrorCodes.GuildNotFound, r.Str("gid"));
            if (a.Guild != 0) return Reply.Error(ErrorCodes.GuildAlready);
            if (g.Applicants.Contains(a.Uid)) return Reply.Error(ErrorCodes.GuildApplied);
            if (g.Members.Count >= ReadConfig(r).Limit) return Reply.Error(ErrorCodes.GuildFull);
            g.Applicants.Add(a.Uid);
            return Reply.Ok();
        }

        /// <summary>getJoinRec: the applications to the caller's guild, rec [{uid, name}].</summary>
        [Handler("guild", "getJoinRec")]
        static Reply GetJoinRec(Request r)
        {
            GuildInfo g = Mine(r);
            if (g == null) return Reply.Error(ErrorCodes.GuildNone);
            JsonData rec = Json.Arr();
            foreach (int uid in g.Applicants)
            {
                JsonData o = Json.Obj();
                o["uid"] = uid;
                o["name"] = NameOf(r, uid);
                rec.Add(o);
            }
            JsonData body = Json.Obj();
            body["rec"] = rec;
            return Reply.Ok(body);
        }

        /// <summary>The caller's guild when the caller is its captain; else the error to answer.</summary>
        static GuildInfo Captained(Request r, out Reply refused)
        {
            GuildInfo g = Mine(r);
            refused = g == null ? Reply.Error(ErrorCodes.GuildNone)
                : g.TitleOf(r.Account.Uid) != 1 ? Reply.Error(ErrorCodes.GuildNoRight) : null;
            return refused == null ? g : null;
        }

        /// <summary>acceptApply {tuid}: the applicant joins as a member and is told through the chat socket (opJoinGuild).</summary>
        [Handler("guild", "acceptApply")]
        static Reply AcceptApply(Request r)
        {
            Reply refused;
            GuildInfo g = Captained(r, out refused);
            if (g == null) return refused;
            int tuid = r.Int("tuid");
            Account t = r.Server.Accounts.ByUid(tuid);
            if (!g.Applicants.Contains(tuid) || t == null) return Reply.Error(ErrorCodes.GuildNoApply, "tuid " + tuid);
            if (t.Guild != 0)
            {
                g.Applicants.Remove(tuid);
                return Reply.Error(ErrorCodes.GuildAlready, "tuid " + tuid);
            }
            if (g.Members.Count >= ReadConfig(r).Limit) return Reply.Error(ErrorCodes.GuildFull);
            r.Server.Guilds.Join(g, t, 0);
            JsonData msg = Json.Obj();
            msg["op"] = "opJoinGuild";
            msg["gid"] = g.Gid;
            r.Server.ChatClientMsg(tuid, msg);
            return Reply.Ok();
        }

        /// <summary>rejectApply {tuid}: the application is dropped.</summary>
        [Handler("guild", "rejectApply")]
        static Reply RejectApply(Request r)
        {
            Reply refused;
            GuildInfo g = Captained(r, out refused);
            if (g == null) return refused;
            if (!g.Applicants.Remove(r.Int("tuid"))) return Reply.Error(ErrorCodes.GuildNoApply, "tuid " + r.Str("tuid"));
            return Reply.Ok();
        }

        // ---- members ----

        /// <summary>getMembers: body is the member list [{uid, name, title, last_login, online}].</summary>
        [Handler("guild", "getMembers")]
        static Reply GetMembers(Request r)
        {
            GuildInfo g = Mine(r);
            if (g == null) return Reply.Error(ErrorCodes.GuildNone);
            return Reply.Ok(MembersJson(r, g));
        }

        /// <summary>setTitle {tuid, title}: the captain gives another member an office of guild_config (or 0 to fire).</summary>
        [Handler("guild", "setTitle")]
        static Reply SetTitle(Request r)
        {
            Reply refused;
            GuildInfo g = Captained(r, out refused);
            if (g == null) return refused;
            int tuid = r.Int("tuid"), title = r.Int("title");
            if (tuid == r.Account.Uid || g.TitleOf(tuid) < 0) return Reply.Error(ErrorCodes.GuildNoMember, "tuid " + tuid);
            if (title == 1 || (title != 0 && !ReadConfig(r).Titles.Contains(title))) return Reply.Error(ErrorCodes.GuildBadTitle, "title " + title);
            g.SetTitle(tuid, title);
            JsonData body = Json.Obj();
            body["uid"] = tuid;
            body["name"] = NameOf(r, tuid);
            body["title"] = title;
            return Reply.Ok(body);
        }

        /// <summary>kick {tuid}: the captain puts another member out.</summary>
        [Handler("guild", "kick")]
        static Reply Kick(Request r)
        {
            Reply refused;
            GuildInfo g = Captained(r, out refused);
            if (g == null) return refused;
            int tuid = r.Int("tuid");
            Account t = r.Server.Accounts.ByUid(tuid);
            if (tuid == r.Account.Uid || t == null || g.TitleOf(tuid) < 0) return Reply.Error(ErrorCodes.GuildNoMember, "tuid " + tuid);
            r.Server.Guilds.Leave(g, t);
            return Reply.Ok();
        }

        /// <summary>quit: a member leaves; the captain can only disband.</summary>
        [Handler("guild", "quit")]
        static Reply Quit(Request r)
        {
            GuildInfo g = Mine(r);
            if (g == null) return Reply.Error(ErrorCodes.GuildNone);
            if (g.TitleOf(r.Account.Uid) == 1) return Reply.Error(ErrorCodes.GuildOwnerQuit);
            r.Server.Guilds.Leave(g, r.Account);
            return Reply.Ok();
        }

        /// <summary>disband: the captain ends the guild; every member is out and the applications lapse.</summary>
        [Handler("guild", "disband")]
        static Reply Disband(Request r)
        {
            Reply refused;
            GuildInfo g = Captained(r, out refused);
            if (g == null) return refused;
            foreach (var m in g.Members.ToList())
            {
                Account a = r.Server.Accounts.ByUid(m.Key);
                if (a != null) r.Server.Guilds.Leave(g, a);
            }
            r.Server.Guilds.Remove(g);
            return Reply.Ok();
        }

        // ---- notice and emblem ----

        /// <summary>setNotice {notice}: the captain's new notice, answered back.</summary>
        [Handler("guild", "setNotice")]
        static Reply SetNotice(Request r)
        {
            Reply refused;
            GuildInfo g = Captained(r, out refused);
            if (g == null) return refused;
            g.Notice = r.Str("notice") ?? string.Empty;
            JsonData body = Json.Obj();
            body["notice"] = g.Notice;
            return Reply.Ok(body);
        }

        /// <summary>setIcon {icon}: the captain's new emblem (a flag id).</summary>
        [Handler("guild", "setIcon")]
        static Reply SetIcon(Request r)
        {
            Reply refused;
            GuildInfo g = Captained(r, out refused);
            if (g == null) return refused;
            if (r.Int("icon") <= 0) return Reply.Error(ErrorCodes.Failed, "icon " + r.Str("icon"));
            g.Icon = r.Int("icon").ToString();
            return Reply.Ok();
        }

        // ---- the guild chest ----

        /// <summary>guildBoxInfo: the claim log gboxlog [{uid, name, t, goods [{id, count}]}] and haveGetToday (1 once claimed today).</summary>
        [Handler("guild", "guildBoxInfo")]
        static Reply GuildBoxInfo(Request r)
        {
            GuildInfo g = Mine(r);
            if (g == null) return Reply.Error(ErrorCodes.GuildNone);
            JsonData log = Json.Arr();
            foreach (BoxLog l in g.BoxLog)
            {
                JsonData o = Json.Obj();
                o["uid"] = l.Uid;
                o["name"] = NameOf(r, l.Uid);
                o["t"] = l.Time;
                JsonData goods = Json.Arr();
                foreach (var item in l.Goods)
                {
                    JsonData i = Json.Obj();
                    i["id"] = item.Key;
                    i["count"] = item.Value;
                    goods.Add(i);
                }
                o["goods"] = goods;
                log.Add(o);
            }
            JsonData body = Json.Obj();
            body["gboxlog"] = log;
            body["haveGetToday"] = r.Account.GuildBoxDay == Day(r.Now) ? 1 : 0;
            return Reply.Ok(body);
        }

        /// <summary>getGuildBox: once a day a member takes guild_config's chest goods into the props; consumlist lists them.</summary>
        [Handler("guild", "getGuildBox")]
        static Reply GetGuildBox(Request r)
        {
            Account a = r.Account;
            GuildInfo g = Mine(r);
            if (g == null) return Reply.Error(ErrorCodes.GuildNone);
            if (a.GuildBoxDay == Day(r.Now)) return Reply.Error(ErrorCodes.GuildBoxTaken);
            a.GuildBoxDay = Day(r.Now);
            var log = new BoxLog { Uid = a.Uid, Time = r.UnixNow };
            JsonData list = Json.Arr();
            foreach (var item in ReadConfig(r).Box)
            {
                Prop p = a.Props.Find(x => x.id == item.Key);
                if (p == null) a.Props.Add(p = new Prop { id = item.Key });
                p.count += item.Value;
                log.Goods.Add(item);
                JsonData o = Json.Obj();
                o["id"] = item.Key.ToString();
                o["count"] = item.Value;
                list.Add(o);
            }
            g.BoxLog.Add(log);
            if (g.BoxLog.Count > 20) g.BoxLog.RemoveAt(0);
            return new Reply { Ret = Server.RetOk, Body = Json.Obj(), Consumlist = list };
        }
    }
}
