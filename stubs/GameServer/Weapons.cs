// Part of the game server stand-in: the weapon area - weapon/buyGun, upgradeGun, jieUPGun,
// clearUpgradeTime, clearUpgradeCD, putonGun, putonSnipeGun, buyProp and putonProp. Prices are the
// game's own (shop_config, weapon_config: WeaponUtils.GetUpPrice and GetEvolPrice); fragments of a
// gun are the props of its shop chip_id.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public static class Weapons
    {
        static Shop.ItemInfo Item(Request r, int id)
        {
            Shop shop = r.Server.Tables.Shop;
            return shop == null || shop.itemlist == null ? null : shop.itemlist.Find(i => i.id == id);
        }

        static Prop FindProp(Account a, int id)
        {
            return a.Props.Find(p => p.id == id);
        }

        static void AddProp(Account a, int id, int n)
        {
            Prop p = FindProp(a, id);
            if (p == null) a.Props.Add(p = new Prop { id = id });
            p.count += n;
        }

        /// <summary>Takes price in coins or cash (costitem); an error reply when short, null when paid.</summary>
        static Reply Pay(Account a, string costitem, int price)
        {
            if (costitem == "coins")
            {
                if (a.Coins < price) return Reply.Error(ErrorCodes.CoinsShort, "coins " + a.Coins + " < " + price);
                a.Coins -= price;
            }
            else if (costitem == "cash")
            {
                if (a.Cash < price) return Reply.Error(ErrorCodes.CashShort, "cash " + a.Cash + " < " + price);
                a.Cash -= price;
            }
            else return Reply.Error(ErrorCodes.Failed, "cost item " + costitem);
            return null;
        }

        /// <summary>Takes n fragments of the gun (its shop chip_id); false (nothing taken) when short.</summary>
        static bool PayFragments(Account a, Shop.ItemInfo gun, int n)
        {
            Prop p = FindProp(a, gun.chip_id);
            if (p == null || p.count < n) return false;
            p.count -= n;
            return true;
        }

        /// <summary>buyGun {id, disprice, bychip}: with bychip its chip_num fragments, else its (discount) price.</summary>
        [Handler("weapon", "buyGun")]
        static Reply BuyGun(Request r)
        {
            Account a = r.Account;
            int id = r.Int("id");
            Shop.ItemInfo item = Item(r, id);
            if (item == null || item.type == 1 || r.Server.Tables.Weapon(id) == null) return Reply.Error(ErrorCodes.NoSuchGun, "gun " + id);
            if (a.FindGun(id) != null) return Reply.Error(ErrorCodes.GunOwned, "gun " + id);
            if (r.Int("bychip") == 1)
            {
                if (!PayFragments(a, item, item.chip_num)) return Reply.Error(ErrorCodes.FragmentsShort, "gun " + id);
            }
            else
            {
                Reply refused = Pay(a, item.costitem, r.Int("disprice") == 1 ? item.disprice : item.price);
                if (refused != null) return refused;
            }
            a.Guns.Add(new Gun { id = id, lv = 1, jie = 0 });
            return Reply.Ok();
        }

        /// <summary>The running upgrade wait of a gun's part, or null.</summary>
        static WaitingTask Wait(Account a, int id, int part)
        {
            return a.WaitingTasks.Find(w => w.id == id && w.part == part);
        }

        /// <summary>A number of the gun's weapon_config row that the game does not read (cdc, ccdc).</summary>
        static double WeaponValue(Request r, int id, string key)
        {
            JsonData all = r.Server.Tables.Raw("weapon_config")["weapon"];
            for (int i = 0; i < all.Count; i++)
                if (Json.Int(all[i], "id") == id && Json.Has(all[i], key)) return double.Parse(all[i][key].ToJson(), System.Globalization.CultureInfo.InvariantCulture);
            return 0;
        }

        /// <summary>Cash that buys the coins at the store's rate (buycoins_config's first row), rounded up.</summary>
        static int CoinsInCash(Request r, int coins)
        {
            JsonData rate = r.Server.Tables.Raw("buycoins_config")[0];
            return (int)Math.Ceiling((double)coins * Json.Int(rate, "cash") / Json.Int(rate, "coins"));
        }

        /// <summary>
        /// upgradeGun {id, tolv, paytype "coins"} (the weapon page) or {id, part, paytype "coins"|"cash"}
        /// (the upgrade screen): one level up, up to the number of upgrade rows. Coins pay
        /// WeaponUtils.GetUpPrice; cash pays the cash that buys those coins. A coin upgrade of a part
        /// starts its wait: the gun's cdc minutes per level reached; while it runs that part is not
        /// upgraded again. The reply holds the waits as the profile does (UpByGoldToNetResult reads them).
        /// </summary>
        [Handler("weapon", "upgradeGun")]
        static Reply UpgradeGun(Request r)
        {
            Account a = r.Account;
            int id = r.Int("id");
            Gun gun = a.FindGun(id);
            WeaponConfig cfg = r.Server.Tables.Weapons;
            WeaponConfig.Weapon w = r.Server.Tables.Weapon(id);
            if (gun == null || w == null) return Reply.Error(ErrorCodes.NoSuchGun, "gun " + id);
            if (gun.lv >= cfg.upgrade.Count) return Reply.Error(ErrorCodes.MaxLevel, "lv " + gun.lv);
            if (r.Has("tolv") && r.Int("tolv") != gun.lv + 1) return Reply.Error(ErrorCodes.Failed, "tolv " + r.Int("tolv") + " from lv " + gun.lv);
            bool part = r.Has("part");
            WaitingTask wait = part ? Wait(a, id, r.Int("part")) : null;
            if (wait != null && wait.timer > r.UnixNow) return Reply.Error(ErrorCodes.UpgradeWaiting, "wait until " + wait.timer);
            int coins = (int)((int)cfg.upgrade[gun.lv - 1].price * w.proc);
            string paytype = r.Str("paytype");
            Reply refused = Pay(a, paytype, paytype == "cash" ? CoinsInCash(r, coins) : coins);
            if (refused != null) return refused;
            gun.lv++;
            a.WaitingTasks.Remove(wait);
            int minutes = (int)(WeaponValue(r, id, "cdc") * gun.lv);
            if (part && paytype == "coins" && minutes > 0)
                a.WaitingTasks.Add(new WaitingTask { id = id, part = r.Int("part"), timer = r.UnixNow + minutes * 60 });
            JsonData body = Json.Obj();
            body["waitingTasks"] = a.WaitingJson();
            return Reply.Ok(body);
        }

        /// <summary>clearUpgradeTime {id, part}: the wait has run out; it is taken off the record.</summary>
        [Handler("weapon", "clearUpgradeTime")]
        static Reply ClearUpgradeTime(Request r)
        {
            WaitingTask wait = Wait(r.Account, r.Int("id"), r.Int("part"));
            if (wait == null) return Reply.Error(ErrorCodes.NoUpgradeWait, "gun " + r.Int("id"));
            if (wait.timer > r.UnixNow) return Reply.Error(ErrorCodes.UpgradeWaiting, "wait until " + wait.timer);
            r.Account.WaitingTasks.Remove(wait);
            return Reply.Ok();
        }

        /// <summary>clearUpgradeCD {id, part}: ends the wait now for the gun's ccdc cash per started minute left.</summary>
        [Handler("weapon", "clearUpgradeCD")]
        static Reply ClearUpgradeCD(Request r)
        {
            Account a = r.Account;
            int id = r.Int("id");
            WaitingTask wait = Wait(a, id, r.Int("part"));
            if (wait == null) return Reply.Error(ErrorCodes.NoUpgradeWait, "gun " + id);
            int minutes = (int)Math.Ceiling(Math.Max(0, wait.timer - r.UnixNow) / 60);
            Reply refused = Pay(a, "cash", (int)Math.Ceiling(minutes * WeaponValue(r, id, "ccdc")));
            if (refused != null) return refused;
            a.WaitingTasks.Remove(wait);
            return Reply.Ok();
        }

        /// <summary>jieUPGun {id, tojie}: one tier up for WeaponUtils.GetEvolPrice fragments, up to the last evol row.</summary>
        [Handler("weapon", "jieUPGun")]
        static Reply JieUpGun(Request r)
        {
            Account a = r.Account;
            int id = r.Int("id");
            Gun gun = a.FindGun(id);
            WeaponConfig cfg = r.Server.Tables.Weapons;
            WeaponConfig.Weapon w = r.Server.Tables.Weapon(id);
            Shop.ItemInfo item = Item(r, id);
            if (gun == null || w == null || item == null) return Reply.Error(ErrorCodes.NoSuchGun, "gun " + id);
            if (gun.jie >= cfg.evol.Count - 1) return Reply.Error(ErrorCodes.MaxLevel, "jie " + gun.jie);
            if (r.Int("tojie") != gun.jie + 1) return Reply.Error(ErrorCodes.Failed, "tojie " + r.Int("tojie") + " from jie " + gun.jie);
            if (!PayFragments(a, item, (int)((int)cfg.evol[gun.jie].price * w.evo_coef))) return Reply.Error(ErrorCodes.FragmentsShort, "gun " + id);
            gun.jie++;
            return Reply.Ok();
        }

        /// <summary>
        /// Puts id into slot pos (0 or 1) of two slots; a gun already there moves into the other slot
        /// when that one is empty, as the game does on its side.
        /// </summary>
        static Reply PutOn(List<int> slots, int id, int pos, bool move)
        {
            if (pos != 0 && pos != 1) return Reply.Error(ErrorCodes.WrongSlot, "pos " + pos);
            if (slots[1 - pos] == id) return Reply.Error(ErrorCodes.AlreadyWorn, "id " + id);
            if (move && slots[1 - pos] == -1 && slots[pos] != id) slots[1 - pos] = slots[pos];
            slots[pos] = id;
            return Reply.Ok();
        }

        /// <summary>putonGun {id, pos}: an owned gun into battleGuns, or a sniper rifle (type 4) into battleSnipeGun.</summary>
        [Handler("weapon", "putonGun")]
        [Handler("weapon", "putonSnipeGun")]
        static Reply PutOnGun(Request r)
        {
            Account a = r.Account;
            int id = r.Int("id");
            WeaponConfig.Weapon w = r.Server.Tables.Weapon(id);
            if (a.FindGun(id) == null || w == null) return Reply.Error(ErrorCodes.NoSuchGun, "gun " + id);
            if (r.Method == "putonSnipeGun" && w.type != 4) return Reply.Error(ErrorCodes.WrongSlot, "gun " + id + " is no sniper rifle");
            return PutOn(w.type == 4 ? a.BattleSnipeGun : a.BattleGuns, id, r.Int("pos"), true);
        }

        /// <summary>buyProp {id, disprice}: one of a shop prop for its (discount) price.</summary>
        [Handler("weapon", "buyProp")]
        static Reply BuyProp(Request r)
        {
            Account a = r.Account;
            int id = r.Int("id");
            Shop shop = r.Server.Tables.Shop;
            Shop.ItemInfo item = shop == null ? null : shop.typelist.prop.Find(i => i.id == id);
            if (item == null) return Reply.Error(ErrorCodes.NoSuchProp, "prop " + id);
            Reply refused = Pay(a, item.costitem, r.Int("disprice") == 1 ? item.disprice : item.price);
            if (refused != null) return refused;
            AddProp(a, id, 1);
            return Reply.Ok();
        }

        /// <summary>putonProp {id, pos}: an owned prop into battleProps.</summary>
        [Handler("weapon", "putonProp")]
        static Reply PutOnProp(Request r)
        {
            Account a = r.Account;
            int id = r.Int("id");
            Prop p = FindProp(a, id);
            if (p == null || p.count <= 0) return Reply.Error(ErrorCodes.NoSuchProp, "prop " + id);
            return PutOn(a.BattleProps, id, r.Int("pos"), false);
        }
    }
}
