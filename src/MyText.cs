/*
 * Caches translated UI strings in static fields. InitText fills them from Language.getString and
 * is called at the end of Language.Init, so each field is null until the first Init and is
 * refreshed on every later Init.
 */
using UnityEngine;

public class MyText
{
    public static string goldNotEnough;
    public static string cashNotEnough;
    public static string get;
    public static string cash;
    public static string Notcomplete;
    public static string got;
    public static string gold;
    public static string energyfull;
    public static string LV;
    public static string MAX;
    public static string equipSuccess;
    public static string AlreadyEquiped;
    public static string egy;
    public static string energywarning;

    public static string buysuccessful;

    public static string free;

    public static string only;

    public static string StageLocked;

    public static string commingsoon;

    public static string FireNeed;

    public static string dailyChal;

    public static string snipinmain;

    public static string nosnip;
    public static string GetSoon;

    public static string comeSoon;

    public static string marketPrice;

    public static string UpgradeDone;

    public static string day;

    public static string notOpen;

    public static string egyRecover;


    public static string Gotomission;

    public static string Need2BuyGun;

    public static string Click2BuyGun;

    public static string Click2Equip;

    public static string Click2Mission;

    public static string Click2Battle;

    public static string CloseWear;

    public static string Click2Up;

    public static string FirenotEnough;

    public static string click2EquipItems;

    public static string EquipItems;

    public static string NA;

    public static string SDK_FAIL;

    public static string FinishUpgrade;

    public static string Hot;

    public static string Recom;

    public static string YouHave;

    public static string Wait;

    public static string NoPVPTimes;

    public static string hourago;

    public static string minuteago;

    public static string youfight;

    public static string fightyou;

    public static string youwin;

    public static string youlost;

    public static string rank;

    public static string myrank;

    public static string fire;

    public static string rk;

    public static string wave;

    public static string askbuycash;

    public static string askbuycoins;

    public static string toStory;

    public static string stageTitle;


    /// <summary>
    /// Each key is the exact Chinese source text. A translation file line must carry the same text
    /// on the left of '=', or the Chinese text itself is shown. Because these fields are plain
    /// statics, code that copied a value before a later Init keeps the earlier language.
    /// </summary>
    public static void InitText()
    {
        AlreadyEquiped = Language.getString("当前道具已经装备");
        equipSuccess = Language.getString("装备成功");
        goldNotEnough = Language.getString("金币不够");
        cashNotEnough = Language.getString("现金不够");
        Notcomplete = Language.getString("未完成");
        got = Language.getString("已领取");
        get = Language.getString("领取");
        gold = Language.getString("金币");
        cash = Language.getString("钻石");
        egy = Language.getString("体能");
        energywarning = Language.getString("亲,不能再加了");
        // The '?' is part of the key and also of the returned text, since getString does not fill
        // it in; translation keys must include it exactly.
        LV = Language.getString("?级");
        MAX = Language.getString("满");
        energyfull = Language.getString("体能已满");
        buysuccessful = Language.getString("购买成功");
        free = Language.getString("免费");

        only = Language.getString("仅售");

        StageLocked = Language.getString("暂未解锁");

        commingsoon = Language.getString("未解锁");

        FireNeed = Language.getString("火力推荐");

        dailyChal = Language.getString("每日挑战");

        snipinmain = Language.getString("狙击枪不能用于主线关卡");

        nosnip = Language.getString("请先装备一把狙击枪");

        GetSoon = Language.getString("立即生效");

        comeSoon = Language.getString("敬请期待");

        marketPrice = Language.getString("原价");

        UpgradeDone = Language.getString("升级完成了");

        day = Language.getString("第?天");

        notOpen = Language.getString("未开放");

        egyRecover = Language.getString("?恢复一点体力");

        // Gotomission and Click2Mission use the same key, as do UpgradeDone and FinishUpgrade, so
        // each pair always shows identical text.
        Gotomission = Language.getString("点击前往关卡页面");

        // Some keys use full-width punctuation and others ASCII commas or spaces. A translation
        // line matches only when this punctuation is identical, character for character.
        Need2BuyGun = Language.getString("你的火力不足，不能在这场危机中存活，请购买一把机枪");

        Click2BuyGun = Language.getString("点击购买按钮,购买一把冲锋枪");

        Click2Equip = Language.getString("点击装备一把冲锋枪");

        Click2Mission = Language.getString("点击前往关卡页面");

        Click2Battle = Language.getString("开始战斗");
        CloseWear = Language.getString("点击关闭");

        Click2Up = Language.getString("点击升级，升级机枪的枪口");

        FirenotEnough = Language.getString("你的武器火力已不太够了，快去升级！");

        click2EquipItems = Language.getString("点击装备道具");

        EquipItems = Language.getString("点击装备");

        NA = Language.getString("未知");

        SDK_FAIL = Language.getString("未能获取购买信息");

        FinishUpgrade = Language.getString("升级完成了");

        Hot = Language.getString("火爆");

        Recom = Language.getString("推荐");

        YouHave = Language.getString("你还剩下?次机会");

        Wait = Language.getString("抱歉, 您需要等会");

        NoPVPTimes = Language.getString("抱歉, 您已经没有挑战次数,需要购买吗?");

        hourago = Language.getString("小时前");

        minuteago = Language.getString("分钟前");

        youfight = Language.getString("你挑战了");

        fightyou = Language.getString("挑战了你");

        youwin = Language.getString("你赢了,排名升到");

        youlost = Language.getString("你输了,排名降到");

        rank = Language.getString("排名:");

        fire = Language.getString("火力");

        myrank = Language.getString("我的排名:");

        rk = Language.getString("?名");

        wave = Language.getString("波次");

        askbuycash = Language.getString("钻石不够,要去购买吗?");

        askbuycoins = Language.getString("金币不够,要去购买吗?");

        toStory = Language.getString("点击剧情模式，继续挑战");

        // $val$ stays in the key and in the returned string; the lookup substitutes nothing.
        stageTitle = Language.getString("第$val$章");
    }
}
