/*
 * Static helpers join the player's saved guns, the weapon configuration and the shop lists, all
 * read through InitData.instance. A gun's stats are its config base values plus a level row and an
 * evolution-stage row scaled by the weapon's add factors (getParam); GunToWeapon, ShowGunProps,
 * getMaxValues and the trial config build on it. Buying takes two steps: BuyWeapon checks funds
 * and stores the request in the shared buyinfo, Go2NetForBuy sends it, and BuyWeaponResult applies
 * it through BuySuccessfulCallback only when the server returns ret 0. Several methods that change
 * player data save through UpdatePlayerData; AddChip, GetFreeWeapon and the PlayerData-taking
 * overload do not.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Fentedor.GameNetwork;
using LitJson;
using System.Text.RegularExpressions;

public class WeaponUtils
{
    static Dictionary<string, int> dict = new Dictionary<string, int>() { { "无", 1 }, { "绿色", 1 }, { "蓝色", 2 }, { "紫色", 3 }, { "橙色", 4 } };
	static Dictionary<string, int> dict2 = new Dictionary<string, int>(){{"无", 1}, {"绿色", 2}, {"蓝色", 3}, {"紫色", 4}, {"橙色", 5}};
    /// <summary>
    /// Holds one pending purchase between BuyWeapon and the server reply; a later BuyWeapon call
    /// replaces it, and BuyWeaponResult applies whatever it holds when a reply arrives.
    /// </summary>
    static BuyInfo buyinfo = new BuyInfo();
    /// <summary>
    /// Fills weapon in place from the config entry whose id matches gun.id: the nine stats come
    /// from getParam for the gun's lv and jie, truncated to int except aim and load, which stay
    /// double, and the other fields are copied unchanged from the config entry.
    /// </summary>
    public static void GunToWeapon(PlayerData.Gun gun, WeaponConfig.Weapon weapon)
    {
        WeaponConfig.Weapon source = getWeapon(gun);

        double[] param = getParam(source, gun);
        weapon.hp = (int)param[0];
        weapon.atk = (int)param[1];
        weapon.def = (int)param[2];
        weapon.spd = (int)param[3];
        weapon.sta = (int)param[4];
        weapon.aim = param[5];
        weapon.clip = (int)param[6];
        weapon.load = param[7];
        weapon.cri = (int)param[8];

        weapon.id = gun.id;
        weapon.sourceid = source.sourceid;
        weapon.name = source.name;
        weapon.type = source.type;
        weapon.scale = source.scale;
        weapon.tapspd = source.tapspd;
        weapon.bpower = source.bpower;
        weapon.ismirror = source.ismirror;
        weapon.backp = source.backp;
        weapon.backmax = source.backmax;
        weapon.backfre = source.backfre;
        weapon.stacha = source.stacha;
        weapon.atk_coef = source.atk_coef;
    }

    /// <summary>
    /// Maps a gun id to {group, index in group}: below 6 gives group 0, 6 to 16 group 1, 17 to 20
    /// group 3, 21 to 24 group 2; e.g. id 18 gives {3, 1} and id 7 gives {1, 1}. Ids of 25 and
    /// above match no branch and keep the defaults {1, 0}.
    /// </summary>
    public static int[] GetGunInfoInPvp(int gunid)
    {
        int[] gunInfo = new int[2];

        int gunJson = 1, gunArry = 0;
        if (gunid < 6)
        {
            //shouqiang
            gunJson = 0;
            gunArry = gunid - 1;
        }
        else if (gunid >= 6 && gunid <= 16)
        {
            gunJson = 1;
            gunArry = gunid - 6;
        }
        else if (gunid < 21)
        {
            gunJson = 3;
            gunArry = gunid - 17;
        }
        else if (gunid < 25)
        {
            gunJson = 2;
            gunArry = gunid - 21;
        }
        gunInfo[0] = gunJson;
        gunInfo[1] = gunArry;
        return gunInfo;
    }

    public static string float2Percent(float num)
	{
		// Scales a fraction to one decimal out of 100, e.g. 0.456 gives "45.6/100".
		return (num * 100).ToString("0.0") + "/100";
	}

    public int getFire(int[] addValue)
    {
        return 0;
    }

    public static int GetFireColor(int id)
    {
        // Returns the fire value of the config weapon with this id, or 1 when no entry matches.
        foreach (WeaponConfig.Weapon weapon in InitData.instance.wconfigs.weapon)
        {
            if (weapon.id == id)
            {
                return weapon.fire;
            }
        }
        return 1;
    }

    public static WeaponConfig.Weapon getWeapon(PlayerData.Gun gun)
    {
        // Linear search of the weapon config by gun.id; null when none matches.
        foreach (WeaponConfig.Weapon weapon in InitData.instance.wconfigs.weapon)
        {
            if (weapon.id == gun.id)
            {
                return weapon;
            }
        }
        return null;
    }

    /// <summary>
    /// True only when the first gun's total fire, measured against gunmax, is strictly higher;
    /// equal totals give false.
    /// </summary>
    public static bool ComparePower(int gun1, int gun2)
    {
        WeaponConfig.Weapon weapon1 = Id2Weapon(gun1);
        WeaponConfig.Weapon weapon2 = Id2Weapon(gun2);
        double s1 = weapon1.getTotalFire(InitData.instance.wconfigs.gunmax);
        double s2 = weapon2.getTotalFire(InitData.instance.wconfigs.gunmax);

        Debug.LogError(s1 + "==" + s2 + "==" + gun1 + "===" + gun2);

        return s1 > s2 ? true : false;
    }

    public static GunConfig id2GunConfigInTrial(int id)
    {
        // Builds a GunConfig from a level 1, stage 0 gun, mapping sta to hitProbability, cri to
        // headDamage, ismirror to zoomType and sourceid to icon.
        GunConfig gunconfig = new GunConfig();
        PlayerData.Gun gun = new PlayerData.Gun();
        gun.id = id;
        gun.lv = 1;
        gun.jie = 0;
        WeaponConfig.Weapon weapon = new WeaponConfig.Weapon();
        GunToWeapon(gun, weapon);
        gunconfig.id = weapon.id;
        gunconfig.hitProbability = weapon.sta;
        gunconfig.reloadTime = (float)weapon.load;
        gunconfig.speed = (float)weapon.spd;
        gunconfig.tapSpeed = (float)weapon.tapspd;
        gunconfig.icon = weapon.sourceid;
        gunconfig.headDamage = (float)weapon.cri;

        gunconfig.zoomType = weapon.ismirror;
        gunconfig.ammoCount = (int)weapon.clip;
        gunconfig.attackDamage = (float)weapon.atk;
        gunconfig.aim = (int)weapon.aim;
        gunconfig.backfree = weapon.backfre;
        gunconfig.backmax = weapon.backmax;
        gunconfig.backup = weapon.backp;
        gunconfig.stacha = weapon.stacha;
        return gunconfig;
    }

    public static bool hasTheGun(int id)
    {
        // True when any owned gun has this id.
        List<PlayerData.Gun> own = InitData.instance.playerDatas.guns;
        foreach (PlayerData.Gun g in own)
        {
            if (g.id == id)
            {
                return true;
            }
        }
        return false;
    }

    public static int ChooseARandomGun()
    {
        // Returns the daily favored gun: the stored id while dfavor.time equals today's getToday
        // value, otherwise a fresh GetRandomWeapon pick stored with today's value and saved. When
        // every machinegun is owned, the pick and the stored id are -1.
        PlayerData playerData = InitData.instance.playerDatas;
        int id = -1;
        if (playerData.dfavor == null)
        {
            id = GetRandomWeapon();
            playerData.dfavor = new PlayerData.DailyFavor();
            playerData.dfavor.time = getToday();
            playerData.dfavor.weaponId = id;
            InitData.instance.UpdatePlayerData();
        }
        else
        {
            bool sameday = CheckDate(playerData.dfavor.time);
            if (sameday == true)
            {
                return playerData.dfavor.weaponId;
            }
            else
            {
                id = GetRandomWeapon();
                playerData.dfavor.time = getToday();
                playerData.dfavor.weaponId = id;
                InitData.instance.UpdatePlayerData();
            }
        }

        return id;
    }


    public static bool WeaponEquiped(int id)
    {
        // Sniper ids are looked up in battleSnipeGun and all others in battleGuns, so an id is
        // only found in the list matching its shop type.
        bool isSnip = IsSnipGun(id);
        List<int> battleGun = isSnip == false ? InitData.instance.playerDatas.battleGuns : InitData.instance.playerDatas.battleSnipeGun;

        foreach (int g in battleGun)
        {
            if (g == id)
            {
                return true;
            }
        }
        return false;
    }

    public static bool IsSnipGun(int gunid)
    {
        // Shop type 4 marks a sniper.
        Shop.ItemInfo iteminfo = getItemInfo(gunid);
        return iteminfo.type == 4 ? true : false;
    }

    public static void AddEuqip(int id, int num)
    {
        // Adds num to the prop with this id, or creates it with count num when absent, then saves
        // the player data.
        foreach (PlayerData.Prop prop in InitData.instance.playerDatas.props)
        {
            if (prop.id == id)
            {
                prop.count += num;
                InitData.instance.UpdatePlayerData();
                return;
            }
        }
        PlayerData.Prop p = new PlayerData.Prop();
        p.id = id;
        p.count = num;
        InitData.instance.playerDatas.props.Add(p);
        InitData.instance.UpdatePlayerData();
    }


    public static void AddEuqip(PlayerData pd, int id, int num)
    {
        // Same merge as the overload above, applied to the given PlayerData and not saved.
        foreach (PlayerData.Prop prop in pd.props)
        {
            if (prop.id == id)
            {
                prop.count += num;
                return;
            }
        }
        PlayerData.Prop p = new PlayerData.Prop();
        p.id = id;
        p.count = num;
        pd.props.Add(p);
    }

    public static string quality2string(string quality)
    {
        // Maps "1", "2", "3" to C, B, A; any other string, including null, gives S.
        if ("1" == quality)
        {
            return "C";
        }
        if ("2" == quality)
        {
            return "B";
        }
        if ("3" == quality)
        {
            return "A";
        }
        else
            return "S";
    }

    public static bool isNumber(string text)
    {

        // The anchored pattern accepts only strings made of digits; in .NET, \d also matches
        // non-ASCII decimal digits.
        return Regex.IsMatch(text, @"^\d*$");
    }

    public static Shop.ItemInfo Id2Item(int id)
    {
        // Searches only the shop's prop list, unlike Id2FullItem and getItemInfo, which search
        // itemlist; logs and returns null when absent.
        foreach (Shop.ItemInfo si in InitData.instance.shopinfo.typelist.prop)
        {
            if (si.id == id)
            {
                return si;
            }
        }
        Debug.LogError("没有找到对应的item" + id);
        return null;
    }
    //入参gunid
    public static int GetSuiPain(int gunid)
    {
        // Resolves the gun's chip id through the shop item list, then returns the owned count of
        // that prop, or 0 when the player holds none.
        int suipianid = GetSuiPianid(gunid);
        List<PlayerData.Prop> suipian = InitData.instance.playerDatas.props;
        foreach (PlayerData.Prop prop in suipian)
        {
            if (prop.id == suipianid)
            {
                return prop.count;
            }
        }
        return 0;

    }

    public static void ShowGunProps(PlayerData.Gun pg, bool upgrade, string name = null, bool needTitle = true, string spriteName = null)
    {

        // Collects five display values (total fire, atk, spd, clip, load) for pg and, when upgrade
        // is set, the same five one evolution stage higher, then hands both to the evolution UI
        // with the name and sprite from the shop item when they are not given.
        WeaponConfig.Weapon w = new WeaponConfig.Weapon();
        GunToWeapon(pg, w);
        float[] values1 = new float[5];
        values1[0] = (float)(w.getTotalFire(InitData.instance.wconfigs.gunmax));
        values1[1] = (float)(w.atk);
        values1[2] = (float)(w.spd);
        values1[3] = (float)(w.clip);
        values1[4] = (float)(w.load);

        float[] values2 = null;
        if (upgrade)
        {
            values2 = new float[5];
            WeaponConfig.Weapon w2 = new WeaponConfig.Weapon();
            // Raises jie on the passed gun object itself, so after this call the caller's pg is
            // one stage higher; getParam then reads evol[jie], so the new jie must be a valid
            // index.
            pg.jie++;
            GunToWeapon(pg, w2);
            values2[0] = (float)(w2.getTotalFire(InitData.instance.wconfigs.gunmax));
            values2[1] = (float)(w2.atk);
            values2[2] = (float)(w2.spd);
            values2[3] = (float)(w2.clip);
            values2[4] = (float)(w2.load);
        }

        if (spriteName == null)
        {
            Shop.ItemInfo iitemInfo = WeaponUtils.getItemInfo(pg.id);
            spriteName = iitemInfo.sourceid;
        }
        if (name == null)
        {
            Shop.ItemInfo iitemInfo = WeaponUtils.getItemInfo(pg.id);
            name = iitemInfo.name;
        }
        PageController.instance.ShowEvolUpUI(values1, values2, spriteName, needTitle, name);

    }

    //入参是gunid
    public static int GetSuiPianid(int gunid)
    {
        // Returns the chip_id of the shop item with this id, or -1 after logging when none
        // matches.
        foreach (Shop.ItemInfo iteminfo in InitData.instance.shopinfo.itemlist)
        {
            if (gunid == iteminfo.id)
            {
                return iteminfo.chip_id;
            }
        }
        Debug.LogError("没有找到对应的碎片id");
        return -1;
    }

    public static Shop.ItemInfo Id2FullItem(int id)
    {
        // Like getItemInfo, but returns null without logging.
        foreach (Shop.ItemInfo si in InitData.instance.shopinfo.itemlist)
        {
            if (si.id == id)
            {
                return si;
            }
        }
        return null;
    }

    public static bool CheckDate(int time)
    {
        // True when the stored value equals today's getToday value.
        return getToday() == time;
    }

    public static string getName(PlayerData.Gun gun)
    {
        WeaponConfig.Weapon weapon = getWeapon(gun);
        return weapon.name;
    }

    public static int getToday()
    {
        // Packs the local date as year*10000 + month*100 + day, so the digits read yyyymmdd and
        // the value grows with the date.
        DateTime dt = System.DateTime.Now;
        int t = dt.Year * 10000 + dt.Month * 100 + dt.Day;
        return t;
    }

    public static long getCurrentTimeStamp()
    {
        // Time from the Unix epoch, converted to local time, up to now; ticks are 100 ns units, so
        // dropping the last seven digits truncates to whole seconds, e.g. 12345678901 ticks become
        // 1234.
        DateTime originTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        TimeSpan diff = DateTime.Now.Subtract(originTime);
        long t = diff.Ticks;
        t = long.Parse(t.ToString().Substring(0, t.ToString().Length - 7));
        return t;
    }

    public static Vector3 UI2World(Camera ui, Camera world, Vector3 uipos)
    {
        // Projects the UI point to the screen and back out through the world camera;
        // ScreenToWorldPoint reads z as distance from the camera, so the result sits one unit in
        // front of it.
        Vector3 screenCoord = ui.WorldToScreenPoint(uipos);
        screenCoord.z = 1;
        Vector3 worldCoord = world.ScreenToWorldPoint(screenCoord);
        return worldCoord;
    }

    public static Vector3 World2UI(Camera ui, Camera world, Vector3 worldPos)
    {
        // Reverse path; z is zeroed so the result lies on the UI plane.
        Vector3 screenCoord = world.WorldToScreenPoint(worldPos);
        Vector3 uiCoord = ui.ScreenToWorldPoint(screenCoord);
        uiCoord.z = 0;
        return uiCoord;
    }

    public static double[] getMaxValues(int id)
    {
        // Stats at the last level (lv = upgrade count, since lv is 1-based) and the last stage
        // (jie = evol count - 1, since jie is 0-based).
        List<WeaponConfig.Level> ups = InitData.instance.wconfigs.upgrade;
        List<WeaponConfig.Level> evos = InitData.instance.wconfigs.evol;
        PlayerData.Gun g = new PlayerData.Gun();
        g.id = id;
        g.lv = ups.Count;
        g.jie = evos.Count - 1;
        WeaponConfig.Weapon w = WeaponUtils.getWeapon(g);
        double[] values = getParam(w, g);
        return values;
    }

    public static int GetUpPrice(PlayerData.Gun pg)
    {
        // Returns -1 at the last level; otherwise the price row for the current level, ups[lv -
        // 1], times the weapon's proc, truncated; e.g. price 100 and proc 1.5 give 150.
        List<WeaponConfig.Level> ups = InitData.instance.wconfigs.upgrade;
        if (pg.lv == ups.Count)
        {
            return -1;
        }
        int upPrice = (int)ups[pg.lv - 1].price;
        WeaponConfig.Weapon w = Id2Weapon(pg.id);
        double proc = w.proc;
        upPrice = (int)(upPrice * proc);
        return upPrice;
    }

    public static int GetEvolPrice(PlayerData.Gun pg)
    {
        // Returns -1 at the last stage; otherwise evol[jie].price times evo_coef, truncated; e.g.
        // 300 and 2 give 600.
        List<WeaponConfig.Level> evol = InitData.instance.wconfigs.evol;
        if (pg.jie == evol.Count - 1)
        {
            return -1;
        }
        int evolPrice = (int)evol[pg.jie].price;
        WeaponConfig.Weapon w = Id2Weapon(pg.id);
        double coef = w.evo_coef;
        evolPrice = (int)(evolPrice * coef);
        return evolPrice;
    }

    public static PlayerData.Gun getGun(int id)
    {
        // Returns the owned gun record itself, so changes to it change player data; null when not
        // owned.
        List<PlayerData.Gun> own = InitData.instance.playerDatas.guns;
        foreach (PlayerData.Gun g in own)
        {
            if (g.id == id)
            {
                return g;
            }
        }
        return null;
    }

    public static double[] getParam(WeaponConfig.Weapon weapon, PlayerData.Gun gun)
    {
        // Each of the nine slots (hp, atk, def, spd, sta, aim, clip, load, cri) is the weapon's
        // base value plus the level row and the stage row, each scaled by the weapon's matching
        // add factor. lv is 1-based and reads upgrade[lv - 1]; jie is 0-based and reads evol[jie].
        // E.g. base atk 10, atkadd 2, upgrade atk 5 and evol atk 3 give 10 + 10 + 6 = 26.
        double[] values = new double[9];
        int lv = gun.lv;
        int jie = gun.jie;
        List<WeaponConfig.Level> upgrade = InitData.instance.wconfigs.upgrade;
        List<WeaponConfig.Level> evol = InitData.instance.wconfigs.evol;
        values[0] += upgrade[lv - 1].hp * weapon.hpadd;
        values[1] += upgrade[lv - 1].atk * weapon.atkadd;
        values[2] += upgrade[lv - 1].def * weapon.defadd;
        values[3] += upgrade[lv - 1].spd * weapon.spdadd;
        values[4] += upgrade[lv - 1].sta * weapon.staadd;
        values[5] += upgrade[lv - 1].aim * weapon.aimadd;
        values[6] += upgrade[lv - 1].clip * weapon.clipadd;
        values[7] += upgrade[lv - 1].load * weapon.loadadd;
        values[8] += upgrade[lv - 1].cri * weapon.criadd;
        values[0] += evol[jie].hp * weapon.hpadd;
        values[1] += evol[jie].atk * weapon.atkadd;
        values[2] += evol[jie].def * weapon.defadd;
        values[3] += evol[jie].spd * weapon.spdadd;
        values[4] += evol[jie].sta * weapon.staadd;
        values[5] += evol[jie].aim * weapon.aimadd;
        values[6] += evol[jie].clip * weapon.clipadd;
        values[7] += evol[jie].load * weapon.loadadd;
        values[8] += evol[jie].cri * weapon.criadd;
        values[0] += weapon.hp;
        values[1] += weapon.atk;
        values[2] += weapon.def;
        values[3] += weapon.spd;
        values[4] += weapon.sta;
        values[5] += weapon.aim;
        values[6] += weapon.clip;
        values[7] += weapon.load;
        values[8] += weapon.cri;
        return values;
    }

    public static List<int> GetSnip()
    {
        // Filters the sniper slots: -1 marks an empty slot and is skipped, and only ids whose
        // weapon config type is 4 are kept.
        List<int> snip = InitData.instance.playerDatas.battleSnipeGun;
        List<int> weaponsnip = new List<int>();
        for (int i = 0; i < snip.Count; i++)
        {
            if (snip[i] == -1)
                continue;
            WeaponConfig.Weapon w = Id2Weapon(snip[i]);
            if (w.type == 4)
            {
                weaponsnip.Add(w.id);
            }
        }
        return weaponsnip;
    }

    public static WeaponConfig.Weapon Id2Weapon(int id)
    {
        // Same search as getWeapon, but by id; null when absent.
        foreach (WeaponConfig.Weapon wpn in InitData.instance.wconfigs.weapon)
        {
            if (wpn.id == id)
            {
                return wpn;
            }
        }
        return null;
    }
    public static int GetRandomWeapon()
    {
        // Gathers the machinegun shop ids the player does not own (have stays true only when no
        // owned gun matches) and picks one uniformly; the int Range excludes its upper bound, so
        // each index is valid. Returns -1 when every one is owned.
        List<int> haveNotId = new List<int>();
        List<PlayerData.Gun> haveGuns = InitData.instance.playerDatas.guns;
        foreach (Shop.ItemInfo wpn in InitData.instance.shopinfo.typelist.machinegun)
        {
            bool have = true;
            foreach (PlayerData.Gun g in haveGuns)
            {
                if (wpn.id == g.id)
                {
                    have = false;
                    break;
                }
            }
            if (have)
            {
                haveNotId.Add(wpn.id);
            }
        }
        if (haveNotId.Count == 0)
        {
            return -1;
        }
        int rand = UnityEngine.Random.Range(0, haveNotId.Count);
        return haveNotId[rand];
    }

    public static Shop.ItemInfo GetRecommendGun()
    {
        // First machinegun shop item, in list order, that the player does not own; null when all
        // are owned.
        List<Shop.ItemInfo> commWeapons = InitData.instance.shopinfo.typelist.machinegun;
        List<PlayerData.Gun> own = InitData.instance.playerDatas.guns;
        foreach (Shop.ItemInfo wpn in commWeapons)
        {
            bool have = true;
            foreach (PlayerData.Gun g in own)
            {
                if (wpn.id == g.id)
                {
                    have = false;
                    break;
                }
            }
            if (have)
            {
                return wpn;
            }
        }
        return null;
    }

    public static void GetFreeWeapon(PlayerData pd, int id)
    {
        
        // Adds the gun at level 1 and stage 0 unless pd already has this id; duplicates are
        // ignored and nothing is saved.
        foreach (PlayerData.Gun g in pd.guns)
        {
            if (id == g.id)
            {
                return;
            }
        }
        

        PlayerData.Gun gun = new PlayerData.Gun();
        gun.id = id;
        gun.lv = 1;
        gun.jie = 0;
        pd.guns.Add(gun);
        
    }

    public static bool BuyWeapon(Shop.ItemInfo sii, bool disprice, Callback method, Callback coinfailcallback = null, Callback cashfailcallback = null)
    {
        // Checks the balance in the item's cost currency against price or disprice; for chips, the
        // cost is chip_num and the check uses the chips owned for this gun. On failure it runs the
        // matching callback (coins, cash) or shows a tip (chips) and returns false. A costitem
        // outside these three is not checked. True only means the request was sent; the balances
        // change later, in BuySuccessfulCallback.
        PlayerData pd = InitData.instance.playerDatas;
        int price = 0;
        price = (disprice == true) ? sii.disprice : sii.price;
        switch (sii.costitem)
        {
            case "coins":
                if (pd.coins < price)
                {
                    if (coinfailcallback != null)
                    {
                        coinfailcallback();
                    }

                    return false;
                }
                break;
            case "cash":
                if (pd.cash < price)
                {
                    if (cashfailcallback != null)
                    {
                        cashfailcallback();
                    }
                    return false;
                }
                break;
            case "suipian":
                price = sii.chip_num;
                if (GetSuiPain(sii.id) < price)
                {
                    CommonUtils.ShowTips(Language.getString("碎片不够"));
                    return false;
                }
                break;
        }

        buyinfo.sii = sii;
        buyinfo.disprice = disprice;
        buyinfo.method = method;
        Go2NetForBuy(sii, disprice);
        return true;
    }

    public static void Go2NetForBuy(Shop.ItemInfo sii, bool disprice)
    {
        // Sends the buy request, with bychip set to 1 for chip purchases; the waiting tip shown
        // here is hidden by BuyWeaponResult on each path.
        JsonData data = new JsonData();
        data["cmd"] = "weapon";
        data["method"] = "buyGun";
        data["disprice"] = disprice;
        data["bychip"] = sii.costitem == "suipian" ? 1 : 0;
        data["id"] = sii.id;
        WaitingTips.Show(string.Empty);
        HttpHelper.GetInstance().HttpReq(data, (System.Action<string>)BuyWeaponResult);
    }

    public class BuyInfo
    {
        public Shop.ItemInfo sii;
        public bool disprice;
        public Callback method;
    }

    public static void BuyWeaponResult(string text)
    {
        // A null reply is treated as a network failure; otherwise ret 0 applies the stored
        // purchase, and any other ret is shown as an error tip.
        if (text == null)
        {
            WaitingTips.Hide();
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
        }
        else
        {
            JsonData json = JsonMapper.ToObject(text);
            int ret = (int)json["ret"];
            if (ret == 0)
            {
                BuySuccessfulCallback(buyinfo.sii, buyinfo.disprice, buyinfo.method);
                WaitingTips.Hide();
            }
            else//other error
            {
                WaitingTips.Hide();
                CommonUtils.ShowTips(ret);
            }
        }
    }

    public static int[] GetUpData(PlayerData.Gun gun)
    {
        // Gain from the next level: for each stat, the difference between upgrade[lv] and
        // upgrade[lv - 1], times the add factor, truncated; null at the last level. E.g. atk rows
        // 5 and 8 with atkadd 2 give 6.
        int level = gun.lv;
        WeaponConfig.Weapon w = getWeapon(gun);

        List<WeaponConfig.Level> upgrade = InitData.instance.wconfigs.upgrade;
        if (level == upgrade.Count)
        {
            return null;
        }
        int[] values = new int[9];
        values[0] = (int)((upgrade[level].hp - upgrade[level - 1].hp) * w.hpadd);
        values[1] = (int)((upgrade[level].atk - upgrade[level - 1].atk) * w.atkadd);
        values[2] = (int)((upgrade[level].def - upgrade[level - 1].def) * w.defadd);
        values[3] = (int)((upgrade[level].spd - upgrade[level - 1].spd) * w.spdadd);
        values[4] = (int)((upgrade[level].sta - upgrade[level - 1].sta) * w.staadd);
        values[5] = (int)((upgrade[level].aim - upgrade[level - 1].aim) * w.aimadd);
        values[6] = (int)((upgrade[level].clip - upgrade[level - 1].clip) * w.clipadd);
        values[7] = (int)((upgrade[level].load - upgrade[level - 1].load) * w.loadadd);
        values[8] = (int)((upgrade[level].cri - upgrade[level - 1].cri) * w.criadd);
        return values;
    }

    /// <param name="id">需要扣除碎片的枪械ID</param>
    /// <param name="num">负数</param>
    public static void AddChip(int id, int num)
    {
        // Only changes a chip entry that already exists; with none for this gun nothing happens,
        // and nothing is saved here.
        List<PlayerData.Prop> pros = InitData.instance.playerDatas.props;
        int suipianId = GetSuiPianid(id);
        foreach (PlayerData.Prop pro in pros)
        {
            if (pro.id == suipianId)
            {
                pro.count += num;
                break;
            }
        }
    }

    public static void BuySuccessfulCallback(Shop.ItemInfo sii, bool disprice, Callback method)
    {
        // Applies a confirmed purchase locally: deducts the same price BuyWeapon checked, adds the
        // gun at level 1 and stage 0, and informs the upgrade list if it is open.
        PlayerData pd = InitData.instance.playerDatas;
        int price = 0;
        price = (disprice == true) ? sii.disprice : sii.price;
        switch (sii.costitem)
        {
            case "coins":
                pd.coins -= price;
                break;
            case "cash":
                pd.cash -= price;
                break;
            case "suipian":
                AddChip(sii.id, -sii.chip_num);
                break;
        }

        PlayerData.Gun gun = new PlayerData.Gun();
        gun.lv = 1;
        gun.jie = 0;
        gun.id = sii.id;
        InitData.instance.playerDatas.guns.Add(gun);
        if (UpgradeContainer.instance != null)
        {
            UpgradeContainer.instance.AddToMyWeapon(Id2Weapon(gun.id));
        }
        // Redraws the favored gun only when the bought gun is today's favor; a favor from an
        // earlier day is left for ChooseARandomGun to replace.
        if (pd.dfavor != null && sii.id == pd.dfavor.weaponId && CheckDate(pd.dfavor.time))
        {
            pd.dfavor.weaponId = WeaponUtils.GetRandomWeapon();
        }
        InitData.instance.UpdatePlayerData();
        EventManager.SendEvent("Buy_Gun", sii.id);
        EventManager.SendEvent("Value_Update", false);
        // Shows the new gun's stats with no upgrade comparison, using the shop item's name and
        // sprite.
        ShowGunProps(gun, false, sii.name, true, sii.sourceid);

        Debug.LogError("相机震动了");
        SC_shakeCamera.shakeCamera();
        EffectManager.instance.ShowBuyEffect();
        if (method != null)
        {
            method();
        }
    }



    public static int GetShowPos(int id)
    {
        // Index of the id in the machinegun list; 0 when absent, the same as for the first entry.
        List<Shop.ItemInfo> itemList = InitData.instance.shopinfo.typelist.machinegun;
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].id == id)
            {
                return i;
            }
        }
        return 0;
    }

    public static Shop.ItemInfo getItemInfo(int id)
    {
        // Searches the full itemlist; logs and returns null when absent.
        foreach (Shop.ItemInfo shopitem in InitData.instance.shopinfo.itemlist)
        {
            if (shopitem.id == id)
            {
                return shopitem;
            }
        }
        Debug.LogError("找不到对应的item" + id);
        return null;
    }

    public static double[] GetWeaponProperty(WeaponConfig.Weapon weapon)
    {
        // Only the config base values, in getParam's slot order, without level or stage bonuses.
        double[] values = new double[9];
        values[0] += weapon.hp;
        values[1] += weapon.atk;
        values[2] += weapon.def;
        values[3] += weapon.spd;
        values[4] += weapon.sta;
        values[5] += weapon.aim;
        values[6] += weapon.clip;
        values[7] += weapon.load;
        values[8] += weapon.cri;

        return values;
    }

    public static double[] getGunParam(PlayerData.Gun gun)
    {
        // Config stats plus level and stage bonuses for the given gun, through getParam.
        WeaponConfig.Weapon w = getWeapon(gun);
        if (w == null)
        {
            Debug.LogError("没有这把枪" + gun.id);
        }
        double[] values = getParam(w, gun);

        return values;
    }

    public static string getTitleSpriteNameById(int id)
    {
        // A missing goods item falls back to quality 1.
        GoodsItem item = GoodsItemUtils.GetItemById(id);
        int quality = item != null ? item.quality : 1;
        string spriteName = Quality2SpriteNameVIP(quality);
        return spriteName;
    }

    private static string Quality2SpriteNameVIP(int quality)
    {
        string spriteName;
        // Qualities 0 to 4 pick a title sprite; any other value uses the quality-0 sprite.
        switch (quality)
        {
            case 0:
                spriteName = "WQ_w";
                break;
            case 1:
                spriteName = "WQ_g";
                break;
            case 2:
                spriteName = "WQ_b";
                break;
            case 3:
                spriteName = "WQ_p";
                break;
            case 4:
                spriteName = "WQ_y";
                break;
            default:
                spriteName = "WQ_w";
                break;
        }
        return spriteName;
    }

    public static string Quality2SpriteName(int quality)
    {
        string spriteName;
        // Same mapping for the pve sprites; values outside 0 to 4 use the quality-0 sprite.
        switch (quality)
        {
            case 0:
                spriteName = "white_pve";
                break;
            case 1:
                spriteName = "green_pve";
                break;
            case 2:
                spriteName = "blue_pve";
                break;
            case 3:
                spriteName = "purple_pve";
                break;
            case 4:
                spriteName = "yellow_pve";
                break;
            default:
                spriteName = "white_pve";
                break;
        }
        return spriteName;
    }
}
