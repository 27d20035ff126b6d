/*
 * PureMVC proxy that keeps the per-star-level panel settings in Data, as a dictionary keyed by
 * equipStarts. The data is loaded from lottery_panel_config through DataGetTools. Its coin and
 * diamond descriptions are then swapped from language keys to text through Language.getString, and
 * LotteryPanelMediator reads the draw costs from it.
 */
namespace Fentedor.LotteryMoudle
{
    using System.Collections.Generic;
    using PureMVC.Interfaces;
    using PureMVC.Patterns;
    using UnityEngine;


    public class LotteryPanelDataProxy : Proxy, IProxy
    {
        public new const string NAME = "LotteryPanelDataProxy";

        public Dictionary<int, LotteryPanleJsonData> lotteryPanelDataDic
        {
            get { return (Dictionary<int, LotteryPanleJsonData>)Data; }
            private set { Data = value; }
        }

        public LotteryPanelDataProxy(Dictionary<int, LotteryPanleJsonData> lotteryPanelDataDic) : base(NAME, lotteryPanelDataDic)
        {

        }

        /// <summary>
        /// The base first gets an empty dictionary; the loaded one then replaces Data, and a null
        /// load makes the loop below throw.
        /// </summary>
        public LotteryPanelDataProxy() : base(NAME, new Dictionary<int, LotteryPanleJsonData>())
        {
            DataGetTools<Dictionary<int, LotteryPanleJsonData>> dataTool = new DataGetTools<Dictionary<int, LotteryPanleJsonData>>(EDataGetType.LotteryPanlDataTool);
            lotteryPanelDataDic = dataTool.GetData("lottery_panel_config");
            //将key对应的具体语言替换进去
            foreach (var item in lotteryPanelDataDic.Keys)
            {
                // Only fields of the stored objects change, not the dictionary itself, so
                // assigning while walking Keys does not throw.
                lotteryPanelDataDic[item].lotteryDescriptUseCoins = Language.getString(lotteryPanelDataDic[item].lotteryDescriptUseCoins);
                lotteryPanelDataDic[item].lotteryDescriptUseDiamond = Language.getString(lotteryPanelDataDic[item].lotteryDescriptUseDiamond);
            }
        }
    }
}
