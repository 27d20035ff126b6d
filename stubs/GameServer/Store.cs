// Part of the game server stand-in: the store area - buy/buyCoins and buy/buyEgy (cash for coins and
// energy), vip/buy and vip/getReward (the month card of
// vip_config "1"), rchGift/getFirstGift and the client update check. Prices and goods are the
// game's own tables (buycoins_config, energy_config, shop_config, vip_config, recharge_config).
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

namespace GameServer
{
    public static class Store
    {
        /// <summary>A table of the Resources folder read as T, through the server's table cache (null when missing).</summary>
        internal static T Table<T>(Server s, string name) where T : class
        {
            return s.Tables.Load(name, t => JsonMapper.ToObject<T>(t));
        }

        /// <summary>vip_config's card of that key ("1" the month card, "2" the forever card), or null.</summary>
        internal static VIP VipCard(Server s, string key)
        {
            JsonData all = Table<JsonData>(s, "vip_config");
            return all == null || !all.ContainsKey(key) ? null : JsonMapper.ToObject<VIP>(all[key].ToJson());
        }

        /// <summary>The day as the record keeps a VIP claim ("yyyy/MM/dd", as BaseGameBg compares it).</summary>
        internal static string Day(DateTime t)
        {
            return t.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
        }

        /// <summary>buyCoins {id}: the buycoins_config pack of that id, paid with its cash.</summary>
        [Handler("buy", "buyCoins")]
        static Reply BuyCoins(Request r)
        {
            Account a = r.Account;
            List<Coins> packs = Table<List<Coins>>(r.Server, "buycoins_config");
            Coins pack = packs == null ? null : packs.Find(p => p.id == r.Int("id", -1));
            if (pack == null) return Reply.Error(ErrorCodes.NoSuchGoods, "coin pack " + r.Str("id"));
            if (a.Cash < pack.cash) return Reply.Error(ErrorCodes.CashShort, "cash " + a.Cash + " < " + pack.cash);
            a.Cash -= pack.cash;
            a.Coins += pack.coins;
            JsonData body = Json.Obj();
            body["cash"] = a.Cash;
            body["coins"] = a.Coins;
            return Reply.Ok(body);
        }

        /// <summary>
        /// buyEgy {count, cost}: count energy points at energy_config.price each (the stand-in's own
        /// price, not the cost the client sends), up to the top.
        /// </summary>
        [Handler("buy", "buyEgy")]
        static Reply BuyEgy(Request r)
        {
            Account a = r.Account;
            Energy cfg = r.Server.Tables.Energy;
            int count = r.Int("count");
            if (cfg == null || count <= 0) return Reply.Error(ErrorCodes.Failed, "count " + count);
            a.SettleEnergy(r.UnixNow, cfg);
            if (a.Egy >= cfg.top) return Reply.Error(ErrorCodes.EnergyFull, "egy " + a.Egy);
            if (a.Egy + count > cfg.top) return Reply.Error(ErrorCodes.EnergyOverTop, "egy " + a.Egy + " + " + count);
            int cost = count * cfg.price;
            if (a.Cash < cost) return Reply.Error(ErrorCodes.CashShort, "cash " + a.Cash + " < " + cost);
            a.Cash -= cost;
            a.Egy += count;
            a.SettleEnergy(r.UnixNow, cfg);
            JsonData body = Json.Obj();
            body["egy"] = a.Egy;
            body["rntime"] = a.Rntime;
            body["cash"] = a.Cash;
            return Reply.Ok(body);
        }

        /// <summary>
        /// vip/buy (VIPPanel.CheckGetMoney, after the billing): collects a month card the payment
        /// platform reported paid - fnum diamonds and day days (left and in all).
        /// </summary>
        [Handler("vip", "buy")]
        static Reply BuyVip(Request r)
        {
            Account a = r.Account;
            VIP card = VipCard(r.Server, "1");
            if (card == null || !a.VipPaid.Remove("1")) return Reply.Error(ErrorCodes.VipNotPaid, "no paid month card");
            Vip v = a.Vip["1"];
            a.Cash += card.fnum;
            v.leftdays += card.day;
            v.sumdays += card.day;
            JsonData body = Json.Obj();
            body["cash"] = a.Cash;
            body["leftdays"] = v.leftdays;
            body["sumdays"] = v.sumdays;
            return Reply.Ok(body);
        }

        /// <summary>vip/getReward: a month card's daily dnum diamonds, once a day while days are left.</summary>
        [Handler("vip", "getReward")]
        static Reply GetVipReward(Request r)
        {
            Account a = r.Account;
            VIP card = VipCard(r.Server, "1");
            Vip v = a.Vip["1"];
            if (card == null || v.leftdays <= 0) return Reply.Error(ErrorCodes.NotVip, "leftdays " + v.leftdays);
            if (v.t == Day(r.Now)) return Reply.Error(ErrorCodes.VipClaimed, "claimed " + v.t);
            a.Cash += card.dnum;
            v.leftdays--;
            v.t = Day(r.Now);
            JsonData body = Json.Obj();
            body["cash"] = a.Cash;
            body["leftdays"] = v.leftdays;
            return Reply.Ok(body);
        }

        /// <summary>The first-charge gift of recharge_config: {itemId, count} and the rmb a charge needs.</summary>
        internal static JsonData FirstGift(Server s)
        {
            JsonData cfg = Table<JsonData>(s, "recharge_config");
            return cfg == null ? null : cfg["chargecost"]["firstcharge"]["1"];
        }

        /// <summary>rchGift/getFirstGift: after a first charge (FirstCharge 1) the gift gun, once.</summary>
        [Handler("rchGift", "getFirstGift")]
        static Reply GetFirstGift(Request r)
        {
            Account a = r.Account;
            if (a.FirstCharge == 0) return Reply.Error(ErrorCodes.NotCharged);
            if (a.FirstCharge == 2) return Reply.Error(ErrorCodes.GiftClaimed);
            JsonData gift = FirstGift(r.Server);
            if (gift == null) return Reply.Error(ErrorCodes.NoSuchGoods, "no recharge_config");
            int id = Json.Int(gift["reward"], "itemId");
            if (a.FindGun(id) == null) a.Guns.Add(new Gun { id = id, lv = 1, jie = 0 });
            a.FirstCharge = 2;
            JsonData body = Json.Obj();
            body["itemId"] = id;
            body["count"] = Json.Int(gift["reward"], "count", 1);
            return Reply.Ok(body);
        }

        /// <summary>
        /// hotUpdate/checkClientUpdate {client_ver, lan, os}: isNeedUpdate 2 (forced) below
        /// Server.Release.Oldest, 1 (optional) below Latest, else 0; url and info of the release.
        /// </summary>
        [Handler("hotUpdate", "checkClientUpdate", NeedsAccount = false)]
        static Reply CheckClientUpdate(Request r)
        {
            ClientRelease rel = r.Server.Release;
            Version have;
            if (!Version.TryParse(r.Str("client_ver") ?? string.Empty, out have)) return Reply.Error(ErrorCodes.Failed, "client_ver " + r.Str("client_ver"));
            JsonData body = Json.Obj();
            body["isNeedUpdate"] = have < Version.Parse(rel.Oldest) ? 2 : have < Version.Parse(rel.Latest) ? 1 : 0;
            body["url"] = r.Server.BaseUrl + rel.Url;
            body["info"] = rel.Info.Replace("?", rel.Latest);
            return Reply.Ok(body);
        }
    }

    /// <summary>The client releases the update check compares with; tests may change them.</summary>
    public sealed class ClientRelease
    {
        /// <summary>The newest client (the setting GAME_LATEST_VERSION, else the game's own 1.1); an older one is offered the update.</summary>
        public string Latest = Environment.GetEnvironmentVariable("GAME_LATEST_VERSION") ?? "1.1";
        /// <summary>The oldest client still served; an older one must update.</summary>
        public string Oldest = "1.0";
        /// <summary>Where the new client is downloaded, under the server's address.</summary>
        public string Url = "client/latest.apk";
        /// <summary>The update note ("?" = the newest version).</summary>
        public string Info = "发现新版本?，是否更新？";
    }

    public sealed partial class Server
    {
        public ClientRelease Release = new ClientRelease();
    }

    public sealed partial class Account
    {
        /// <summary>VIP cards (vip_config keys) the payment platform reported paid and vip/buy has not collected.</summary>
        public List<string> VipPaid = new List<string>();
    }
}
