/*
 * Sends the equipment commands to the game server and applies the replies to the local model.
 * Every public request builds a JSON object with cmd set to equip and a method name, posts it
 * through HttpHelper with a matching private callback, and shows WaitingTips; every callback hides
 * it again, ignores empty replies and acts only when ret is 0. Equip, unequip and upgrade replies
 * rebuild the character's equipment grid, sell replies credit currency, and all four then request
 * the bag, whose reply replaces the model's bag list. Lottery replies fill the public static
 * result fields and start the draw display. Exceptions in callbacks are logged, not rethrown.
 */
using System.Collections.Generic;
using UnityEngine;
using Fentedor.Equipment;
using Fentedor.GameNetwork;
using Fentedor.Charater;
using LitJson;
using System;

namespace Fentedor.Equipment
{
    /// <summary>
    /// 装备请求网络服务
    /// </summary>
    public class EquipmentHelper
    {
        /// <summary>
        /// 装备
        /// </summary>
        public static void PutOnEquip(int no, int pos, int star)
        {
            // no identifies the item instance; YYCharacterModel passes the panel's currently
            // selected slot as pos and the item's configured star as star.
            JsonData prarms = new JsonData();
            prarms["cmd"] = "equip";
            prarms["method"] = "putOnEquip";
            prarms["no"] = no;
            prarms["pos"] = pos;
            prarms["star"] = star;
            // The reply goes to OnPutOnEquip, which rebuilds the whole worn grid from the reply
            // rather than patching one slot.
            HttpHelper.GetInstance().HttpReq(prarms, OnPutOnEquip);
            WaitingTips.Show(string.Empty);
        }

        /// <summary>
        /// Requests several wears at once; each WearReqInfo carries the same pos, no and star that
        /// a single PutOnEquip sends.
        /// </summary>
        public static void PutOnEquipsOneKey(List<YYCharacterModel.WearReqInfo> list)
        {
            JsonData prarms = new JsonData();
            prarms["cmd"] = "equip";
            prarms["method"] = "putOnEquipOneStep";
            // The list is sent as one JSON string inside args, not as a nested JSON array.
            prarms["args"] =    JsonTools.Obj2String(list);
            // Shares OnPutOnEquip with the single request, since that handler reads the full equip
            // grid either way.
            HttpHelper.GetInstance().HttpReq(prarms, OnPutOnEquip);
            WaitingTips.Show(string.Empty);
        }       

        /// <summary>
        /// 脱下装备
        /// </summary>
        /// <param name="no">装备no</param>
        /// <param name="pos">装备位置</param>
        /// <param name="star">星级</param>
        public static void TakeOffEquip(int no, int pos, int star)
        {
            JsonData prarms = new JsonData();
            prarms["cmd"] = "equip";
            prarms["method"] = "takeOffEquip";
            prarms["no"] = no;
            prarms["pos"] = pos;
            prarms["star"] = star;
            // OnTakeOffEquip processes the reply with the same steps as OnPutOnEquip.
            HttpHelper.GetInstance().HttpReq(prarms, OnTakeOffEquip);
            WaitingTips.Show(string.Empty);
        }

        /// <summary>
        /// 升级装备
        /// </summary>
        /// <param name="no">装备no</param>
        /// <param name="pos">装备位置</param>
        /// <param name="star">星级</param>
        /// <param name="tolv">升至目标等级</param>
        public static void UpgradeEquip(int no, int pos, int star,int tolv)
        {
            // tolv is the level to reach; YYCharacterModel.Upgrade passes one above the item's
            // current level, so each call asks for a single step.
            JsonData prarms = new JsonData();
            prarms["cmd"] = "equip";
            prarms["method"] = "upgradeEquip";
            prarms["no"] = no;
            prarms["pos"] = pos;
            prarms["star"] = star;
            prarms["tolv"] = tolv;
            HttpHelper.GetInstance().HttpReq(prarms, OnUpgradeEquip);
            WaitingTips.Show(string.Empty);
        }

        /// <summary>
        /// 出售装备
        /// </summary>
        /// <param name="no">装备no</param>
        public static void SellEquip(int no)
        {
            JsonData prarms = new JsonData();
            prarms["cmd"] = "equip";
            prarms["method"] = "sellEquip";
            prarms["no"] = no;
            // The reply goes to OnSellEquip, which credits the currency and refreshes the bag.
            HttpHelper.GetInstance().HttpReq(prarms, OnSellEquip);
            WaitingTips.Show(string.Empty);
        }

        /// <summary>
        /// Sells several items in one request; the list of item numbers is sent as a JSON string
        /// under nos.
        /// </summary>
        public static void SellEquipCollect(List<int> noList)
        {
            JsonData prarms = new JsonData();
            prarms["cmd"] = "equip";
            prarms["method"] = "sellEquipOneStep";
            prarms["nos"] = JsonMapper.ToJson(noList);
            // Uses the same handler as a single sale, since OnSellEquip reads only ret and the
            // first consumlist entry.
            HttpHelper.GetInstance().HttpReq(prarms, OnSellEquip);
            WaitingTips.Show(string.Empty);
        }


        /// <summary>
        /// 获取装备背包
        /// </summary>
        public static void GetEquipBag()
        {
            JsonData prarms = new JsonData();
            prarms["cmd"] = "equip";
            prarms["method"] = "getEquipBag";
            // Called after every successful wear, unequip, upgrade and sale, so in those cases the
            // bag is reloaded from the server rather than edited locally.
            HttpHelper.GetInstance().HttpReq(prarms, OnGetEquipBag);
            WaitingTips.Show(string.Empty);
        }

        /// <summary>
        /// 金币抽装备
        /// </summary>
        /// <param name="star">星级（1~5）</param>
        public static void CoinsLottery(int star)
        {
            // All five draw requests send only star and share OnLottery, which tells them apart by
            // the method field of the reply.
            JsonData prarms = new JsonData();
            prarms["cmd"] = "equip";
            prarms["method"] = "coinsLottery";
            prarms["star"] = star;
            HttpHelper.GetInstance().HttpReq(prarms, OnLottery);
            WaitingTips.Show(string.Empty);
        }


        /// <summary>
        /// 金币抽10装备
        /// </summary>
        /// <param name="star">星级（1~5）</param>
        public static void Coins10Lottery(int star)
        {
            JsonData prarms = new JsonData();
            prarms["cmd"] = "equip";
            // The ten-draw methods differ only in name; OnLottery maps both currencies to the
            // ten-item reward display.
            prarms["method"] = "coins10Lottery";
            prarms["star"] = star;
            HttpHelper.GetInstance().HttpReq(prarms, OnLottery);
            WaitingTips.Show(string.Empty);
        }


        /// <summary>
        /// cash抽装备
        /// </summary>
        /// <param name="star">星级（1~5）</param>
        public static void CashLottery(int star)
        {
            JsonData prarms = new JsonData();
            prarms["cmd"] = "equip";
            prarms["method"] = "cashLottery";
            prarms["star"] = star;
            HttpHelper.GetInstance().HttpReq(prarms, OnLottery);
            WaitingTips.Show(string.Empty);
        }


        /// <summary>
        /// cash抽10装备
        /// </summary>
        /// <param name="star">星级（1~5）</param>
        public static void Cash10Lottery(int star)
        {
            JsonData prarms = new JsonData();
            prarms["cmd"] = "equip";
            prarms["method"] = "cash10Lottery";
            prarms["star"] = star;
            HttpHelper.GetInstance().HttpReq(prarms, OnLottery);
            WaitingTips.Show(string.Empty);
        }


        /// <summary>
        /// 道具抽装备
        /// </summary>
        public static void OnceLotteryBuyQuan(int star)
        {
            // Unlike the four currency draws, a props draw is never charged locally: OnLottery
            // skips consumlist for propsLottery.
            JsonData prarms = new JsonData();
            prarms["cmd"] = "equip";
            prarms["method"] = "propsLottery";
            prarms["star"] = star;
            HttpHelper.GetInstance().HttpReq(prarms, OnLottery);
            WaitingTips.Show(string.Empty);
        }

        /// <summary>
        /// Set from body.index of the last successful draw reply and kept until the next one.
        /// </summary>
        public static int lotteryIndex;
        /// <summary>
        /// tableIndex, equipmentsid and amounts are parallel: position k in each describes the same
        /// drawn entry, with chips first and equipment groups after them.
        /// </summary>
        public static List<int> tableIndex;

        /// <summary>
        /// 抽到单个装备、碎片的结果
        /// </summary>
        public static List<int> equipmentsid;
        /// <summary>
        /// For chip entries this is the chip amount; for equipment groups it holds the group's amt
        /// field as read in OnLottery.
        /// </summary>
        public static List<int> amounts;

        /// <summary>
        /// Adds price as given to the named currency, so a spend must arrive negative: 500 coins
        /// with a price of -120 leaves 380. Any cost type other than coins or cash changes nothing
        /// but still raises Value_Update.
        /// </summary>
        public static void HandleBuySuccessfull(string costType, int price)
        {
            PlayerData data = InitData.instance.playerDatas;
            switch (costType)
            {
                case "coins":
                    data.coins += price;
                    break;
                case "cash":
                    InitData.instance.playerDatas.cash += price;
                    break;
            }
            EventManager.SendEvent("Value_Update", false);
        }

        /// <summary>
        /// Same update as HandleBuySuccessfull, used for sale income, whose tip is shown with a
        /// plus sign.
        /// </summary>
        public static void HandleSaleSuccessfull(string costType, int price)
        {
            PlayerData data = InitData.instance.playerDatas;
            switch (costType)
            {
                case "coins":
                    data.coins += price;
                    break;
                case "cash":
                    data.cash += price ;
                    break;
            }
            EventManager.SendEvent("Value_Update", false);
        }

        #region 请求装备后返回的数据处理

        //装备后返回的数据处理
        private static void OnPutOnEquip(string data)
        {
            // Hidden before any check, so the blocking tip clears even for empty or failed
            // replies.
            WaitingTips.Hide();
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            try
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(data);
                // Any ret other than 0 is ignored silently, leaving the model unchanged.
                int ret = int.Parse(jd["ret"].ToString());
                if (ret == 0)
                {
                    // body.equip is a two-level array of rows of slots; the column count is taken
                    // from the first row, so every row must be at least that long or the read
                    // throws.
                    int i0_count = jd["body"]["equip"].Count;
                    int i1_count = jd["body"]["equip"][0].Count;
                    int id, no, star = 0;
                    // The grid is built locally and assigned only after every cell is read, so a
                    // malformed reply leaves the current grid in place.
                    YYEquipment[,] equipments = new YYEquipment[i0_count, i1_count];

                    for (int i = 0; i < i0_count; i++)
                    {
                        for (int j = 0; j < i1_count; j++)
                        {
                            id = (int)jd["body"]["equip"][i][j]["id"];
                            no = (int)jd["body"]["equip"][i][j]["no"];
                            star = (int)jd["body"]["equip"][i][j]["sl"];
                            YYEquipment equipment = new YYEquipment(id, no, star);
                            equipments[i, j] = equipment;
                        }
                    }
                    // The grid is set before UpdataCharacter so that its refresh sees the new
                    // equipment.
                    YYCharacterModel.GetInstance().SetCharacterEquipments(equipments);
                    YYCharacterModel.GetInstance().UpdataCharacter();

                    // The bag is refetched after the grid is applied; its reply is handled by
                    // OnGetEquipBag.
                    GetEquipBag();
                }
            }
            catch (Exception e)
            {
                DebugCustom.LogError(e);
            }
        }

        //卸下装备返回数据处理
        private static void OnTakeOffEquip(string data)
        {
            // Same steps as OnPutOnEquip: the reply's full grid replaces the character's grid,
            // then the bag is refetched.
            WaitingTips.Hide();
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            try
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(data);
                int ret = int.Parse(jd["ret"].ToString());
                if (ret == 0)
                {
                    int i0_count = jd["body"]["equip"].Count;
                    int i1_count = jd["body"]["equip"][0].Count;
                    int id, no, star = 0;
                    YYEquipment[,] equipments = new YYEquipment[i0_count, i1_count];

                    for (int i = 0; i < i0_count; i++)
                    {
                        for (int j = 0; j < i1_count; j++)
                        {
                            id = (int)jd["body"]["equip"][i][j]["id"];
                            no = (int)jd["body"]["equip"][i][j]["no"];
                            star = (int)jd["body"]["equip"][i][j]["sl"];
                            YYEquipment equipment = new YYEquipment(id, no, star);
                            equipments[i, j] = equipment;
                        }
                    }
                    YYCharacterModel.GetInstance().SetCharacterEquipments(equipments);
                    YYCharacterModel.GetInstance().UpdataCharacter();

                    GetEquipBag();
                }
            }
            catch (Exception e)
            {
                DebugCustom.LogError(e);
            }
        }

        //升级装备返回数据处理
        private static void OnUpgradeEquip(string data)
        {
            
            // Logs the raw reply before the empty check, so empty replies are logged too.
            DebugCustom.Log("OnUpgradeEquip:" + data);           
            WaitingTips.Hide();
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            try
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(data);
                int ret = int.Parse(jd["ret"].ToString());
                if (ret == 0)
                {
                    // Only the first consumlist entry is used: its id names the currency and its
                    // count is the signed amount.
                    string costType = jd["consumlist"][0]["id"].ToString();
                    int price = int.Parse(jd["consumlist"][0]["count"].ToString());

                    if (costType.Equals("coins"))
                    {
                        // Math.Abs keeps the tip to a single minus sign whatever the count's sign;
                        // a count of -300 shows as the gold label followed by -300.
                        Tips.instance.ShowTips(MyText.gold + "-" + Math.Abs(price));
                    }
                    else
                    {
                        // Any currency id other than coins is labelled as cash here.
                        Tips.instance.ShowTips(MyText.cash + "-" + Math.Abs(price));
                    }

                    // Currency is charged before the grid is read, so a malformed equip section
                    // still leaves the charge applied.
                    HandleBuySuccessfull(costType, price);

                    int i0_count = jd["body"]["equip"].Count;
                    int i1_count = jd["body"]["equip"][0].Count;
                    int id, no, star = 0;
                    YYEquipment[,] equipments = new YYEquipment[i0_count, i1_count];

                    for (int i = 0; i < i0_count; i++)
                    {
                        for (int j = 0; j < i1_count; j++)
                        {
                            id = (int)jd["body"]["equip"][i][j]["id"];
                            no = (int)jd["body"]["equip"][i][j]["no"];
                            star = (int)jd["body"]["equip"][i][j]["sl"];
                            YYEquipment equipment = new YYEquipment(id, no, star);
                            equipments[i, j] = equipment;
                        }
                    }

                    YYCharacterModel.GetInstance().SetCharacterEquipments(equipments);
                    YYCharacterModel.GetInstance().UpdataCharacter();
                    GetEquipBag();
                }
            }
            catch (Exception e)
            {
                DebugCustom.LogError(e);
            }
        }

        //出售装备一键处理
        private static void OnSellEquip(string data)
        {
            WaitingTips.Hide();
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            try
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(data);
                int ret = int.Parse(jd["ret"].ToString());
                if (ret == 0)
                {
                    // The bag request is sent before the sale income is read, so it goes out even
                    // if the consumlist parse below throws.
                    GetEquipBag();
                    string costType = jd["consumlist"][0]["id"].ToString();
                    int price = int.Parse(jd["consumlist"][0]["count"].ToString());
                    if (costType.Equals("coins"))
                    {
                        // No Math.Abs here: the count is shown as received, after a plus sign.
                        Tips.instance.ShowTips(MyText.gold + "+" + price);
                    }
                    else
                    {
                        Tips.instance.ShowTips(MyText.cash + "+" + price);
                    }

                    HandleSaleSuccessfull(costType, price);
                    // Refreshes the sale panel only when a CharacterPanel is registered with the
                    // model.
                    YYCharacterModel.GetInstance().ResetSaleInfo();
                }
            }
            catch (Exception e)
            {
                DebugCustom.LogError(e);
            }
        }

        //账户装备数据处理
        private static void OnGetEquipBag(string data)
        {
            WaitingTips.Hide();
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            try
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(data);
                int ret = int.Parse(jd["ret"].ToString());

                if (ret == 0)
                {
                    // Items are collected into a new list that replaces the model's list in one
                    // step, so an exception mid-loop keeps the previous bag.
                    List<YYEquipment> equipments = new List<YYEquipment>();
                    int id, no;
                    int star = 0;
                    for (int i = 0; i < jd["body"].Count; i++)
                    {
                        // id is parsed from its text form, so both numeric and string ids are
                        // accepted.
                        id = int.Parse(jd["body"][i]["id"].ToString());
                        no = (int)jd["body"][i]["no"];
                        star = (int)jd["body"][i]["sl"];
                        GoodsItem item = GoodsItemUtils.GetItemById(id);
                        // Only goods of type 3 become YYEquipment; other entries in body are
                        // skipped.
                        if (item.type == 3)//装备
                        {
                            YYEquipment equipment = new YYEquipment(id, no, star);
                            equipments.Add(equipment);
                        }
                    }
                    YYCharacterModel.GetInstance().SetEquipments(equipments);
                    // UpdatePackage only redraws the UI, and does nothing when no panel is
                    // registered.
                    YYCharacterModel.GetInstance().UpdatePackage();
                }
            }
            catch (Exception e)
            {
                DebugCustom.LogError(e);
            }
        }

        //抽到装备、碎片的返回
        private static void OnLottery(string data)
        {
            // The raw reply is logged at error level before the empty check.
            DebugCustom.LogError("OnLottery:" + data);
            WaitingTips.Hide();
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            try
            {
                PlayerData _data = InitData.instance.playerDatas;
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(data);
                int ret = int.Parse(jd["ret"].ToString());
                if (ret == 0)
                {
                    // The three result lists are replaced only after index is read, so a reply
                    // without body.index leaves the previous draw's results in place.
                    lotteryIndex = (int)jd["body"]["index"];

                    equipmentsid = new List<int>();
                    tableIndex = new List<int>();
                    amounts = new List<int>();

                    int id, no;
                    int star = 0;
                    // Drawn pieces of type 3 are added straight to the live bag list returned by
                    // GetEquipments; no bag refetch follows a draw.
                    for (int i = 0; i < jd["body"]["eq"].Count; i++)
                    {
                        id = int.Parse(jd["body"]["eq"][i]["id"].ToString());
                        no = (int)jd["body"]["eq"][i]["no"];
                        star = (int)jd["body"]["eq"][i]["sl"];
                        GoodsItem item = GoodsItemUtils.GetItemById(id);
                        if (item.type == 3)//装备
                        {
                            YYEquipment equipment = new YYEquipment(id, no, star);
                            YYCharacterModel.GetInstance().GetEquipments().Add(equipment);
                        }
                    }

                    int amount;
                    int table;

                    for (int i = 0; i < jd["body"]["chip_grp"].Count; i++)
                    {
                        id = (int)jd["body"]["chip_grp"][i]["id"];
                        amount = (int)jd["body"]["chip_grp"][i]["amt"];
                        table = (int)jd["body"]["chip_grp"][i]["table"];
                        // Chips go to the player data through WeaponUtils.AddEuqip, not to the
                        // equipment bag.
                        WeaponUtils.AddEuqip(_data, id, amount);

                        equipmentsid.Add(id);
                        tableIndex.Add(table);
                        amounts.Add(amount);
                    }

                    // Equipment groups are only recorded in the result lists; the local bag is not
                    // changed for them here.
                    for (int i = 0; i < jd["body"]["eq_grp"].Count; i++)
                    {
                        id = int.Parse(jd["body"]["eq_grp"][i]["id"].ToString());
                        table = (int)jd["body"]["eq_grp"][i]["table"];
                        // The amt field is read into the variable named star and stored in amounts
                        // alongside the chip counts.
                        star = (int)jd["body"]["eq_grp"][i]["amt"];

                        equipmentsid.Add(id);
                        tableIndex.Add(table);
                        amounts.Add(star);
                    }

                    // Which animation plays depends on the method the server echoes back; a coin
                    // draw plays as the cash draw of the same count.
                    if ((string)jd["method"] == "cashLottery" || (string)jd["method"] == "coinsLottery")
                    {
                        ShowLottery.instance.startRoll();                        
                    }
                    else if ((string)jd["method"] == "cash10Lottery" || (string)jd["method"] == "coins10Lottery")
                    {
                        ShowLottery.instance.show10ItemReward();
                    }
                    else
                    {
                        // Any method other than the four currency draws, including propsLottery,
                        // ends here.
                        ShowLottery.instance.OnceLotteryBuyQuanResult();                        
                    }

                    // Every method except the props draw is charged; the signed count is added to
                    // the currency that consumlist names.
                    if ((string)jd["method"] != "propsLottery")
                    {
                        //更新攒币信息
                        string costType = jd["consumlist"][0]["id"].ToString();
                        // For example, a coinsLottery reply whose first consumlist entry has id
                        // coins and count -1000 shows the gold label followed by -1000 and lowers
                        // coins by 1000.
                        int costCount = int.Parse(jd["consumlist"][0]["count"].ToString());
                        Tips.instance.ShowTips((costType == "coins" ? MyText.gold : MyText.cash) + "-" + Math.Abs(costCount));
                        HandleBuySuccessfull(costType, costCount);
                    }

                    // Sent even for props draws, where no currency changed, so listeners still
                    // refresh after every successful draw.
                    EventManager.SendEvent("Value_Update", false);
                }
            }
            catch (Exception e)
            {
                DebugCustom.LogError(e);
            }
        }
        #endregion

    }

    
  
}
