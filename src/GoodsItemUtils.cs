/*
 * Looks up catalog entries in InitData.instance.goodsItem_config and applies rewards to
 * InitData.instance.playerDatas. AddSvrDrop parses a server "consumlist" and passes each entry to
 * AddGoodItem. AddGoodItem adds currency ids directly to the balances and routes other ids by item
 * type to AddProp, AddWeapon or AddEquip. The currency, prop and new-gun paths persist the change
 * through UpdatePlayerData. Equipment is handed to YYCharacterModel.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class GoodsItemUtils
{
    /// <summary>
    /// Scans the whole list without stopping, so when ids repeat the last match wins. Returns null
    /// when nothing matches.
    /// </summary>
    public static GoodsItem GetItemById(int id)
    {
        GoodsItem item = null;
        List<GoodsItem> goodsItem_config = InitData.instance.goodsItem_config;
        for (int i = 0; i < goodsItem_config.Count; i++)
        {
            if (id == goodsItem_config[i].id)
            {
                item = goodsItem_config[i];
            }
        }
        return item;
    }

    /// <summary>
    /// Returns the first match's name, or an empty string when nothing matches. With duplicate ids
    /// it can therefore differ from GetItemById.
    /// </summary>
    public static string GetItemNameById(int id)
    {
        List<GoodsItem> goodsItem_config = InitData.instance.goodsItem_config;
        for (int i = 0; i < goodsItem_config.Count; i++)
        {
            if (id == goodsItem_config[i].id)
            {
                return goodsItem_config[i].name;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// The ids "cash", "coins" and "egy" are currency; any other id must parse as an int item id or
    /// int.Parse throws. Guns are saved with UpdatePlayerData inside AddWeapon rather than here.
    /// </summary>
    public static void AddGoodItem(string id, int count, int no = -1)
    {
        PlayerData pd = InitData.instance.playerDatas;
        // The count is added unchecked, so a negative count from a consumption entry lowers the
        // balance.
        if (id == "cash")
        {
            pd.cash += count;
            InitData.instance.UpdatePlayerData();
        }
        else if (id == "coins")
        {
            pd.coins += count;
            InitData.instance.UpdatePlayerData();
        }
        else if (id == "egy")
        {
            pd.egy += count;
            InitData.instance.UpdatePlayerData();
        }
        else
        {
            GoodsItem gi = GetItemById(int.Parse(id));
            // An unknown numeric id returns silently and nothing is saved.
            if (gi == null) { return; }
            // Types other than the four listed cases fall through and change nothing.
            switch ((GOODS_TYPE)gi.type)
            {
                case GOODS_TYPE.PROP:
                case GOODS_TYPE.GUN_FRAGMENT:
                    AddProp(gi.id, count);
                    break;
                case GOODS_TYPE.GUN:
                    AddWeapon(InitData.instance.playerDatas, gi.id);
                    break;
                case GOODS_TYPE.EQUIP:
                    // The no value is passed on to the equipment model. When the caller omits it,
                    // it is -1.
                    AddEquip(gi.id, no);
                    break;
            }
        }
    }
    /// <summary>
    /// add item  tips
    /// </summary>
    private static void AddTip(string id, int count)
    {
        // Each tip reads as a label plus the amount, for example the gold label followed by "+50"
        // for coins with count 50.
        List<string> goodItem = new List<string>();
        if (id == "cash")
        {
            goodItem.Add(MyText.cash + "+" + count);
        }
        else if (id == "coins")
        {
            goodItem.Add(MyText.gold + "+" + count);
        }
        else if (id == "egy")
        {
            goodItem.Add(MyText.egy + "+" + count);
        }
        else
        {
            GoodsItem gi = GetItemById(int.Parse(id));
            if (gi == null) { return; }
            goodItem.Add(gi.name + "+" + count);

        }
    }

    /// <summary>
    /// Merges into an existing prop with the same id. Otherwise it appends a new entry with that
    /// count.
    /// </summary>
    private static void AddProp(int id, int num, int no = -1)
    {
        PlayerData pd = InitData.instance.playerDatas;
        foreach (PlayerData.Prop p in pd.props)
        {
            if (p.id == id)
            {
                p.count += num;
                InitData.instance.UpdatePlayerData();
                return;
            }
        }
        PlayerData.Prop p1 = new PlayerData.Prop();
        p1.id = id;
        p1.count = num;
        pd.props.Add(p1);
        InitData.instance.UpdatePlayerData();
    }
    private static void AddEquip(int id, int no)
    {
        YYCharacterModel.GetInstance().AddEquipment(id, 1, no);
    }
    /// <summary>
    /// A gun the player already owns is skipped, so duplicate gun drops add nothing. The count is
    /// never used for guns.
    /// </summary>
    private static void AddWeapon(PlayerData pd, int id)
    {
        foreach (PlayerData.Gun gun in pd.guns)
        {
            if (id == gun.id)
            {
                return;
            }
        }
        // A new gun starts at lv 1 and jie 0.
        PlayerData.Gun g = new PlayerData.Gun();
        g.id = id;
        g.lv = 1;
        g.jie = 0;
        pd.guns.Add(g);
        InitData.instance.UpdatePlayerData();
    }
    /// <summary>
    /// 仅处理服务器返回掉落物品，包含消耗
    /// </summary>
    public static void AddSvrDrop(JsonData consumlistStr, bool isShowTip = true)
    {

        // Input without a "consumlist" key is ignored entirely.
        if (consumlistStr != null && consumlistStr.Keys.Contains("consumlist"))
        {
            List<ConsumItem> itemList = new List<ConsumItem>();
            JsonData consumlist = consumlistStr["consumlist"];
            int listCount = consumlist.Count;
            for (int i = 0; i < listCount; i++)
            {
                ConsumItem counsumItem = new ConsumItem();
                // The casts require id to be a JSON string and count a JSON int. gid stays 0 for
                // non-numeric ids such as "cash".
                counsumItem.id = (string)consumlist[i]["id"];
                int.TryParse(counsumItem.id, out counsumItem.gid);
                counsumItem.count = (int)consumlist[i]["count"];
                if (consumlist[i].Keys.Contains("no"))
                {
                    // When the entry has no "no" key, the field keeps ConsumItem's default.
                    counsumItem.no = (int)consumlist[i]["no"];
                }
                itemList.Add(counsumItem);
            }

            // Every entry is parsed before any is applied, so a malformed entry throws before any
            // reward is granted.
            if (listCount > 0)
            {
                int max = itemList.Count;
                for (int j = 0; j < max; j++)
                {
                    AddGoodItem(itemList[j].id, itemList[j].count,  itemList[j].no);
                    if (isShowTip)
                    {
                        AddTip(itemList[j].id, itemList[j].count);
                    }
                }
            }
        }
    }
}
