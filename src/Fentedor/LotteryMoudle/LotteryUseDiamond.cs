/*
 * Diamond draw strategy using the same steps as the coin one. It builds cumulative weight ranges
 * per pool and draws a uniform integer below the total weight; the first range above that number
 * decides the item. When LotteryTimes is above 1, the first pick comes from SpecialGroup and the
 * rest from Group. Amounts of repeated items are summed under the parsed item id.
 */
using System;

namespace Fentedor.LotteryMoudle
{
    using System.Collections.Generic;
    using UnityEngine;

    public class LotteryUseDiamond : ILotteryStrategy<Dictionary<int, int>>
    {
        public Dictionary<int, int> getLotteryResult(Dictionary<int, List<LotteryItem>> lotteryItemDic, LotteryConfigData lotteryConigData)
        {
            Dictionary<int, int> resultDic = new Dictionary<int, int>();
            List<LotteryItem> lotteryList = null;
            List<int> range = null;
            // For LotteryTimes of 1, 0 or less, only the else branch runs: one pick from Group,
            // with the loop below skipped.
            if (lotteryConigData.LotteryTimes > 1)
            {
                lotteryList = lotteryItemDic[lotteryConigData.SpecialGroup];
                Debug.Log("lotteryConigData.SpecialGroup---->" + lotteryConigData.SpecialGroup);
            }
            else
            {
                lotteryList = lotteryItemDic[lotteryConigData.Group];
            }


            range = getRange(lotteryList);
            getOnceLotteryData(resultDic, lotteryList, range);

            if (lotteryConigData.LotteryTimes > 1)
            {
                lotteryList = lotteryItemDic[lotteryConigData.Group];
                range = getRange(lotteryList);

                // The loop runs LotteryTimes - 1 times, so ten draws add nine picks from Group
                // after the special one.
                for (int i = 0; i < lotteryConigData.LotteryTimes - 1; i++)
                {
                    Debug.Log("lotteryConigData.SpecialGroup---->" + lotteryConigData.Group);
                    getOnceLotteryData(resultDic, lotteryList, range);
                }
            }
            return resultDic;
        }

        /// <summary>
        /// 单词抽奖
        /// </summary>
        /// <param name="resultDic">存储结果字典</param>
        /// <param name="lotteryList">当前的抽奖列表</param>
        /// <param name="range">权重区间</param>
        private void getOnceLotteryData(Dictionary<int, int> resultDic, List<LotteryItem> lotteryList, List<int> range)
        {
            LotteryItem dropItem = DropOnce(lotteryList, range);
            if (dropItem != null)
            {
                // ItemId is parsed on every pick; a non-numeric id throws FormatException out of
                // getLotteryResult.
                int itemId = int.Parse(dropItem.ItemId);
                int number = dropItem.Number;

                if (resultDic.ContainsKey(itemId))
                {
                    // Item 2001 with number 1 drawn three times ends at 3.
                    resultDic[itemId] = number + resultDic[itemId];
                }
                else
                {
                    resultDic.Add(itemId, number);
                }

            }
            else
            {
                Debug.LogError(LotteryMoudleDefins.GetMoudleAndClassName(GetType()) + "->抽奖出现错误!");
            }
        }

        /// <summary>
        /// 得到权限区间（该权重区间与列表是一一对应的）
        /// </summary>
        /// <param name="lotteryList">具体的抽奖列表</param>
        /// <returns></returns>
        List<int> getRange(List<LotteryItem> lotteryList)
        {
            List<int> range = new List<int>();
            int totalWeight = 0;
            // Weights 1, 0 and 4 give ranges 1, 1 and 5; the middle item's range is empty, so it
            // can never be drawn.
            for (int i = 0; i < lotteryList.Count; i++)
            {
                totalWeight += lotteryList[i].Weight;
                range.Add(totalWeight);
            }
            return range;
        }

        LotteryItem DropOnce(List<LotteryItem> lotteryList, List<int> range)
        {
            LotteryItem item = null;
            // r runs from 0 to total - 1: with ranges 1, 1 and 5, r 0 picks the first item and r
            // 1-4 the third. A total of 0 yields r 0, nothing matches, and null makes the caller
            // log an error.
            int r = UnityEngine.Random.Range(0, range[range.Count - 1]);
            for (int i = 0; i < range.Count; i++)
            {
                if (r < range[i])
                {
                    item = lotteryList[i];
                    break;
                }
            }
            return item;
        }
    }
}
