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
        /// Points of chapter 1 already cleared. 1 (the default) = the first stage (the tutorial battle)
        /// is done, so the login goes straight to the main menu; 0 = a brand-new player, whom
        /// InitData.CheckEnterMain sends into movie 1 and the first battle.
        /// </summary>
        public int ClearedPoints = 1;
        /// <summary>Starting guns by id; null = the first handgun (type 2) and the first sniper rifle (type 4) of weapon_config.</summary>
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
            a.MainPve[0] = Math.Max(0, ClearedPoints);
            a.MainStage = 0;

            List<int> guns = Guns;
            if (guns == null)
            {
                guns = new List<int>();
                WeaponConfig.Weapon hand = tables.FirstOfType(2);
                WeaponConfig.Weapon snipe = tables.FirstOfType(4);
                if (hand != null) guns.Add(hand.id);
                if (snipe != null) guns.Add(snipe.id);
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
