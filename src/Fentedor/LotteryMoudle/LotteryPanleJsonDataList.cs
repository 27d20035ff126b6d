/*
 * Root object of the lottery_panel_config JSON, holding one LotteryPanleJsonData per row.
 */
namespace Fentedor.LotteryMoudle
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class LotteryPanleJsonDataList
    {
        public List<LotteryPanleJsonData> lotteryPanleJsonDataList;
    }
}
