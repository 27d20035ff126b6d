/*
 * Buys prop items from the shop through the HTTP API. Buy looks up the item and checks the
 * player's cash. BuyEquip2Net sends the buyProp request while a waiting tip is shown.
 * BuyEquipResult applies the purchase locally through HandleBuy only when the server returns ret
 * 0. The chosen item and price live in static fields shared between the request and its response.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;


public class PropManager : BaseWear
{
    public static Shop.ItemInfo sinfo;
    private static int currentid;
    private static int price;
    public static PropManager instance = null;

    void Awake()
    {
        instance = this;
    }


    public void Buy(int index, bool disprice)
    {
        currentid = index;
        List<Shop.ItemInfo> vector = InitData.instance.shopinfo.typelist.prop;
        sinfo = vector[index];
        // disprice selects the discounted price, both for this check and for the request.
        price = disprice ? sinfo.disprice : sinfo.price;
        if (InitData.instance.playerDatas.cash < price)
        {
            ShowDialog();
            return;
        }
        else
        {
            BuyEquip2Net(sinfo.id,disprice);
        }
    }

    public static void BuyEquip2Net(int id, bool disprice)
    {
        // Reloads the item details when called directly for a different id than the last Buy.
        if (sinfo == null || sinfo.id != id)
        {
            sinfo = WeaponUtils.getItemInfo(id);
        }
        price = disprice ? sinfo.disprice : sinfo.price;
        JsonData data = new JsonData();
        data["cmd"] = "weapon";
        data["method"] = "buyProp";
        data["id"] = id;
        data["disprice"] = disprice;
        WaitingTips.Show(string.Empty);
        Fentedor.GameNetwork.HttpHelper.GetInstance().HttpReq(data, BuyEquipResult);
    }

    //调用商城系统接口成功后，更新界面信息
    public static void BuyEquipResult(string text)
    {
        if (text == null)
        {
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
        }
        else
        {
            JsonData json = JsonMapper.ToObject(text);
            int ret = (int)json["ret"];

            if (ret == 0)
            {
                HandleBuy();
            }
            else
            {
                CommonUtils.ShowTips(ret);
            }
        }
        // The waiting tip is hidden on every path, including network failure and a non-zero ret.
        WaitingTips.Hide();
    }

    public static void HandleBuy()
    {
        // Deducts from the currency named by costitem. Any other value deducts nothing but still
        // grants the item.
        switch (sinfo.costitem)
        {
            case "coins":
                InitData.instance.playerDatas.coins -= price;
                break;
            case "cash":
                InitData.instance.playerDatas.cash -= price;
                break;

        }

        WeaponUtils.AddEuqip(sinfo.id, 1);

        EventManager.SendEvent("Value_Update", false);

        Tips.instance.ShowTips(MyText.buysuccessful);
        EventManager.SendEvent("BuyEquip", false);
    }
}
