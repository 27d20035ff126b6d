/*
 * Groups lottery_group_config rows into per-groupId lists, as LotteryServiceDataTool does, and
 * also logs the row count. Rows with groupId 2, 5, 2 give keys 2 and 5, with list 2 holding its
 * two rows in file order. A failure while grouping is rethrown as a generic Exception.
 */
using System;

namespace Fentedor.LotteryMoudle
{
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using LitJson;
    using UnityEngine;

    public class LotteryServiceGetDataFormJson : IDataGetStrategy<Dictionary<int, List<LotteryItem>>>
    {
        public Dictionary<int, List<LotteryItem>> GetFileData(string path)
        {
            LotterItemList loadData = JsonReadUtils.getObjectByJson<LotterItemList>(path);
            Debug.Log("--数据--：" + loadData.lotterItemList.Count);
            Dictionary<int, List<LotteryItem>> lotteryItemDic = null;
            try
            {
                if (loadData != null)
                {
                    lotteryItemDic = new Dictionary<int, List<LotteryItem>>();
                    foreach (var item in loadData.lotterItemList)
                    {
                        // Items keep their file order inside each list, which the strategies'
                        // weight ranges rely on.
                        int groupId = item.groupId;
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
                    Debug.LogError("路径：" + path + "json数据获取失败！");
                }
            }
            catch (Exception)
            {
                throw new Exception("得到的抽奖抽奖服务json数据装入字典出现异常");
            }
            return lotteryItemDic;
        }
    }
}
