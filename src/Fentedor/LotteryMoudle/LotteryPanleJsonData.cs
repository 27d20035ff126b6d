/*
 * One row of lottery_panel_config per star level. equipStarts is the dictionary key,
 * LotteryPanelDataProxy replaces the two descriptions' language keys with text, and
 * LotteryPanelMediator reads the cost fields.
 */
using System;

namespace Fentedor.LotteryMoudle
{
    [Serializable]
    public class LotteryPanleJsonData
    {
        public int equipStarts;
        public string lotteryDescriptUseCoins;
        public int coinsNumber1Times;
        public int coinsNumber10Times;
        public string lotteryDescriptUseDiamond;
        public int diamondNumber1Times;
        public int diamondNumber10Times;

        public int coinsGroup;
        public int coins10Group;
        public int diamondGroup;
        public int diamond10Group;
        public int specialcoinsGroup;
        public int specialdiamondGroup;

        public int ticket_cost_goodsid;
        public int ticket_num;
    }
}
