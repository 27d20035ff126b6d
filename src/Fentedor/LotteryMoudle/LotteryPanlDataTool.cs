/*
 * Strategy that DataGetTools builds for EDataGetType.LotteryPanlDataTool, which
 * LotteryPanelDataProxy uses. It reads lottery_panel_config rows and indexes them by equipStarts,
 * so rows for star levels 1 and 3 give a dictionary with keys 1 and 3.
 */
using System;

namespace Fentedor.LotteryMoudle
{
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using LitJson;

    public class LotteryPanlDataTool : IDataGetStrategy<Dictionary<int, LotteryPanleJsonData>>
    {
        public Dictionary<int, LotteryPanleJsonData> GetFileData(string path)
        {
            LotteryPanleJsonDataList loadData = null;
            loadData = JsonReadUtils.getObjectByJson<LotteryPanleJsonDataList>(path);
            Dictionary<int, LotteryPanleJsonData> lotteryPanleJsonDataDic = null;
            try
            {
                // A null load returns null without logging; the caller then fails on it.
                if (loadData != null)
                {
                    lotteryPanleJsonDataDic = new Dictionary<int, LotteryPanleJsonData>();
                    foreach (var panleJsonData in loadData.lotteryPanleJsonDataList)
                    {
                        lotteryPanleJsonDataDic.Add(panleJsonData.equipStarts, panleJsonData);
                    }
                }
            }
            catch (Exception)
            {
                // Duplicate equipStarts keys and a missing row list both end here, and the
                // original exception and its detail are dropped.
                throw new Exception("将得到的抽奖面板json数据装入字典出现异常");
            }



            return lotteryPanleJsonDataDic;
        }
    }
}
