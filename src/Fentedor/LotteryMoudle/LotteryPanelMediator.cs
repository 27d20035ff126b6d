/*
 * PureMVC mediator for the lottery panel. The constructor subscribes handlers to the view's
 * callbacks, and OnRegister then fetches LotteryPanelDataProxy, so that proxy must be registered
 * before this mediator. Each draw handler uses the selected toggle index as the star-level key and
 * compares the balance from InitData with that level's cost. It then either opens the top-up flow
 * through TestClick or hands the draw to EquipmentHelper. Toggle changes go out as
 * SELECT_START_EQUIP and come back through HandleNotification to refresh the view.
 */
using System;
using System.Collections.Generic;
using Fentedor.Equipment;
using PureMVC.Interfaces;

namespace Fentedor.LotteryMoudle
{
    using PureMVC.Patterns;
    using UnityEngine;

    public class LotteryPanelMediator : Mediator, IMediator
    {
        public new const string NAME = "LotteryPanelMediator";

        /// <summary>
        /// Null when RetrieveProxy finds nothing under that NAME, or finds another type; any draw
        /// click would then throw.
        /// </summary>
        private LotteryPanelDataProxy lotteryPanelDataProxy;
        //Diamond抽奖功能开关
        private bool DiamondLotteryisOpen = true;
        private static Dictionary<string, int> mq;

        public LotteryPanelMediator(LotteryPanel viewComponent) : base(NAME, viewComponent)
        {
            View.SelectStartEquip += Toogle_OnSelectStartEquip;
            View.Lottery1TimesUseCoins += Button_Lottery1TimesUseCoinsOnClick;
            View.Lottery10TimesUseCoins += Button_Lottery10TimesUseCoinsOnClick;
            View.Lottery1TimesUseDiamond += Button_Lottery1TimesUseDiamondOnClick;
            View.Lottery10TimesUseDiamond += Button_Lottery10TimesUseDiamondOnClick;
            View.CloseButton += Button_CloseOnClick;
        }

        private LotteryPanel View
        {
            get { return (LotteryPanel)ViewComponent; }
        }

        #region 核心交互
        /// <summary>
        /// Sending a notification instead of updating the view directly lets any other interested
        /// mediator react as well.
        /// </summary>
        private void Toogle_OnSelectStartEquip(int index)
        {
            SendNotification(EventsEnum.SELECT_START_EQUIP, index);
        }

        /// <summary>
        /// 金币1次抽奖按钮点击事件
        /// </summary>
        private void Button_Lottery1TimesUseCoinsOnClick()
        {
            // The index is a dictionary key, so it must equal an equipStarts value from the
            // config, or the lookup throws KeyNotFoundException.
            int currentStartEquip = View.currentSelectToggleIndex;
            //获取当前得到的金兑换数
            int currentCoinsNumber = InitData.instance.GetCurrentCoins();
            //获取当前t套装级别所需要的金币
            int CoinsNumber = lotteryPanelDataProxy.lotteryPanelDataDic[currentStartEquip].coinsNumber1Times;
            // A balance equal to the cost is enough. With 100 coins and a cost of 100 the draw
            // goes ahead, while with 90 the top-up flow opens and no draw starts.
            if (currentCoinsNumber < CoinsNumber)
            {
                TestClick.instance.OnGoldAddPressed();
                return;
            }
            EquipmentHelper.CoinsLottery(currentStartEquip);
           
        }

        /// <summary>
        /// Same check as the single coin draw, but against the configured ten-draw price.
        /// </summary>
        private void Button_Lottery10TimesUseCoinsOnClick()
        {
            int currentStartEquip = View.currentSelectToggleIndex;
            int currentCoinsNumber = InitData.instance.GetCurrentCoins();//获取此时spend前的Coins
            int CoinsNumber = lotteryPanelDataProxy.lotteryPanelDataDic[currentStartEquip].coinsNumber10Times;//这是实际spend值
            if (currentCoinsNumber < CoinsNumber)
            {
                TestClick.instance.OnGoldAddPressed();
                return;
            }
            EquipmentHelper.Coins10Lottery(currentStartEquip);
        }

        private void Button_Lottery1TimesUseDiamondOnClick()
        {
            int currentStartEquip = View.currentSelectToggleIndex;
            // The diamond balance comes from GetCurrentCash, and a shortfall opens the diamond
            // top-up instead of the gold one.
            int currentDiamondNumber = InitData.instance.GetCurrentCash();//获取此时Diamonds
            int DiamondNumber = lotteryPanelDataProxy.lotteryPanelDataDic[currentStartEquip].diamondNumber1Times;//这是实际spend值
            if (currentDiamondNumber < DiamondNumber)
            {
                TestClick.instance.OnDiamondAddPressed();
                return;
            }
            EquipmentHelper.CashLottery(currentStartEquip);
        }

        private void Button_Lottery10TimesUseDiamondOnClick()
        {
            int currentStartEquip = View.currentSelectToggleIndex;
            int currentDiamondNumber = InitData.instance.GetCurrentCash();
            int DiamondNumber = lotteryPanelDataProxy.lotteryPanelDataDic[currentStartEquip].diamondNumber10Times;
            if (currentDiamondNumber < DiamondNumber)
            {
                TestClick.instance.OnDiamondAddPressed();
                return;
            }
            EquipmentHelper.Cash10Lottery(currentStartEquip);
        }
        #endregion

        /// <summary>
        /// 关闭面板请求
        /// </summary>
        private void Button_CloseOnClick()
        {
            
            // CLOSE_PANEL is not among this mediator's interests, so another listener handles the
            // close.
            SendNotification(EventsEnum.CLOSE_PANEL);

        }

        public override void OnRegister()
        {
            base.OnRegister();
            lotteryPanelDataProxy = Facade.RetrieveProxy(LotteryPanelDataProxy.NAME) as LotteryPanelDataProxy;
        }

        /// <summary>
        /// 监听PureMVC命令通知
        /// </summary>
        /// <returns></returns>
        public override IList<string> ListNotificationInterests()
        {
            // Only names added here reach HandleNotification.
            IList<string> interests = new List<string>();
            interests.Add(EventsEnum.SELECT_START_EQUIP);

            return interests;
        }

        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case EventsEnum.SELECT_START_EQUIP:
                    // Unboxing needs a boxed int body, as Toogle_OnSelectStartEquip sends; a null
                    // or other type throws.
                    int temp = (Int32)notification.Body;
                    View.currentSelectStartEquipData = lotteryPanelDataProxy.lotteryPanelDataDic[temp];
                    View.updatePanelData();


                    break;
                default:
                    break;
            }
        }


    }
}
