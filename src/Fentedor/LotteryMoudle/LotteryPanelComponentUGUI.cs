/*
 * UGUI variant of the lottery panel wrapper. All four overrides have empty bodies, so with it,
 * setup, data updates and tips would have no visible effect.
 */
namespace Fentedor.LotteryMoudle
{
    using UnityEngine;

    public class LotteryPanelComponentUGUI : LotteryPanelComponentAbstract
    {
        public override void initData()
        {
        }

        public override void initPanelComponent(GameObject[] m_Obj_Lottery)
        {
        }

        public override void updateComponent(LotteryPanleJsonData currentSelectStartEquipData)
        {
        }

        public override void ShowTips(string message)
        {
        }
    }
}
