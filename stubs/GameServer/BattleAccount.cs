// Part of the game server stand-in: what the battle area keeps in a player's record - the battle under
// way (its key), the challenge attempts and the battle counts (the tasks area counts achievements from
// them).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public sealed partial class Account
    {
        // ---- the battle under way (pve/start*, dailyfight/startGame) ----
        /// <summary>The key of the battle started last, null when none is open; its end must send it back.</summary>
        public string BattleKey;
        /// <summary>"main", "snipe", "daily", "survive" or "boss".</summary>
        public string BattleMode;
        /// <summary>main/snipe: the chapter (1-based) and level (the config's level number); challenges: the stage ID (daily: its mapID).</summary>
        public int BattleChapter;
        public int BattleLevel;

        // ---- challenges ----
        /// <summary>Survival and boss attempts by stage ID (as text, the key dailyfight/getInfo answers with).</summary>
        public Dictionary<string, ChallengeTries> SurviveTries = new Dictionary<string, ChallengeTries>();
        public Dictionary<string, ChallengeTries> BossTries = new Dictionary<string, ChallengeTries>();

        // ---- counts ----
        public int BattlesWon;
        public int BattlesLost;
        public int Kills;
        public int Headshots;
        /// <summary>Won levels with a hostage kept alive.</summary>
        public int HostagesSaved;
        /// <summary>Won main levels without a hit taken.</summary>
        public int NoDamageWins;
        /// <summary>Won battles by mode.</summary>
        public int MainLevelsCleared;
        public int SnipeLevelsCleared;
        public int DailyChallengesWon;
        public int SurviveChallengesWon;
        public int BossChallengesWon;
    }

    /// <summary>One challenge stage's attempts: used today (t = the day of the last use), bought extra.</summary>
    public sealed class ChallengeTries
    {
        public int used;
        public int buytime;
        public int t;
    }
}
