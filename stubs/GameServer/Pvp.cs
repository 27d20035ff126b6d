// Part of the game server stand-in: the arena - singlePvp getInfo, start, end, buyOpp and
// getLastRankReward (PvpManager, PVPController). The ladder has as many places as spvp_config's last
// rank reward reaches (rank_end); the places no account holds are held by made-up players whose power
// grows toward the top. A player enters the ladder below everyone on the first visit. Each day the
// fights are reset and the rank of that moment becomes the last rank, whose reward may be claimed
// once. A won fight against a better rank swaps the two ranks; win or lose pays spvp_config's pk
// reward and starts the cooldown. (getRanklist is in Rank.cs.)
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public static class Pvp
    {
        /// <summary>Free fights a day (PvpManager shows left + "/10").</summary>
        public const int FreeFights = 10;
        /// <summary>Seconds after a fight before the next may start.</summary>
        public const int Cooldown = 600;
        /// <summary>Cash of the first and second extra fight of the day; each further one costs BuyAdd more (PvpManager.GetBuyPrice).</summary>
        public const int BuyBase = 10;
        public const int BuyAdd = 10;
        /// <summary>How many opponents getInfo offers (PlaceOpponents' slots) and how many top players it shows.</summary>
        const int Offered = 3;

        /// <summary>One place of the ladder: an account or a made-up player.</summary>
        internal sealed class Fighter
        {
            public Account Account;
            public string Uid, Name;
            public int Rank, Level, Power, Gun;
        }

        static PVPConfig Config(Request r)
        {
            return r.Server.Tables.Load("spvp_config", t => JsonMapper.ToObject<PVPConfig>(t));
        }

        /// <summary>The places held by made-up players: 1 to the last rank_end of the rank rewards.</summary>
        static int Places(Request r)
        {
            PVPConfig c = Config(r);
            return c.rankreward.Length == 0 ? 0 : c.rankreward[c.rankreward.Length - 1].rank_end;
        }

        /// <summary>The rank reward of a rank: the row whose range holds it, else the last row (PvpManager.GetMoneyReward).</summary>
        static PVPConfig.MoneyReward RankReward(Request r, int rank)
        {
            PVPConfig.RankReward[] rows = Config(r).rankreward;
            PVPConfig.RankReward row = rows.FirstOrDefault(x => rank >= x.rank_start && rank <= x.rank_end) ?? rows[rows.Length - 1];
            return row.goods;
        }

        static Fighter Of(Request r, Account a)
        {
            int power = r.Server.Tables.Power(a);
            int gun = a.BattleGuns.FirstOrDefault(id => id != -1);
            return new Fighter { Account = a, Uid = a.Uid.ToString(), Name = a.Name, Rank = a.PvpRank, Level = a.PlayerLevel, Power = power, Gun = gun > 0 ? gun : 1 };
        }

        /// <summary>Who holds the rank: the account there, else a made-up player inside the places, else null.</summary>
        internal static Fighter At(Request r, int rank)
        {
            Account a = r.Server.Accounts.All.Find(x => x.PvpRank == rank);
            if (a != null) return Of(r, a);
            int places = Places(r);
            if (rank < 1 || rank > places) return null;
            JsonData names = r.Server.Tables.Raw("name_config");
            JsonData family = names["family"], given = names["boy"];
            List<WeaponConfig.Weapon> guns = r.Server.Tables.Weapons.weapon.Where(w => w.type != 4).OrderBy(w => w.id).ToList();
            int below = places - rank;
            return new Fighter
            {
                Uid = "npc" + rank,
                Name = (string)family[(rank - 1) % family.Count] + (string)given[(rank - 1) / family.Count % given.Count],
                Rank = rank,
                Level = 1 + below / 10,
                Power = 60 + below * 20,
                Gun = guns[below % guns.Count].id
            };
        }

        /// <summary>An Opponent as the game maps it: uid, name, level, rank, role, power, battleGuns [{id, lv, jie}].</summary>
        internal static JsonData Entry(Fighter f)
        {
            JsonData o = Json.Obj();
            o["uid"] = f.Uid;
            o["name"] = f.Name ?? string.Empty;
            o["level"] = f.Level;
            o["rank"] = f.Rank;
            o["role"] = 0;
            o["power"] = f.Power;
            JsonData guns = Json.Arr();
            foreach (int id in f.Account != null ? f.Account.BattleGuns : new List<int> { f.Gun, -1 })
            {
                Gun g = f.Account != null ? f.Account.FindGun(id) : null;
                JsonData j = Json.Obj();
                j["id"] = id;
                j["lv"] = g != null ? g.lv : (id == -1 ? 0 : 1);
                j["jie"] = g != null ? g.jie : 0;
                guns.Add(j);
            }
            o["battleGuns"] = guns;
            return o;
        }

        /// <summary>A fighter as start sends it: hp (ten shots of its own damage, power/60), power and the gun shown.</summary>
        static JsonData Player(Fighter f)
        {
            JsonData o = Json.Obj();
            o["hp"] = Math.Max(1, f.Power / 6);
            o["power"] = f.Power;
            o["gunid"] = f.Gun;
            return o;
        }

        /// <summary>Enters the player into the ladder (below everyone) and starts a new arena day when the date changed.</summary>
        static void Settle(Request r, Account a)
        {
            if (a.PvpRank == 0)
                a.PvpRank = Math.Max(Places(r), r.Server.Accounts.All.Max(x => x.PvpRank)) + 1;
            int today = (int)(r.Now.Date - new DateTime(1970, 1, 1)).TotalDays;
            if (a.PvpDay == today) return;
            a.PvpDay = today;
            a.PvpLastRank = a.PvpRank;
            a.PvpRewardTaken = false;
            a.PvpUsed = 0;
            a.PvpBought = 0;
        }

        static int Left(Account a) { return FreeFights + a.PvpBought - a.PvpUsed; }

        /// <summary>getInfo: the offered opponents (the ranks just above, else just below), the day's fights, the log, the rank, the cooldown, the top players and the buy prices.</summary>
        [Handler("singlePvp", "getInfo")]
        static Reply GetInfo(Request r)
        {
            Account a = r.Account;
            Settle(r, a);
            JsonData body = Json.Obj();
            JsonData fids = Json.Arr();
            var ranks = Enumerable.Range(1, Offered).Select(i => a.PvpRank - i).Where(k => k >= 1).ToList();
            for (int k = a.PvpRank + 1; ranks.Count < Offered && At(r, k) != null; k++) ranks.Add(k);
            foreach (int k in ranks) fids.Add(Entry(At(r, k)));
            body["fids"] = fids;
            JsonData opp = Json.Obj();
            opp["used"] = a.PvpUsed;
            opp["free"] = FreeFights;
            opp["buy"] = a.PvpBought;
            body["opp"] = opp;
            body["log"] = JsonMapper.ToObject(JsonMapper.ToJson(a.PvpLog));
            JsonData info = Json.Obj();
            info["rank"] = a.PvpRank;
            info["uid"] = a.Uid.ToString();
            info["lastrank"] = a.PvpLastRank;
            info["haveGotRankReward"] = a.PvpRewardTaken;
            body["info"] = info;
            body["cd"] = Math.Max(0, a.PvpNextFight - r.UnixNow);
            JsonData top = Json.Obj(), best = Json.Arr();
            for (int k = 1; k <= Offered && At(r, k) != null; k++) best.Add(Entry(At(r, k)));
            top["info"] = best;
            body["top"] = top;
            body["buyBase"] = BuyBase;
            body["buyAdd"] = BuyAdd;
            return Reply.Ok(body);
        }

        /// <summary>buyOpp: one more fight today for the price the game shows: BuyBase, plus BuyAdd per fight bought today after the first.</summary>
        [Handler("singlePvp", "buyOpp")]
        static Reply BuyOpp(Request r)
        {
            Account a = r.Account;
            Settle(r, a);
            int price = BuyBase + Math.Max(0, a.PvpBought - 1) * BuyAdd;
            if (a.Cash < price) return Reply.Error(ErrorCodes.CashShort, "cash " + a.Cash + " < " + price);
            a.Cash -= price;
            a.PvpBought++;
            return Reply.Ok();
        }

        /// <summary>getLastRankReward: the reward of the last rank, once a day.</summary>
        [Handler("singlePvp", "getLastRankReward")]
        static Reply GetLastRankReward(Request r)
        {
            Account a = r.Account;
            Settle(r, a);
            if (a.PvpRewardTaken) return Reply.Error(ErrorCodes.PvpRewardTaken, "rank " + a.PvpLastRank);
            PVPConfig.MoneyReward m = RankReward(r, a.PvpLastRank);
            a.Coins += m.coins;
            a.Cash += m.cash;
            a.PvpRewardTaken = true;
            return Reply.Ok();
        }

        /// <summary>start {fid, frank}: takes one of the day's fights against whoever holds frank (still fid) and answers both fighters and the fight's pwd.</summary>
        [Handler("singlePvp", "start")]
        static Reply Start(Request r)
        {
            Account a = r.Account;
            Settle(r, a);
            if (Left(a) <= 0) return Reply.Error(ErrorCodes.PvpNoFights, "used " + a.PvpUsed);
            if (a.PvpNextFight > r.UnixNow) return Reply.Error(ErrorCodes.PvpCooling, "until " + a.PvpNextFight);
            int frank = r.Int("frank");
            Fighter opp = At(r, frank);
            if (opp == null || opp.Uid != r.Str("fid") || frank == a.PvpRank) return Reply.Error(ErrorCodes.PvpOpponentMoved, r.Str("fid") + " at " + frank);
            a.PvpUsed++;
            a.PvpFight = new PvpFight { fid = opp.Uid, frank = frank, pwd = Accounts.Token(8) };
            JsonData body = Json.Obj(), fight = Json.Obj(), players = Json.Arr();
            fight["pwd"] = a.PvpFight.pwd;
            body["fight"] = fight;
            players.Add(Player(Of(r, a)));
            players.Add(Player(opp));
            body["player"] = players;
            return Reply.Ok(body);
        }

        /// <summary>
        /// end {fid, isWin, pwd}: ends the started fight. A win against a better rank takes that rank and
        /// gives the loser (an account) the old one. Pays pk win or lost (consum {coins, cash}), starts
        /// the cooldown and logs the fight for both players; body.new_rank.
        /// </summary>
        [Handler("singlePvp", "end")]
        static Reply End(Request r)
        {
            Account a = r.Account;
            PvpFight f = a.PvpFight;
            if (f == null || f.pwd != r.Str("pwd") || f.fid != r.Str("fid")) return Reply.Error(ErrorCodes.PvpNoSuchFight, "fid " + r.Str("fid"));
            a.PvpFight = null;
            bool win = r.Int("isWin") == 1;
            Fighter opp = At(r, f.frank);
            int old = a.PvpRank;
            if (win && f.frank < old)
            {
                if (opp != null && opp.Account != null) opp.Account.PvpRank = old;
                a.PvpRank = f.frank;
            }
            PVPConfig.PKInfo pk = Config(r).pk;
            PVPConfig.MoneyReward pay = win ? pk.win : pk.lost;
            a.Coins += pay.coins;
            a.Cash += pay.cash;
            a.PvpNextFight = r.UnixNow + Cooldown;
            Log(a, f.fid, opp != null ? opp.Name : f.fid, win, r.UnixNow, old, a.PvpRank, true);
            if (opp != null && opp.Account != null && opp.Account != a)
                Log(opp.Account, a.Uid.ToString(), a.Name, !win, r.UnixNow, f.frank, opp.Account.PvpRank, false);
            JsonData body = Json.Obj();
            body["new_rank"] = a.PvpRank;
            Reply reply = Reply.Ok(body);
            reply.Consum = Json.Obj();
            reply.Consum["coins"] = pay.coins;
            reply.Consum["cash"] = pay.cash;
            return reply;
        }

        /// <summary>The log keeps the ten latest fights, newest first.</summary>
        static void Log(Account a, string fid, string fname, bool win, int t, int rOld, int rNew, bool mine)
        {
            a.PvpLog.Insert(0, new LogInfo { fid = fid, fname = fname, result = win ? 1 : 0, t = t, rOld = rOld, rNew = rNew, isInitiAct = mine ? 1 : 0 });
            if (a.PvpLog.Count > 10) a.PvpLog.RemoveAt(a.PvpLog.Count - 1);
        }
    }
}
