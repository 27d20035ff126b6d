/*
 * UGUI variant of the result-panel wrapper. All four overrides have empty bodies, so neither
 * results nor buttons would respond if it were used.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fentedor.LotteryMoudle
{
    public class LotteryResultPanelComponentUGUI : LotteryResultPanelAbstract
    {
        public override void initPanelComponent(GameObject[] m_Obj_Lottery)
        {
        }

        public override void updatePanelData(Dictionary<int, int> lotteryResluts)
        {
        }

        public override void updatePanelData(List<int> lotteryResluts)
        {
        }

        public override void initData()
        {
        }
    }
}
