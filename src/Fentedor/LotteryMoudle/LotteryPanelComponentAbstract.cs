/*
 * Base contract for the lottery panel's view logic. Subclasses build their UI from GameObjects,
 * show the data for one star level and display tips. They raise these UnityAction fields when the
 * user picks a star level, asks for one of the four draws or closes the panel. Each field stays
 * null until a listener adds itself, so raising one needs a null check.
 */
namespace Fentedor.LotteryMoudle
{
    using UnityEngine;
    using UnityEngine.Events;

    public abstract class LotteryPanelComponentAbstract
    {
        //选择星级装备的点击事件回调
        public UnityAction<int> SelectStartEquip;
        //抽奖事件回调
        public UnityAction Lottery1TimesUseCoins;
        public UnityAction Lottery10TimesUseCoins;
        public UnityAction Lottery1TimesUseDiamond;
        public UnityAction Lottery10TimesUseDiamond;
        //关闭面板的回调
        public UnityAction CloseButton;
        /// <summary>
        /// 初始化数据信息
        /// </summary>
        public abstract void initData();
        /// <summary>
        /// 初始化面板组件
        /// </summary>
        public abstract void initPanelComponent(GameObject[] m_Obj_Lottery);

        /// <summary>
        /// 更新组件
        /// </summary>
        /// <param name="currentSelectStartEquipData"></param>
        public abstract void updateComponent(LotteryPanleJsonData currentSelectStartEquipData);

        /// <summary>
        /// 显示提示
        /// </summary>
        /// <param name="message"></param>
        public abstract void ShowTips(string message);
    }
}
