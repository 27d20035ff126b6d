// Part of the game server stand-in: one player's record (what the real server kept per account), the
// profile the game reads from userLogin (PlayerData fields and the ones InitData reads by hand) and the
// energy clock (one point per energy_config.cover seconds since rntime, up to top).
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public sealed partial class Account
    {
        // ---- identity ----
        public string OpenId;
        public string OpenKey;
        /// <summary>The login name of a registered account; null for a quick-registered one.</summary>
        public string LoginName;
        /// <summary>The password as the client sends it (RorLManager.GetMD5 of the typed password).</summary>
        public string Password;
        public int Uid;
        /// <summary>The gd_session given by the last uidManage/getUid.</summary>
        public string Session = string.Empty;
        /// <summary>The server (svrid) of the last userLogin; 0 before the first.</summary>
        public int LastServer;
        /// <summary>Every server the player has logged into, in order of first use.</summary>
        public List<int> Servers = new List<int>();

        // ---- profile ----
        /// <summary>The player name (aname); "user_"+uid until the player picks one.</summary>
        public string Name;
        public int Coins;
        public int Cash;
        public int Egy;
        /// <summary>Start (unix seconds) of the running energy recovery period.</summary>
        public int Rntime;
        public int PlayerLevel = 1;
        /// <summary>0 not charged yet, 1 first-charge gift claimable, 2 claimed (FirstCharge.cs).</summary>
        public int FirstCharge;
        /// <summary>Guild id, 0 = none.</summary>
        public int Guild;
        public List<Gun> Guns = new List<Gun>();
        public List<Prop> Props = new List<Prop>();
        /// <summary>Two slots each, -1 = empty.</summary>
        public List<int> BattleGuns = new List<int> { -1, -1 };
        public List<int> BattleSnipeGun = new List<int> { -1, -1 };
        public List<int> BattleProps = new List<int> { -1, -1 };
        /// <summary>Chapter index (0-based) the player is in.</summary>
        public int MainStage;
        /// <summary>Cleared points per chapter (index = chapter - 1).</summary>
        public List<int> MainPve = new List<int>();
        public List<int> SnipePve = new List<int>();
        public List<int> SupportPve = new List<int>();
        public int LastTaskTime;
        public double LastExitTime;
        /// <summary>dailyreward: time stamp of the last daily award and the number of days claimed.</summary>
        public int DailyRewardTime;
        public int DailyRewardDays;
        /// <summary>dfavor: the daily offer (-1 = none).</summary>
        public int FavorTime;
        public int FavorWeapon = -1;
        /// <summary>dailyfight.t: time stamp of the last daily challenge.</summary>
        public int DailyFightTime;
        /// <summary>can_get_egy: 1 when the daily energy gift may be claimed.</summary>
        public int CanGetEgy;
        /// <summary>VIP cards by key "1" (month) and "2" (forever).</summary>
        public Dictionary<string, Vip> Vip = new Dictionary<string, Vip> { { "1", new Vip() }, { "2", new Vip() } };
        public List<TaskInfo> DoneTaskInfo = new List<TaskInfo>();
        public List<TaskInfo> DoneAchieveInfo = new List<TaskInfo>();
        public List<WaitingTask> WaitingTasks = new List<WaitingTask>();
        /// <summary>Worn gear: 5 tiers (packages) x 6 slots; id 0 = empty.</summary>
        public EquipCell[,] Equip = NewEquip();
        /// <summary>Tutorial progress as the game saves it: {guideName: {step, end}}.</summary>
        public JsonData Guide = Json.Obj();

        public const int EquipTiers = 5;
        public const int EquipSlots = 6;

        public static EquipCell[,] NewEquip()
        {
            var e = new EquipCell[EquipTiers, EquipSlots];
            for (int i = 0; i < EquipTiers; i++)
                for (int j = 0; j < EquipSlots; j++)
                    e[i, j] = new EquipCell();
            return e;
        }

        /// <summary>The name a player has before choosing one; renaming away from it is free.</summary>
        public string DefaultName { get { return "user_" + Uid; } }

        public Gun FindGun(int id)
        {
            return Guns.Find(g => g.id == id);
        }

        // ---- energy ----

        /// <summary>
        /// Adds the points recovered since rntime: one per cover seconds while under top. At or over
        /// top nothing recovers and rntime follows the clock, so the next period starts when energy is
        /// spent.
        /// </summary>
        public void SettleEnergy(int now, Energy cfg)
        {
            if (cfg == null || cfg.cover <= 0) return;
            if (Egy >= cfg.top)
            {
                Rntime = now;
                return;
            }
            if (now <= Rntime) return;
            int periods = (now - Rntime) / cfg.cover;
            if (periods <= 0) return;
            long egy = (long)Egy + periods;
            if (egy >= cfg.top)
            {
                Egy = cfg.top;
                Rntime = now;
            }
            else
            {
                Egy = (int)egy;
                Rntime += periods * cfg.cover;
            }
        }

        /// <summary>Takes n energy after settling the clock; false (nothing taken) when short.</summary>
        public bool SpendEnergy(int n, int now, Energy cfg)
        {
            SettleEnergy(now, cfg);
            if (Egy < n) return false;
            Egy -= n;
            return true;
        }

        // ---- what the game reads ----

        /// <summary>body.vip: {"1": {t, leftdays, sumdays}, "2": {...}}; t is the "yyyy/MM/dd" of the last claim.</summary>
        public JsonData VipJson()
        {
            JsonData o = Json.Obj();
            foreach (var kv in Vip)
            {
                JsonData v = Json.Obj();
                v["t"] = kv.Value.t ?? string.Empty;
                v["leftdays"] = kv.Value.leftdays;
                v["sumdays"] = kv.Value.sumdays;
                o[kv.Key] = v;
            }
            // PlayerData.vip (VIPPanel) reads the month card at the top: t the unix time of its last claim day.
            DateTime day;
            Vip month = Vip["1"];
            o["t"] = DateTime.TryParseExact(month.t, "yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out day) ? Json.Unix(day) : 0;
            o["leftdays"] = month.leftdays;
            o["sumdays"] = month.sumdays;
            return o;
        }

        /// <summary>The getAttr body.</summary>
        public JsonData AttrJson()
        {
            JsonData o = Json.Obj();
            o["egy"] = Egy;
            o["rntime"] = Rntime;
            o["cash"] = Cash;
            o["coins"] = Coins;
            o["vip"] = VipJson();
            o["first_charge"] = FirstCharge;
            return o;
        }

        /// <summary>waitingTasks as PlayerData holds them: {id, part, timer (the wait's end, Unix seconds)}.</summary>
        public JsonData WaitingJson()
        {
            JsonData waiting = Json.Arr();
            foreach (WaitingTask w in WaitingTasks)
            {
                JsonData j = Json.Obj();
                j["id"] = w.id;
                j["part"] = w.part;
                j["timer"] = w.timer;
                waiting.Add(j);
            }
            return waiting;
        }

        /// <summary>body.equip as YYCharacterModel.ReadCharacterData reads it: rows of {id, no, sl}.</summary>
        public JsonData EquipJson()
        {
            JsonData rows = Json.Arr();
            for (int i = 0; i < Equip.GetLength(0); i++)
            {
                JsonData row = Json.Arr();
                for (int j = 0; j < Equip.GetLength(1); j++)
                {
                    EquipCell c = Equip[i, j] ?? new EquipCell();
                    JsonData cell = Json.Obj();
                    cell["id"] = c.id;
                    cell["no"] = c.no;
                    cell["sl"] = c.sl;
                    row.Add(cell);
                }
                rows.Add(row);
            }
            return rows;
        }

        static JsonData Tasks(List<TaskInfo> list)
        {
            JsonData a = Json.Arr();
            foreach (TaskInfo t in list)
            {
                JsonData o = Json.Obj();
                o["id"] = t.id;
                o["got"] = t.got;
                o["cfg_num"] = t.cfg_num;
                o["num"] = t.num;
                a.Add(o);
            }
            return a;
        }

        /// <summary>
        /// The userLogin body: every PlayerData field the game reads, plus uid, guild, aname, vip,
        /// first_charge, equip. power and discount_gun (the day's discounted gun) come from the tables.
        /// </summary>
        public JsonData ProfileJson(int power, int discountGun)
        {
            JsonData o = Json.Obj();
            o["uid"] = Uid.ToString();
            o["guild"] = Guild;
            o["aname"] = Name ?? string.Empty;
            o["coins"] = Coins;
            o["cash"] = Cash;
            o["egy"] = Egy;
            o["rntime"] = Rntime;
            o["playerlevel"] = PlayerLevel;
            o["power"] = power;
            o["first_charge"] = FirstCharge;
            o["vip"] = VipJson();
            JsonData guns = Json.Arr();
            foreach (Gun g in Guns)
            {
                JsonData j = Json.Obj();
                j["id"] = g.id;
                j["lv"] = g.lv;
                j["jie"] = g.jie;
                guns.Add(j);
            }
            o["guns"] = guns;
            JsonData props = Json.Arr();
            foreach (Prop p in Props)
            {
                JsonData j = Json.Obj();
                j["id"] = p.id;
                j["count"] = p.count;
                props.Add(j);
            }
            o["props"] = props;
            o["battleGuns"] = Json.Arr(BattleGuns);
            o["battleSnipeGun"] = Json.Arr(BattleSnipeGun);
            o["battleProps"] = Json.Arr(BattleProps);
            o["mainStage"] = MainStage;
            o["mainPve"] = Json.Arr(MainPve);
            o["snipePve"] = Json.Arr(SnipePve);
            o["supportPve"] = Json.Arr(SupportPve);
            o["lastTaskTime"] = LastTaskTime;
            o["lastExitTime"] = LastExitTime;
            JsonData daily = Json.Obj();
            daily["t"] = DailyRewardTime;
            daily["nowadays"] = DailyRewardDays;
            o["dailyreward"] = daily;
            JsonData favor = Json.Obj();
            favor["time"] = FavorTime;
            favor["weaponId"] = FavorWeapon;
            o["dfavor"] = favor;
            JsonData fight = Json.Obj();
            fight["t"] = DailyFightTime;
            o["dailyfight"] = fight;
            o["can_get_egy"] = CanGetEgy;
            o["discount_gun"] = discountGun;
            o["doneTaskInfo"] = Tasks(DoneTaskInfo);
            o["doneAchieveInfo"] = Tasks(DoneAchieveInfo);
            o["waitingTasks"] = WaitingJson();
            o["equip"] = EquipJson();
            return o;
        }
    }

    public sealed class Gun
    {
        public int id;
        public int lv = 1;
        public int jie;
    }

    public sealed class Prop
    {
        public int id;
        public int count;
    }

    public sealed class Vip
    {
        /// <summary>"yyyy/MM/dd" of the last daily claim, "" when never.</summary>
        public string t = string.Empty;
        public int leftdays;
        public int sumdays;
    }

    public sealed class TaskInfo
    {
        public int id;
        public bool got;
        public int cfg_num;
        public int num;
    }

    public sealed class WaitingTask
    {
        public int id;
        public int part;
        public double timer;
    }

    public sealed class EquipCell
    {
        public int id;
        public int no;
        public int sl;
    }
}
