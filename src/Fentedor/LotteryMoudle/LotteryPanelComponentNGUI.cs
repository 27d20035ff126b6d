/*
 * NGUI implementation of the lottery panel wrapper. initPanelComponent sorts the tagged objects by
 * exact name into widget fields. initData then wires NGUI click listeners to the inherited
 * UnityAction events and selects the first toggle. updateComponent writes one entry's coin and
 * diamond descriptions and draw costs into labels, and ShowTips hands a message to the FlyText
 * widget. LotteryPanel subscribes to the inherited events before it calls initData, and the button
 * lambdas depend on that order.
 */
namespace Fentedor.LotteryMoudle
{
    using UnityEngine;
    using PureMVC.Patterns;
    using PureMVC.Interfaces;

    public class LotteryPanelComponentNGUI : LotteryPanelComponentAbstract
    {
        private UILabel m_Text_TitleName;
        private UIButton m_Button_Close;
        private UIToggle[] m_Toggle_QquipStart;
        private UISprite m_Image_BoxUseCoins;
        private UILabel m_Text_LotteryDescriptUseCoins;
        //扣除金币抽1次的数量
        private UILabel m_Text_CoinsNumber1Times;
        private UIButton m_Button_Lottery1TimesUseCoins;
        //扣除金币抽10次的数量
        private UILabel m_Text_CoinsNumber10Times;
        private UIButton m_Button_Lottery10TimesUseCoins;
        private UISprite m_Image_BoxUseDiamond;
        private UILabel m_Text_LotteryDescriptUseDiamond;
        //扣除钻石抽1次的数量
        private UILabel m_Text_DiamondNumber1Times;
        private UIButton m_Button_Lottery1TimesUseDiamond;
        //扣除钻石抽10次的数量
        private UILabel m_Text_DiamondNumber10Times;
        private UIButton m_Button_Lottery10TimesUseDiamond;

        /// <summary>
        /// Bound only when an object named "FlyText" is among the tagged objects. ShowTips needs
        /// it.
        /// </summary>
        private FlyText m_UITips;

        /// <summary>
        /// Matches the five toggle names that initPanelComponent recognises (Toggle_Select1Start to
        /// Toggle_Select5Start).
        /// </summary>
        private const int toggleCount = 5;

        private Vector3 descSize = new Vector3(28, 28, 1);
        private Vector3 numSize = new Vector3(30, 30, 1);

        
        public UILabel Text_TitleName
        {
            get
            {
                return m_Text_TitleName;
            }

            set
            {
                m_Text_TitleName = value;
            }
        }

        /// <summary>
        /// 关闭抽奖面板按钮
        /// </summary>
        public UIButton Button_Close
        {
            get
            {
                return m_Button_Close;
            }

            set
            {
                m_Button_Close = value;
            }
        }

        /// <summary>
        /// 切换抽奖起始英雄的按钮组
        /// </summary>
        public UIToggle[] Toggle_QquipStart
        {
            get
            {
                // The getter allocates the array on first access. Slots whose toggle is not found
                // stay null.
                if (m_Toggle_QquipStart == null)
                {
                    m_Toggle_QquipStart = new UIToggle[toggleCount];
                }
                return m_Toggle_QquipStart;
            }
        }

        public UISprite Image_BoxUseCoins
        {
            get
            {
                return m_Image_BoxUseCoins;
            }

            set
            {
                m_Image_BoxUseCoins = value;
            }
        }

        public UILabel Text_LotteryDescriptUseCoins
        {
            get
            {
                return m_Text_LotteryDescriptUseCoins;
            }

            set
            {
                m_Text_LotteryDescriptUseCoins = value;
            }
        }

        public UILabel Text_CoinsNumber1Times
        {
            get
            {
                return m_Text_CoinsNumber1Times; ;
            }

            set
            {
                m_Text_CoinsNumber1Times = value;
            }
        }

        public UIButton Button_Lottery1TimesUseCoins
        {
            get
            {
                return m_Button_Lottery1TimesUseCoins;
            }

            set
            {
                m_Button_Lottery1TimesUseCoins = value;
            }
        }

        public UILabel Text_CoinsNumber10Times
        {
            get
            {
                return m_Text_CoinsNumber10Times; ;
            }

            set
            {
                m_Text_CoinsNumber10Times = value;
            }
        }

        public UIButton Button_Lottery10TimesUseCoins
        {
            get
            {
                return m_Button_Lottery10TimesUseCoins;
            }

            set
            {
                m_Button_Lottery10TimesUseCoins = value;
            }
        }

        public UISprite Image_BoxUseDiamond
        {
            get
            {
                return m_Image_BoxUseDiamond;
            }

            set
            {
                m_Image_BoxUseDiamond = value;
            }
        }

        public UILabel Text_LotteryDescriptUseDiamond
        {
            get
            {
                return m_Text_LotteryDescriptUseDiamond;
            }

            set
            {
                m_Text_LotteryDescriptUseDiamond = value;
            }
        }

        public UILabel Text_DiamondNumber1Times
        {
            get
            {
                return m_Text_DiamondNumber1Times; ;
            }

            set
            {
                m_Text_DiamondNumber1Times = value;
            }
        }

        public UIButton Button_Lottery1TimesUseDiamond
        {
            get
            {
                return m_Button_Lottery1TimesUseDiamond;
            }

            set
            {
                m_Button_Lottery1TimesUseDiamond = value;
            }
        }

        public UILabel Text_DiamondNumber10Times
        {
            get
            {
                return m_Text_DiamondNumber10Times; ;
            }

            set
            {
                m_Text_DiamondNumber10Times = value;
            }
        }

        public UIButton Button_Lottery10TimesUseDiamond
        {
            get
            {
                return m_Button_Lottery10TimesUseDiamond;
            }

            set
            {
                m_Button_Lottery10TimesUseDiamond = value;
            }
        }

        /// <summary>
        /// UIEventListener.Get returns the NGUI listener on the object, adding one if needed.
        /// Assigning onClick with = replaces any earlier handler, so calling this twice does not
        /// stack clicks. All five toggles and all five buttons must have been bound, or reading
        /// .gameObject fails.
        /// </summary>
        public void RegisterComponentListener()
        {
            for (int i = 0; i < Toggle_QquipStart.Length; i++)
            {
                // Every toggle shares one handler, which rescans all toggles instead of using the
                // clicked object.
                UIEventListener.Get(Toggle_QquipStart[i].gameObject).onClick = getToggleListtenerByIndex;
            }

            // The inherited events are invoked without a null check, so they rely on LotteryPanel
            // having subscribed before any click.
            UIEventListener.Get(Button_Lottery1TimesUseCoins.gameObject).onClick = (GameObject obj) => 
            {
                Lottery1TimesUseCoins();
            };

            UIEventListener.Get(Button_Lottery10TimesUseCoins.gameObject).onClick = (GameObject obj) =>
            {
                Lottery10TimesUseCoins();
            };

            UIEventListener.Get(Button_Lottery1TimesUseDiamond.gameObject).onClick = (GameObject obj) =>
            {
                Lottery1TimesUseDiamond();
            };

            UIEventListener.Get(Button_Lottery10TimesUseDiamond.gameObject).onClick = (GameObject obj) =>
            {
                Lottery10TimesUseDiamond();
            };

            UIEventListener.Get(Button_Close.gameObject).onClick = (GameObject obj) =>
            {
                CloseButton();
            };
        }

        /// <summary>
        /// The argument is ignored. Each checked toggle raises SelectStartEquip with its slot plus
        /// one, so slot 2 checked gives 3. If none is checked, nothing is raised.
        /// </summary>
        private void getToggleListtenerByIndex(GameObject obj)
        {
            for (int i = 0; i < Toggle_QquipStart.Length; ++i)
            {
                if (Toggle_QquipStart[i].isChecked)
                {
                    if (SelectStartEquip != null)
                        SelectStartEquip(i + 1);
                }
            }
        }

        public void initDefaultOperation()
        {
            // Skipped when the first toggle was not found, and then no initial selection is sent.
            if (null != Toggle_QquipStart[0])
            {
                Toggle_QquipStart[0].isChecked = true;
                // The handler ignores its argument, so passing null is enough. Listeners receive
                // index 1 during setup.
                getToggleListtenerByIndex(null);
            }
        }

        public override void initData()
        {
            // Listeners are registered before the default selection is made.
            RegisterComponentListener();
            initDefaultOperation();
        }

        public override void initPanelComponent(GameObject[] m_Obj_Lottery)
        {
            // An empty array leaves every widget unbound.
            if (m_Obj_Lottery.Length > 0)
            {
                for (int i = 0; i < m_Obj_Lottery.Length; i++)
                {
                    GameObject obj = m_Obj_Lottery[i];
                    // Names are matched exactly. Unknown names are ignored, and if two objects
                    // share a name the later one in the array wins.
                    switch (obj.name)
                    {
                        case "CloseButton":
                            Button_Close = obj.GetComponent<UIButton>();
                            break;
                        case "Toggle_Select1Start":
                            Toggle_QquipStart[0] = obj.GetComponent<UIToggle>();
                            break;
                        case "Toggle_Select2Start":
                            Toggle_QquipStart[1] = obj.GetComponent<UIToggle>();
                            break;
                        case "Toggle_Select3Start":
                            Toggle_QquipStart[2] = obj.GetComponent<UIToggle>();
                            break;
                        case "Toggle_Select4Start":
                            Toggle_QquipStart[3] = obj.GetComponent<UIToggle>();
                            break;
                        case "Toggle_Select5Start":
                            Toggle_QquipStart[4] = obj.GetComponent<UIToggle>();
                            break;
                        case "Image_BoxUseCoins":
                            Image_BoxUseCoins = obj.GetComponent<UISprite>();
                            break;
                        case "Text_LotteryDescriptUseCoins":
                            Text_LotteryDescriptUseCoins = obj.GetComponent<UILabel>();
                            break;
                        case "Text_CoinsNumber1Times":
                            Text_CoinsNumber1Times = obj.GetComponent<UILabel>();
                            break;
                        case "Button_Lottery1TimesUseCoins":
                            Button_Lottery1TimesUseCoins = obj.GetComponent<UIButton>();
                            break;
                        case "Text_CoinsNumber10Times":
                            Text_CoinsNumber10Times = obj.GetComponent<UILabel>();
                            break;
                        case "Button_Lottery10TimesUseCoins":
                            Button_Lottery10TimesUseCoins = obj.GetComponent<UIButton>();
                            break;
                        case "Image_BoxUseDiamond":
                            Image_BoxUseDiamond = obj.GetComponent<UISprite>();
                            break;
                        case "Text_LotteryDescriptUseDiamond":
                            Text_LotteryDescriptUseDiamond = obj.GetComponent<UILabel>();
                            break;
                        case "Text_DiamondNumber1Times":
                            Text_DiamondNumber1Times = obj.GetComponent<UILabel>();
                            break;
                        case "Button_Lottery1TimesUseDiamond":
                            Button_Lottery1TimesUseDiamond = obj.GetComponent<UIButton>();
                            break;
                        // The 10-draw diamond label is looked up under the name
                        // "Text_Diamond10Times", not "Text_DiamondNumber10Times" as its coin
                        // counterpart is.
                        case "Text_Diamond10Times":
                            Text_DiamondNumber10Times = obj.GetComponent<UILabel>();
                            break;
                        case "Button_Lottery10TimesUseDiamond":
                            Button_Lottery10TimesUseDiamond = obj.GetComponent<UIButton>();
                            break;
                        case "FlyText":
                            m_UITips = obj.GetComponent<FlyText>();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Only the six text labels change. For example, a coinsNumber10Times of 900 shows "900".
        /// All six labels must be bound.
        /// </summary>
        public override void updateComponent(LotteryPanleJsonData currentSelectStartEquipData)
        {
            Text_LotteryDescriptUseCoins.text = currentSelectStartEquipData.lotteryDescriptUseCoins;
            Text_CoinsNumber1Times.text = currentSelectStartEquipData.coinsNumber1Times.ToString();
            Text_CoinsNumber10Times.text = currentSelectStartEquipData.coinsNumber10Times.ToString();

            Text_LotteryDescriptUseDiamond.text = currentSelectStartEquipData.lotteryDescriptUseDiamond;
            Text_DiamondNumber1Times.text = currentSelectStartEquipData.diamondNumber1Times.ToString();
            Text_DiamondNumber10Times.text = currentSelectStartEquipData.diamondNumber10Times.ToString();
        }

        public override void ShowTips(string message)
        {
            // Requires an object named "FlyText" to have been bound in initPanelComponent.
            m_UITips.InitFlyText(message);
        }
    }
}
