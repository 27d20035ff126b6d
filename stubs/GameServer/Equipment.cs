// Part of the game server stand-in: the hero's equipment, cmd "equip" - the bag (getEquipBag), wearing
// and taking off (putOnEquip, putOnEquipOneStep, takeOffEquip), upgrading for coins (upgradeEquip) and
// selling (sellEquip, sellEquipOneStep), by the rows of equips_config. The draws are in Lottery.cs.
// Worn gear is Account.Equip[star - 1, pos]; every piece has a number (no) unique in its account.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>Owned gear that is not worn.</summary>
        public List<EquipCell> EquipBag = new List<EquipCell>();
        /// <summary>The number (no) the next new piece of gear gets.</summary>
        public int NextEquipNo = 1;

        /// <summary>Puts a new piece of gear (level 0) into the bag.</summary>
        public EquipCell AddEquip(int id)
        {
            var e = new EquipCell { id = id, no = NextEquipNo++, sl = 0 };
            EquipBag.Add(e);
            return e;
        }
    }

    public static class Equipment
    {
        /// <summary>Adds count to the player's prop (or weapon fragment) id, as WeaponUtils.AddEuqip does.</summary>
        public static void AddProp(Account a, int id, int count)
        {
            Prop p = a.Props.Find(x => x.id == id);
            if (p == null) a.Props.Add(new Prop { id = id, count = count });
            else p.count += count;
        }

        public static int PropCount(Account a, int id)
        {
            Prop p = a.Props.Find(x => x.id == id);
            return p == null ? 0 : p.count;
        }

        /// <summary>equips_config: {typename, equip: [{id, star, con, proc, sellcoins, ...}], upgrade: [{lv, costcoins, ...}]}.</summary>
        public static JsonData Config(Tables t)
        {
            return t.Raw("equips_config");
        }

        /// <summary>The equips_config row of the gear id, or null.</summary>
        public static JsonData Row(JsonData cfg, int id)
        {
            if (cfg == null || !Json.Has(cfg, "equip")) return null;
            foreach (JsonData e in cfg["equip"]) if (Json.Int(e, "id") == id) return e;
            return null;
        }

        /// <summary>Cleared points of the story as InitData.GetCurrentPve counts them (what "con" is compared with).</summary>
        static int Progress(Account a, Tables t)
        {
            JsonData chapters = t.Chapters;
            int n = 0;
            for (int i = 0; i < a.MainStage; i++)
                if (chapters != null && i < chapters.Count) n += chapters[i]["main"].Count;
            return n + (a.MainStage < a.MainPve.Count ? a.MainPve[a.MainStage] : 0);
        }

        static Reply Worn(Account a)
        {
            JsonData body = Json.Obj();
            body["equip"] = a.EquipJson();
            return Reply.Ok(body);
        }

        /// <summary>The top-level consumlist [{id, count}] that the game reads beside the body.</summary>
        public static JsonData Consum(string id, int count)
        {
            JsonData c = Json.Obj();
            c["id"] = id;
            c["count"] = count;
            JsonData list = Json.Arr();
            list.Add(c);
            return list;
        }

        /// <summary>getEquipBag: the bag as [{id, no, sl}].</summary>
        [Handler("equip", "getEquipBag")]
        static Reply GetEquipBag(Request r)
        {
            JsonData body = Json.Arr();
            foreach (EquipCell e in r.Account.EquipBag)
            {
                JsonData o = Json.Obj();
                o["id"] = e.id;
                o["no"] = e.no;
                o["sl"] = e.sl;
                body.Add(o);
            }
            return Reply.Ok(body);
        }

        /// <summary>
        /// Moves bag gear no into slot pos of the star tier (the gear's own star), the gear worn there
        /// back into the bag; null when done, else the refusal. Gear whose "con" is above the
        /// player's progress can't be worn.
        /// </summary>
        static Reply PutOn(Request r, JsonData cfg, int no, int pos, int star)
        {
            Account a = r.Account;
            EquipCell e = a.EquipBag.Find(x => x.no == no);
            if (e == null) return Reply.Error(ErrorCodes.NoSuchEquip, "no " + no);
            JsonData row = Row(cfg, e.id);
            if (row == null || Json.Int(row, "star") != star || pos < 0 || pos >= Account.EquipSlots || star < 1 || star > Account.EquipTiers)
                return Reply.Error(ErrorCodes.Failed, "gear " + e.id + " at star " + star + " pos " + pos);
            if (Json.Int(row, "con") > Progress(a, r.Server.Tables)) return Reply.Error(ErrorCodes.EquipLocked, "gear " + e.id);
            EquipCell old = a.Equip[star - 1, pos];
            a.EquipBag.Remove(e);
            if (old != null && old.id != 0) a.EquipBag.Add(old);
            a.Equip[star - 1, pos] = e;
            return null;
        }

        /// <summary>putOnEquip {no, pos, star}: body.equip, the worn grid.</summary>
        [Handler("equip", "putOnEquip")]
        static Reply PutOnEquip(Request r)
        {
            return PutOn(r, Config(r.Server.Tables), r.Int("no"), r.Int("pos"), r.Int("star")) ?? Worn(r.Account);
        }

        /// <summary>putOnEquipOneStep {args: "[{pos, no, star}, ...]"}: each as putOnEquip, all or none.</summary>
        [Handler("equip", "putOnEquipOneStep")]
        static Reply PutOnEquipOneStep(Request r)
        {
            JsonData list;
            try { list = JsonMapper.ToObject(r.Str("args") ?? "[]"); }
            catch (Exception) { return Reply.Error(ErrorCodes.Failed, "args is not JSON"); }
            Account a = r.Account;
            var bag = new List<EquipCell>(a.EquipBag);
            var worn = (EquipCell[,])a.Equip.Clone();
            JsonData cfg = Config(r.Server.Tables);
            foreach (JsonData w in list)
            {
                Reply refused = PutOn(r, cfg, Json.Int(w, "no"), Json.Int(w, "pos"), Json.Int(w, "star"));
                if (refused == null) continue;
                a.EquipBag = bag;
                a.Equip = worn;
                return refused;
            }
            return Worn(a);
        }

        /// <summary>takeOffEquip {no, pos, star}: the gear worn there goes back into the bag.</summary>
        [Handler("equip", "takeOffEquip")]
        static Reply TakeOffEquip(Request r)
        {
            Account a = r.Account;
            int no = r.Int("no"), pos = r.Int("pos"), star = r.Int("star");
            if (star < 1 || star > Account.EquipTiers || pos < 0 || pos >= Account.EquipSlots) return Reply.Error(ErrorCodes.Failed, "star " + star + " pos " + pos);
            EquipCell e = a.Equip[star - 1, pos];
            if (e == null || e.id == 0 || e.no != no) return Reply.Error(ErrorCodes.NoSuchEquip, "no " + no);
            a.Equip[star - 1, pos] = new EquipCell();
            a.EquipBag.Add(e);
            return Worn(a);
        }

        /// <summary>The gear numbered no, worn or in the bag, or null.</summary>
        static EquipCell Find(Account a, int no)
        {
            foreach (EquipCell e in a.Equip) if (e != null && e.id != 0 && e.no == no) return e;
            return a.EquipBag.Find(x => x.no == no);
        }

        /// <summary>
        /// upgradeEquip {no, pos, star, tolv}: one level up (tolv = sl + 1, at most the upgrade table's
        /// last level) for costcoins of level tolv times the gear's proc; body.equip and consumlist
        /// [{id: "coins", count: -cost}].
        /// </summary>
        [Handler("equip", "upgradeEquip")]
        static Reply UpgradeEquip(Request r)
        {
            Account a = r.Account;
            EquipCell e = Find(a, r.Int("no"));
            if (e == null) return Reply.Error(ErrorCodes.NoSuchEquip, "no " + r.Int("no"));
            JsonData cfg = Config(r.Server.Tables);
            JsonData row = Row(cfg, e.id);
            int tolv = r.Int("tolv");
            if (row == null || tolv != e.sl + 1) return Reply.Error(ErrorCodes.Failed, "gear " + e.id + " lv " + e.sl + " to " + tolv);
            JsonData level = null;
            foreach (JsonData u in cfg["upgrade"]) if (Json.Int(u, "lv") == tolv) level = u;
            if (level == null || tolv > cfg["upgrade"].Count) return Reply.Error(ErrorCodes.EquipMaxLevel, "lv " + tolv);
            int cost = (int)(double.Parse(row["proc"].ToString(), System.Globalization.CultureInfo.InvariantCulture) * Json.Int(level, "costcoins"));
            if (a.Coins < cost) return Reply.Error(ErrorCodes.CoinsShort, "coins " + a.Coins + " < " + cost);
            a.Coins -= cost;
            e.sl = tolv;
            Reply reply = Worn(a);
            reply.Consumlist = Consum("coins", -cost);
            return reply;
        }

        /// <summary>Sells bag gear for its sellcoins: consumlist [{id: "coins", count: +coins}]; worn gear can't be sold.</summary>
        static Reply Sell(Request r, List<int> nos)
        {
            Account a = r.Account;
            JsonData cfg = Config(r.Server.Tables);
            var sold = new List<EquipCell>();
            int coins = 0;
            foreach (int no in nos)
            {
                EquipCell e = a.EquipBag.Find(x => x.no == no);
                if (e == null || sold.Contains(e)) return Reply.Error(ErrorCodes.NoSuchEquip, "no " + no);
                sold.Add(e);
                coins += Json.Int(Row(cfg, e.id), "sellcoins");
            }
            if (sold.Count == 0) return Reply.Error(ErrorCodes.NoSuchEquip, "nothing to sell");
            foreach (EquipCell e in sold) a.EquipBag.Remove(e);
            a.Coins += coins;
            JsonData body = Json.Obj();
            body["coins"] = a.Coins;
            Reply reply = Reply.Ok(body);
            reply.Consumlist = Consum("coins", coins);
            return reply;
        }

        /// <summary>sellEquip {no}.</summary>
        [Handler("equip", "sellEquip")]
        static Reply SellEquip(Request r)
        {
            return Sell(r, new List<int> { r.Int("no") });
        }

        /// <summary>sellEquipOneStep {nos: "[no, ...]"}: all or none.</summary>
        [Handler("equip", "sellEquipOneStep")]
        static Reply SellEquipOneStep(Request r)
        {
            var nos = new List<int>();
            try { foreach (JsonData n in JsonMapper.ToObject(r.Str("nos") ?? "[]")) nos.Add((int)n); }
            catch (Exception) { return Reply.Error(ErrorCodes.Failed, "nos is not a JSON list of numbers"); }
            return Sell(r, nos);
        }
    }
}
