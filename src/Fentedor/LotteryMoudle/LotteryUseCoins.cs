/*
 * Coin draw strategy: a weighted random pick from LotteryItem pools, with amounts summed by item
 * id. A multi-draw takes its first pick from the SpecialGroup pool and the other LotteryTimes - 1
 * picks from Group, so ten draws give one special and nine normal picks. A single draw uses Group
 * only. A pool id missing from the dictionary throws KeyNotFoundException.
 */
using System;

namespace Fentedor.LotteryMoudle
{
    using System.Collections.Generic;
    using UnityEngine;

    public class LotteryUseCoins : ILotteryStrategy<Dictionary<int, int>>
    {
        public Dictionary<int, int> getLotteryResult(Dictionary<int, List<LotteryItem>> lotteryItemDic, LotteryConfigData lotteryConigData)
        {
            Debug.Log("抽奖-----");
            Dictionary<int, int> resultDic = new Dictionary<int, int>();
            List<LotteryItem> lotteryList = null;
            List<int> range = null;
            //如果是多抽，第一次选择特殊池
            if (lotteryConigData.LotteryTimes>1)
            {
                lotteryList = lotteryItemDic[lotteryConigData.SpecialGroup];
            }
            else
            {
                lotteryList = lotteryItemDic[lotteryConigData.Group];
            }
            
            
            // The range list is built once per pool and reused for every pick from that pool.
            range = getRange(lotteryList);
            getOnceLotteryData(resultDic, lotteryList, range);

            if (lotteryConigData.LotteryTimes > 1)
            {
                lotteryList = lotteryItemDic[lotteryConigData.Group];
                range = getRange(lotteryList);

                for (int i = 0; i < lotteryConigData.LotteryTimes-1; i++)
                {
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
        private void getOnceLotteryData(Dictionary<int,int> resultDic, List<LotteryItem> lotteryList,List<int> range)
        {
            LotteryItem dropItem = DropOnce(lotteryList, range);
            if (dropItem != null)
            {
                // ItemId must be a decimal integer string; otherwise int.Parse throws
                // FormatException and the whole draw fails.
                int itemId = int.Parse(dropItem.ItemId);
                int number = dropItem.Number;

                if (resultDic.ContainsKey(itemId))
                {
                    // Repeated items add up: two picks of item 1001 with number 2 leave 1001
                    // mapped to 4.
                    resultDic[itemId] = number + resultDic[itemId];
                }
                else
                {
                    resultDic.Add(itemId, number);
                }

            }
            else
            {
                Debug.LogError(LotteryMoudleDefins.GetMoudleAndClassName(GetType())+"->抽奖出现错误!");
            }
        }

        /// <summary>
        /// 得到权限区间（该权重区间与列表是一一对应的）
        /// </summary>
        /// <param name="lotteryList">具体的抽奖列表</param>
        /// <returns></returns>
        List<int> getRange(List<LotteryItem> lotteryList)
        {
            // Running totals of the weights: weights 5, 3 and 2 give ranges 5, 8 and 10. Each
            // upper bound is an entry's weight plus all the weights before it.
            List<int> range = new List<int>();
            int totalWeight = 0;
            for (int i = 0; i < lotteryList.Count; i++)
            {
                totalWeight += lotteryList[i].Weight;
                range.Add(totalWeight);
            }
            return range;
        }

        LotteryItem DropOnce(List<LotteryItem> lotteryList, List<int> range)
        {
            LotteryItem item= null;
            // Unity's integer Random.Range excludes the maximum, so with the ranges above r lies
            // in 0..9. r 0-4 picks the first item, 5-7 the second and 8-9 the third, matching
            // weights 5:3:2. A zero-weight item repeats the previous bound and is never chosen. If
            // all weights are 0, Range(0, 0) returns 0, null comes back and an error is logged; an
            // empty pool throws on range[-1].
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
