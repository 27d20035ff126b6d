// Part of the game server stand-in: what a new account starts with. A server keeps one of these
// (Server.NewPlayer); tests may change its fields before the account is made.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public sealed class NewPlayer
    {
        public int Coins = 2000;
        public int Cash = 50;
        /// <summary>Energy at the start; -1 = energy_config.top.</summary>
        public int Egy = -1;
        /// <summary>
        /// Points of the story already cleared, chapter after chapter. 0 (the default) = a brand-new
        /// player, whom InitData.CheckEnterMain sends into movie 1 and the first battle; 1 or more =
        /// the login goes straight to the main menu.
        /// </summary>
        public int ClearedPoints;
        /// <summary>
        /// Starting guns by id; null = the first handgun (type 2) of weapon_config. A sniper rifle is
        /// bought when the sniper guide (stage 2-5) opens that mode.
        /// </summary>
        public List<int> Guns;

        /// <summary>A fresh record (without openid, openkey and uid: Accounts.Add gives those).</summary>
        public Account Make(Tables tables, int unixNow)
        {
            var a = new Account();
            a.Coins = Coins;
            a.Cash = Cash;
            Energy e = tables.Energy;
            a.Egy = Egy >= 0 ? Egy : (e != null ? e.top : 0);
            a.Rntime = unixNow;
            int chapters = tables.ChapterCount;
            for (int i = 0; i < chapters; i++)
            {
                a.MainPve.Add(0);
                a.SnipePve.Add(0);
                a.SupportPve.Add(0);
            }
            a.MainStage = 0;
            // a chapter cleared to its end opens the next one, as a won last level does (Battle.End)
            for (int i = 0, left = ClearedPoints; i < chapters && left > 0; i++)
            {
                int levels = tables.Chapters == null ? left : tables.Chapters[i]["main"].Count;
                a.MainPve[i] = Math.Min(left, levels);
                left -= levels;
                if (left >= 0 && i + 1 < chapters) a.MainStage = i + 1;
            }

            List<int> guns = Guns;
            if (guns == null)
            {
                guns = new List<int>();
                WeaponConfig.Weapon hand = tables.FirstOfType(2);
                if (hand != null) guns.Add(hand.id);
            }
            foreach (int id in guns)
            {
                if (a.FindGun(id) != null) continue;
                a.Guns.Add(new Gun { id = id, lv = 1, jie = 0 });
                WeaponConfig.Weapon w = tables.Weapon(id);
                // Each gun goes into the first free slot of its loadout: sniper rifles (type 4) into
                // battleSnipeGun, every other gun into battleGuns.
                List<int> slots = w != null && w.type == 4 ? a.BattleSnipeGun : a.BattleGuns;
                int free = slots.IndexOf(-1);
                if (free >= 0) slots[free] = id;
            }
            return a;
        }
    }
}
