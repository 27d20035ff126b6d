/*
 * Loads lottery panel rows with JsonReadUtils and indexes them by equipStarts. A null load returns
 * null. A duplicate equipStarts or a null row list throws inside the loop and is rethrown as a
 * generic Exception without the original, so the message does not say which row failed.
 */
using System;

namespace Fentedor.LotteryMoudle
{
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using LitJson;

    public class LotteryPanlDataFormJson : IDataGetStrategy<Dictionary<int, LotteryPanleJsonData>>
    {
        public Dictionary<int, LotteryPanleJsonData> GetFileData(string path)
        {
            LotteryPanleJsonDataList loadData = JsonReadUtils.getObjectByJson<LotteryPanleJsonDataList>(path);
            Dictionary<int, LotteryPanleJsonData> lotteryPanleJsonDataDic = null;
            try
            {
                if (loadData != null)
                {
                    lotteryPanleJsonDataDic = new Dictionary<int, LotteryPanleJsonData>();
                    foreach (var panleJsonData in loadData.lotteryPanleJsonDataList)
                    {
                        // Add, unlike the indexer, rejects a second row with the same star level.
                        lotteryPanleJsonDataDic.Add(panleJsonData.equipStarts, panleJsonData);
                    }
                }
            }
            catch (Exception)
            {
                throw new Exception("将得到的抽奖面板json数据装入字典出现异常");
            }
        

            return lotteryPanleJsonDataDic;
        }
    }
}
