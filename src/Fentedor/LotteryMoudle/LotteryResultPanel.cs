/*
 * Drives the lottery result panel. On Awake it builds an NGUI wrapper over objects tagged
 * "UI/LotteryResultPanle", subscribes to the wrapper's Sure and open events, and re-raises them as
 * CloseButton and OpenResultPanel. It then publishes itself as the static Instance. Both
 * setPanelData overloads pass results straight to the wrapper. OnEnter and OnExit hide or show the
 * panel by scaling it rather than deactivating it.
 */
namespace Fentedor.LotteryMoudle
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;

    public class LotteryResultPanel : BasePanel
    {
        private LotteryResultPanelAbstract lotteryResultPanleComponent;

        public UnityAction CloseButton;
        public UnityAction OpenResultPanel;

        public LotteryResultPanelAbstract LotteryResutPanlComponents
        {
            get
            {
                return lotteryResultPanleComponent;
            }
        }

        /// <summary>
        /// Set at the end of awake. If several result panels wake, the last one to do so is kept.
        /// </summary>
        public static LotteryResultPanel Instance { get; private set; }

        protected override void awake()
        {
            base.awake();
            // The wrapper's widgets must be bound before initData, which attaches the Sure button
            // listener.
            initPanelComponent();
            initPanelComponentData();
            // Assigned only after setup, so Instance never refers to a panel without a wrapper.
            Instance = this;
        }

        //将结果面板组件赋值
        private void initPanelComponent()
        {
            if (lotteryResultPanleComponent == null)
            {
                lotteryResultPanleComponent = new LotteryResultPanelComponentNGUI();
            }
            GameObject[] m_Obj_Lottery = GameObject.FindGameObjectsWithTag("UI/LotteryResultPanle");

            if (null != m_Obj_Lottery)
            {
                LotteryResutPanlComponents.initPanelComponent(m_Obj_Lottery);
            }
            else
            {
                Debug.LogError(LotteryMoudleDefins.GetMoudleAndClassName(GetType()) + "->抽奖结果面板组件获取失败！");
            }
        }

        private void initPanelComponentData()
        {
            // These subscriptions come before initData so the wrapper's events already have this
            // panel as a handler when clicks and openings start.
            lotteryResultPanleComponent.SureButton += CloseButtonOnClick;
            lotteryResultPanleComponent.openPanel += OpenResultPanelOnActivity;
            lotteryResultPanleComponent.initData();
        }

        private void CloseButtonOnClick()
        {
            if (CloseButton != null)
                CloseButton();
        }

        private void OpenResultPanelOnActivity()
        {
            if (OpenResultPanel != null)
                OpenResultPanel();
        }

        public void setPanelData(Dictionary<int, int> lotteryResluts)
        {
            lotteryResultPanleComponent.updatePanelData(lotteryResluts);
        }

        public void setPanelData(List<int> lotteryResluts)
        {
            lotteryResultPanleComponent.updatePanelData(lotteryResluts);
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // The panel appears through scale rather than SetActive, so its GameObject stays
            // active throughout.
            this.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnResume()
        {
            base.OnResume();
        }
        
        public override void OnExit()
        {
            base.OnExit();
            // Zero scale hides the panel while it stays active.
            this.transform.localScale = Vector3.zero;
        }
    }
}
