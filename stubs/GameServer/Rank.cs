// Part of the game server stand-in: the leaderboard - singlePvp/getRanklist (ShowRank): pk, the
// arena's ladder (Pvp.At: the accounts by Account.PvpRank and the made-up players between them), and
// power, the accounts by their fire power (Tables.Power); the first 50 of each, and the caller's own
// place in both.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>The arena (singlePvp) rank, 1 = first; 0 = not in the arena yet.</summary>
        public int PvpRank;
    }

    public static class Rank
    {
        /// <summary>How many players each list shows (ShowRank counts a rank over 50 as unlisted).</summary>
        public const int Listed = 50;

        /// <summary>An Opponent as ShowRank maps it: uid, name, level, rank, role, power, battleGuns [{id, lv, jie}] (id -1 = empty).</summary>
        static JsonData Entry(Account a, int rank, int power)
        {
            JsonData o = Json.Obj();
            o["uid"] = a.Uid.ToString();
            o["name"] = a.Name ?? string.Empty;
            o["level"] = a.PlayerLevel;
            o["rank"] = rank;
            o["role"] = 0;
            o["power"] = power;
            JsonData guns = Json.Arr();
            foreach (int id in a.BattleGuns)
            {
                Gun g = id == -1 ? null : a.FindGun(id);
                JsonData j = Json.Obj();
                j["id"] = g != null ? g.id : -1;
                j["lv"] = g != null ? g.lv : 0;
                j["jie"] = g != null ? g.jie : 0;
                guns.Add(j);
            }
            o["battleGuns"] = guns;
            return o;
        }

        /// <summary>getRanklist: pk and power lists, pk_self {rank} (-1 outside the arena), power_self {rank, power}.</summary>
        [Handler("singlePvp", "getRanklist")]
        static Reply GetRanklist(Request r)
        {
            Tables t = r.Server.Tables;
            List<Account> all = r.Server.Accounts.All;
            var powers = all.ToDictionary(a => a.Uid, a => t.Power(a));

            JsonData pk = Json.Arr();
            for (int k = 1; k <= Listed; k++)
            {
                Pvp.Fighter f = Pvp.At(r, k);
                if (f == null) break;
                pk.Add(Pvp.Entry(f));
            }

            List<Account> byPower = all.OrderByDescending(a => powers[a.Uid]).ThenBy(a => a.Uid).ToList();
            JsonData power = Json.Arr();
            for (int i = 0; i < byPower.Count && i < Listed; i++) power.Add(Entry(byPower[i], i + 1, powers[byPower[i].Uid]));

            JsonData body = Json.Obj();
            body["pk"] = pk;
            body["power"] = power;
            JsonData pkSelf = Json.Obj();
            pkSelf["rank"] = r.Account.PvpRank > 0 ? r.Account.PvpRank : -1;
            body["pk_self"] = pkSelf;
            JsonData powerSelf = Json.Obj();
            powerSelf["rank"] = byPower.FindIndex(a => a.Uid == r.Account.Uid) + 1;
            powerSelf["power"] = powers[r.Account.Uid];
            body["power_self"] = powerSelf;
            return Reply.Ok(body);
        }
    }
}
