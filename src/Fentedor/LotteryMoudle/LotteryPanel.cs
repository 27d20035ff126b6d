/*
 * Drives the lottery panel. On Start it builds an NGUI component wrapper over every object tagged
 * "UI/LotteryPanle", subscribes to the wrapper's six events, and re-raises them through its own
 * public UnityActions for outside listeners. A toggle selection is first stored in
 * currentSelectToggleIndex and then forwarded. updatePanelData pushes currentSelectStartEquipData
 * into the wrapper's labels. OnEnter and OnExit show and hide the panel by activating and
 * deactivating its GameObject.
 */
namespace Fentedor.LotteryMoudle
{
    using UnityEngine.Events;
    using UnityEngine;

    public class LotteryPanel : BasePanel
    {
        /// <summary>
        /// Wrapper that owns the concrete UI widgets. It is created in initPanelComponent and stays
        /// null until Start has run.
        /// </summary>
        private LotteryPanelComponentAbstract lotteryPanelComponents;

        /// <summary>
        /// Holds 0 until the first selection arrives, then the 1-based index the wrapper reports (1
        /// to 5).
        /// </summary>
        public int currentSelectToggleIndex = 0;        //当前被选中的Toggle
        public LotteryPanleJsonData currentSelectStartEquipData;//当前被选中起始英雄对应的数据
        public GameObject[] thisgameobject;     //面板中的UI对象组件列表

        public UnityAction<int> SelectStartEquip;
        public UnityAction Lottery1TimesUseCoins;
        public UnityAction Lottery10TimesUseCoins;
        public UnityAction Lottery1TimesUseDiamond;
        public UnityAction Lottery10TimesUseDiamond;
        public UnityAction CloseButton;

        protected override void start()
        {
            base.awake();
            // The widgets must be found first, because initData registers click listeners on them
            // and checks the first toggle.
            initPanelComponent();
            initPanelComponentData();
        }

        private void initPanelComponentData()
        {
            // These subscriptions must come before initData, because initData selects the first
            // toggle at once and raises SelectStartEquip(1) during setup.
            lotteryPanelComponents.SelectStartEquip += getToggleListtenerByIndex;
            lotteryPanelComponents.Lottery1TimesUseCoins += Lottery1TimesUseCoinsOnClick;
            lotteryPanelComponents.Lottery10TimesUseCoins += Lottery10TimesUseCoinsOnClick;
            lotteryPanelComponents.Lottery1TimesUseDiamond += Lottery1TimesUseDiamondOnClick;
            lotteryPanelComponents.Lottery10TimesUseDiamond += Lottery10TimesUseDiamondOnClick;
            lotteryPanelComponents.CloseButton += CloseButtonOnClick;
            // A listener added to this panel's own SelectStartEquip after this point misses that
            // first selection, though currentSelectToggleIndex still records it.
            lotteryPanelComponents.initData();
        }

        /// <summary>
        /// Each of these relays only invokes its public action when something has subscribed, so a
        /// click with no listener does nothing.
        /// </summary>
        private void Lottery1TimesUseCoinsOnClick()
        {
            if (Lottery1TimesUseCoins != null)
                Lottery1TimesUseCoins();
        }

        private void Lottery10TimesUseCoinsOnClick()
        {
            if (Lottery10TimesUseCoins != null)
                Lottery10TimesUseCoins();
        }

        private void Lottery1TimesUseDiamondOnClick()
        {
            if (Lottery1TimesUseDiamond != null)
                Lottery1TimesUseDiamond();
        }

        private void Lottery10TimesUseDiamondOnClick()
        {
            if (Lottery10TimesUseDiamond != null)
                Lottery10TimesUseDiamond();
        }

        private void CloseButtonOnClick()
        {
            if (CloseButton != null)
                CloseButton();
        }
        
        /// <summary>
        /// The index is 1-based, so checking the third toggle gives index 3. It is stored before
        /// listeners are notified, so they can read currentSelectToggleIndex.
        /// </summary>
        private void getToggleListtenerByIndex(int index)
        {
            currentSelectToggleIndex = index;
            if (SelectStartEquip != null)
                SelectStartEquip(index);
        }


        public void updatePanelData()
        {
            // Does nothing until a listener has assigned currentSelectStartEquipData.
            if (currentSelectStartEquipData != null)
            {
                lotteryPanelComponents.updateComponent(currentSelectStartEquipData);
            }
        }

        private void initPanelComponent()
        {
            if (lotteryPanelComponents == null)
            {
                // Only the NGUI wrapper is chosen here. A wrapper that already exists is reused.
                lotteryPanelComponents = new LotteryPanelComponentNGUI();
            }
            // Unity returns only active objects with this tag. With no matches the array is empty
            // and the wrapper binds nothing.
            GameObject[] m_Obj_Lottery = GameObject.FindGameObjectsWithTag("UI/LotteryPanle");
            lotteryPanelComponents.initPanelComponent(m_Obj_Lottery);

            thisgameobject = m_Obj_Lottery;

        }

        public void showTips(string message)
        {
            lotteryPanelComponents.ShowTips(message);
        }

        //打开面板时
        public override void OnEnter()
        {
            base.OnEnter();
            // If the panel started inactive, activating it here also lets Unity run Start, and
            // with it the wrapper setup, the first time the panel is entered.
            this.gameObject.SetActive(true);
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        //关闭时
        public override void OnExit()
        {
            base.OnExit();
            // Deactivating hides the panel. Start does not run again when it is next entered, so
            // the setup happens only once.
            this.gameObject.SetActive(false);
        }
    }
}
