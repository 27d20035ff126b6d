/*
 * Builds the item pools for LotteryService by grouping lottery_group_config rows into lists by
 * groupId, keeping file order. The order matters because the strategies' cumulative weight ranges
 * line up with list positions. For rows a (group 1), b (group 2) and c (group 1), the result is
 * {1: [a, c], 2: [b]}.
 */
using System;

namespace Fentedor.LotteryMoudle
{
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using LitJson;
    using UnityEngine;

    public class LotteryServiceDataTool : IDataGetStrategy<Dictionary<int, List<LotteryItem>>>
    {
        public Dictionary<int, List<LotteryItem>> GetFileData(string path)
        {
            LotterItemList loadData = null;

                loadData = loadData = JsonReadUtils.getObjectByJson<LotterItemList>(path);


            Dictionary<int, List<LotteryItem>> lotteryItemDic = null;
            try
            {
                if (loadData != null)
                {
                    lotteryItemDic = new Dictionary<int, List<LotteryItem>>();
                    foreach (var item in loadData.lotterItemList)
                    {
                        int groupId = item.groupId;
                        // The first row of a group creates its list, and later rows of that group
                        // append to it.
                        if (lotteryItemDic.ContainsKey(groupId))
                        {
                            lotteryItemDic[groupId].Add(item);
                        }
                        else
                        {
                            List<LotteryItem> itemGroup = new List<LotteryItem>();
                            lotteryItemDic.Add(groupId, itemGroup);
                            lotteryItemDic[groupId].Add(item);
                        }
                    }
                }
                else
                {
                    // A null load is logged and null is returned, so later draws fail on the
                    // missing pools.
                    Debug.LogError("路径：" + path + "json数据获取失败！");
                }
            }
            catch (Exception)
            {
                // A null lotterItemList or any failure while grouping ends here, and the original
                // exception is dropped.
                throw new Exception("得到的抽奖抽奖服务json数据装入字典出现异常");
            }
            return lotteryItemDic;
        }
    }
}
