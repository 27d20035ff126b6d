// Part of the game server stand-in: what the arena (singlePvp, Pvp.cs) keeps in a player's record
// besides the rank (Account.PvpRank, in Rank.cs): the day's fights, the cooldown, the rank reward of
// the last settlement, the running fight and the battle log.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public sealed partial class Account
    {
        /// <summary>The day (days since 1970, server time) the arena day below was settled; -1 = never.</summary>
        public int PvpDay = -1;
        /// <summary>The rank at the last settlement (info.lastrank), whose reward getLastRankReward pays.</summary>
        public int PvpLastRank;
        public bool PvpRewardTaken;
        /// <summary>Fights started and extra fights bought today (opp.used, opp.buy).</summary>
        public int PvpUsed;
        public int PvpBought;
        /// <summary>Unix time when the cooldown after the last fight ends.</summary>
        public int PvpNextFight;
        /// <summary>The fight begun by start and not yet ended, or null.</summary>
        public PvpFight PvpFight;
        /// <summary>The latest fights this player was in, newest first (body.log).</summary>
        public List<LogInfo> PvpLog = new List<LogInfo>();
    }

    public sealed class PvpFight
    {
        public string fid;
        public int frank;
        public string pwd;
    }
}
