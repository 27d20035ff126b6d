// Part of the game server stand-in: the login area - uin_login (check, quickreg, reg, login),
// uidManage (getUid, getLastLogin), userLogin (the whole profile), getAttr and player/setName.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public static class Login
    {
        /// <summary>What a rename costs once the player has a chosen name (SettingsHandler.CreateName).</summary>
        public const int RenameCash = 100;

        static Reply Keys(Account a)
        {
            JsonData body = Json.Obj();
            body["openid"] = a.OpenId;
            body["openkey"] = a.OpenKey;
            return Reply.Ok(body);
        }

        /// <summary>Are the stored openid/openkey still good? 17003 makes the game ask for the login again.</summary>
        [Handler("uin_login", "check", NeedsAccount = false)]
        static Reply Check(Request r)
        {
            return r.Account != null ? Reply.Ok() : Reply.Error(ErrorCodes.LoginExpired, "openid " + r.Field("openid"));
        }

        /// <summary>A new account without name or password.</summary>
        [Handler("uin_login", "quickreg", NeedsAccount = false)]
        static Reply QuickReg(Request r)
        {
            Account a = r.Server.Accounts.Add(r.Server.NewPlayer.Make(r.Server.Tables, r.UnixNow));
            r.Server.WriteLog("quickreg: uid " + a.Uid + " openid " + a.OpenId);
            return Keys(a);
        }

        /// <summary>reg {name, pwd}: a new named account; pwd is the client's MD5 text.</summary>
        [Handler("uin_login", "reg", NeedsAccount = false)]
        static Reply Register(Request r)
        {
            string name = r.Str("name");
            string pwd = r.Str("pwd");
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pwd)) return Reply.Error(ErrorCodes.AccountEmpty);
            if (r.Server.Accounts.ByLoginName(name) != null) return Reply.Error(ErrorCodes.AccountTaken, name);
            Account a = r.Server.NewPlayer.Make(r.Server.Tables, r.UnixNow);
            a.LoginName = name;
            a.Password = pwd;
            r.Server.Accounts.Add(a);
            r.Server.WriteLog("reg: " + name + " uid " + a.Uid);
            return Keys(a);
        }

        /// <summary>login {name, pwd}: the keys of a named account.</summary>
        [Handler("uin_login", "login", NeedsAccount = false)]
        static Reply SignIn(Request r)
        {
            string name = r.Str("name");
            string pwd = r.Str("pwd");
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pwd)) return Reply.Error(ErrorCodes.AccountEmpty);
            Account a = r.Server.Accounts.ByLoginName(name);
            if (a == null) return Reply.Error(ErrorCodes.NoSuchAccount, name);
            if (a.Password != pwd) return Reply.Error(ErrorCodes.WrongPassword, name);
            return Keys(a);
        }

        /// <summary>getUid: the player's uid and a new session, both as strings.</summary>
        [Handler("uidManage", "getUid")]
        static Reply GetUid(Request r)
        {
            Account a = r.Account;
            a.Session = Accounts.Token(16);
            JsonData body = Json.Obj();
            body["uid"] = a.Uid.ToString();
            body["gd_session"] = a.Session;
            return Reply.Ok(body);
        }

        static JsonData ServerEntry(JsonData info)
        {
            JsonData o = Json.Obj();
            o["svrid"] = Json.Int(info, "svrid");
            o["name"] = Json.Str(info, "name") ?? string.Empty;
            o["svrname"] = Json.Str(info, "svrname") ?? string.Empty;
            o["type"] = Json.Int(info, "type");
            return o;
        }

        /// <summary>
        /// getLastLogin (PickServer.UpdateInfo): recommend {svrid, name, type} - the server of the last
        /// login while it is open, else the newest open server - and login_list [{svrid, ...}], the
        /// servers the player has used.
        /// </summary>
        [Handler("uidManage", "getLastLogin")]
        static Reply GetLastLogin(Request r)
        {
            Account a = r.Account;
            List<JsonData> open = r.Server.Tables.OpenServers(r.UnixNow);
            if (open.Count == 0) return Reply.Error(ErrorCodes.Failed, "no open server in svrinfo_config");
            JsonData recommend = open.Find(s => Json.Int(s, "svrid") == a.LastServer);
            if (recommend == null)
                foreach (JsonData s in open)
                    if (recommend == null || Json.Int(s, "svrid") > Json.Int(recommend, "svrid")) recommend = s;
            JsonData body = Json.Obj();
            body["recommend"] = ServerEntry(recommend);
            JsonData used = Json.Arr();
            JsonData all = r.Server.Tables.ServerInfo;
            foreach (int id in a.Servers)
            {
                JsonData info = null;
                if (all != null && all.IsArray)
                    for (int i = 0; i < all.Count && info == null; i++)
                        if (Json.Int(all[i], "svrid") == id) info = all[i];
                if (info != null) used.Add(ServerEntry(info));
                else
                {
                    JsonData o = Json.Obj();
                    o["svrid"] = id;
                    used.Add(o);
                }
            }
            body["login_list"] = used;
            return Reply.Ok(body);
        }

        /// <summary>userLogin {ref}: the whole profile; the form's svrid becomes the player's last server.</summary>
        [Handler("userLogin")]
        static Reply UserLogin(Request r)
        {
            Account a = r.Account;
            int svrid = r.ServerId;
            if (svrid > 0)
            {
                a.LastServer = svrid;
                if (!a.Servers.Contains(svrid)) a.Servers.Add(svrid);
            }
            a.SettleEnergy(r.UnixNow, r.Server.Tables.Energy);
            a.LastLogin = r.UnixNow;
            a.SettleTasks(r.UnixNow, r.Server.Tables);
            return Reply.Ok(a.ProfileJson(r.Server.Tables.Power(a), r.Server.Tables.DiscountGun(r.Now)));
        }

        /// <summary>getAttr: energy (recovered up to now), rntime, cash, coins, vip, first_charge.</summary>
        [Handler("getAttr")]
        static Reply GetAttr(Request r)
        {
            Account a = r.Account;
            a.SettleEnergy(r.UnixNow, r.Server.Tables.Energy);
            return Reply.Ok(a.AttrJson());
        }

        /// <summary>
        /// player/setName {name}: the first change away from "user_"+uid is free, later ones cost
        /// RenameCash (the game takes the same amount off its own copy on ret 0).
        /// </summary>
        [Handler("player", "setName")]
        static Reply SetName(Request r)
        {
            Account a = r.Account;
            string name = r.Str("name");
            if (string.IsNullOrEmpty(name)) return Reply.Error(ErrorCodes.NameEmpty);
            if (r.Server.Accounts.ByPlayerName(name) != null) return Reply.Error(ErrorCodes.NameTaken, name);
            bool paid = a.Name != a.DefaultName;
            if (paid)
            {
                if (a.Cash < RenameCash) return Reply.Error(ErrorCodes.CashShort, "cash " + a.Cash);
                a.Cash -= RenameCash;
            }
            a.Name = name;
            JsonData body = Json.Obj();
            body["name"] = name;
            body["cash"] = a.Cash;
            return Reply.Ok(body);
        }
    }
}
