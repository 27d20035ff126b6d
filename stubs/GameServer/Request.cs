// Part of the game server stand-in: one API request as a handler sees it - the decoded request object
// {cmd, method, ...}, the posted form fields (ver, uid, openid, openkey, gd_session, svrid, pfno, lan)
// and the caller's account record (found by the form's openid and openkey; null when they name none;
// a 4399 build's first login opens it).
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public sealed class Request
    {
        public readonly Server Server;
        /// <summary>The decoded request object {cmd, method, ...}.</summary>
        public readonly JsonData Data;
        /// <summary>The posted form fields.</summary>
        public readonly IReadOnlyDictionary<string, string> Form;
        /// <summary>The caller's record, or null.</summary>
        public readonly Account Account;
        public readonly string Cmd;
        public readonly string Method;
        /// <summary>The server clock when the request arrived.</summary>
        public readonly DateTime Now;

        public Request(Server server, JsonData data, IReadOnlyDictionary<string, string> form, string cmd, string method, DateTime now)
        {
            Server = server;
            Data = data;
            Form = form ?? new Dictionary<string, string>();
            Cmd = cmd;
            Method = method;
            Now = now;
            Account = server.Accounts.Find(Field("openid"), Field("openkey"));
            if (Account != null || Field("pfno") != "4") return;
            Account = server.Accounts.SignIn(Field("openid"), Field("openkey"), () => server.NewPlayer.Make(server.Tables, UnixNow));
            if (Account != null) server.WriteLog("4399 sign-in: uid " + Account.Uid + " openid " + Account.OpenId);
        }

        /// <summary>Seconds since 1970 (UTC), the game's time stamps (CommonUtils.getCurrentTimeStamp).</summary>
        public int UnixNow { get { return Json.Unix(Now); } }

        /// <summary>A form field, or "" when missing.</summary>
        public string Field(string name)
        {
            string v;
            return Form.TryGetValue(name, out v) && v != null ? v : string.Empty;
        }

        /// <summary>The form's svrid as a number (0 when missing).</summary>
        public int ServerId
        {
            get { int id; return int.TryParse(Field("svrid"), out id) ? id : 0; }
        }

        /// <summary>A string member of the request object (a number is given as its text), or null.</summary>
        public string Str(string key) { return Json.Str(Data, key); }

        /// <summary>An int member of the request object (a numeric string is accepted), or def.</summary>
        public int Int(string key, int def = 0) { return Json.Int(Data, key, def); }

        public bool Has(string key) { return Json.Has(Data, key); }
    }

    /// <summary>What a handler answers: ret (0 = success) and the body; Note is only for the log.</summary>
    public sealed class Reply
    {
        public int Ret;
        public JsonData Body;
        /// <summary>Optional top-level "achieve" {daily: [...], achieve: [...]} that HttpHelper reads for red points.</summary>
        public JsonData Achieve;
        /// <summary>Optional top-level "consumlist" [{id, count}]: the goods a reply hands out (GuildManager.OnGetGuildBox reads it).</summary>
        public JsonData Consumlist;
        /// <summary>Optional top-level "consum" {coins|cash|egy|item id: count}: what a reply paid or gave (PVPController.ParseEndPVP, RewardShow, AwardLogic read it).</summary>
        public JsonData Consum;
        public string Note;

        public static Reply Ok(JsonData body = null)
        {
            return new Reply { Ret = Server.RetOk, Body = body ?? Json.Obj() };
        }

        public static Reply Error(int ret, string note = null)
        {
            return new Reply { Ret = ret, Body = Json.Obj(), Note = note };
        }
    }

    /// <summary>Marks a static method Reply M(Request r) as the handler of cmd/method (method null: no method).</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class HandlerAttribute : Attribute
    {
        public readonly string Cmd;
        public readonly string Method;
        /// <summary>When true (the default) a caller whose openid/openkey name no account gets ret LoginExpired.</summary>
        public bool NeedsAccount = true;

        public HandlerAttribute(string cmd, string method = null)
        {
            Cmd = cmd;
            Method = method;
        }
    }

    /// <summary>Marks a static method Download M(Server s, string rest) as the answer to GETs under PathPrefix.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class DownloadAttribute : Attribute
    {
        public readonly string PathPrefix;
        public DownloadAttribute(string pathPrefix) { PathPrefix = pathPrefix; }
    }

    /// <summary>A file answered to a GET; null from a download method means 404.</summary>
    public sealed class Download
    {
        public string ContentType = "application/octet-stream";
        public byte[] Bytes;
    }
}
